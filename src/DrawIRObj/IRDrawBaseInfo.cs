/*
 * Models a drawn measurement shape as an ordered list of points placed by the user or added by the
 * program, with a name, remark, lock flag, panel key and temperature-measurement object.
 * getAllPoint and isContainsPoint both rebuild the shared GraphicsPath from userAddPoint before
 * using it, so the path always reflects the current points. getAllPoint scans the path's bounding
 * box and collects every integer pixel inside or on the outline. isContainsPoint first hit-tests
 * small circles drawn at each point, then the path itself. addMyPoint stops accepting points once
 * the list reaches userPointCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace IRImageView.DrawIRObj
{
    /// <summary>
    /// ir绘制对象图形的基类
    /// </summary>
    public class IRDrawBaseInfo
    {

        /// <summary>
        /// 图形
        /// </summary>
        private GraphicsPath graphics;
        /// <summary>
        /// Used in the name: setName joins this value's text with the index.
        /// </summary>
        private IRObjType type;//目标类型
        private string name;//目标名称
        private string remark;//备注
        private bool islock;//是否加锁
        private int key;//序号(在面板中的标识符)
        /// <summary>
        /// Created on first use by getAllPoint and reused on later calls.
        /// </summary>
        protected List<Point> allpoint;//画板中的所有点集合
        private Ir_Temp_obj tempobj;//ir测温对象
        private int index = 0;//目标序号
        /// <summary>
        /// Cap checked by addMyPoint against the whole list, including points added by
        /// addAutoPoint.
        /// </summary>
        private int userPointCount;//用户创建图像点的数量
        private List<MyPoint> userAddPoint;//用户绘制添加的点集合-红色的点 自动绘制的点下面的点 才是真实点
        /// <summary>
        /// Width and height of each point's hit circle in containsPoint.
        /// </summary>
        protected float recsize = 4;//圆点大小

        /// <summary>
        /// 传入现在画图的类型和一个图形需要几个点
        /// </summary>
        /// <param name="type"></param>
        /// <param name="userPointCount">需要几个让用户确定点</param>
        public IRDrawBaseInfo(IRObjType type,int userPointCount)
        {
            this.type = type;
            this.userPointCount = userPointCount;
            this.tempobj = new Ir_Temp_obj();
            this.userAddPoint = new List<MyPoint>();
            graphics = new GraphicsPath();
            // A 1-pixel pen, used only for IsOutlineVisible tests, so points on the outline within
            // that width count as on the shape.
            this.pen = new Pen(Color.Black, 1);
                
        }
        /// <summary>
        /// 获取对象类型
        /// </summary>
        public IRObjType Type
        {
            get { return type; }
        }
        /// <summary>
        /// 获取对象名称
        /// </summary>
        public string Name
        {
            get { return name; }

        }
        /// <summary>
        /// 设置名称
        /// </summary>
        /// <param name="index">序号</param>
        public void setName(int index)
        {
            this.index = index;
            // Example: type Point and index 3 give the name "Point3".
            this.name = type.ToString() + index;
        }
        /// <summary>
        /// 获取或设置备注
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set { this.remark = value; }
        }

        /// <summary>
        /// 获取或设置是否加锁
        /// </summary>
        public bool Islock
        {
            get { return islock; }
            set { islock = value; }
        }

        /// <summary>
        /// 获取或设置圆点大小
        /// </summary>
        public float Recsize
        {
            get => recsize; set => recsize = value;
        }

        /// <summary>
        /// 获取或设置当前画板的序号标识符
        /// </summary>
        public int Key
        {
            get { return key; }
            set { key = value; }
        }
        /// <summary>
        /// 目标的下标
        /// </summary>
        public int Index
        {
            get => index; set => index = value;
        }

        public Ir_Temp_obj Tempobj
        {
            get => tempobj; set => tempobj = value;
        }

        /// <summary>
        /// 用户添加的点
        /// </summary>
        public List<MyPoint> UserAddPoint { get => userAddPoint;}
        
        /// <summary>
        /// 获取当前绘制的图形的左右上下像素集合
        /// </summary>
        /// <returns></returns>
        public List<Point> getAllPoint()
        {
            if (allpoint == null)
                allpoint = new List<Point>();
            // The same list instance is returned each time, so a caller's earlier result is
            // emptied and refilled by the next call.
            allpoint.Clear();
            graphics.Reset();
            graphics.AddLines(userPoint2Point());
            // Closing the figure joins the last point back to the first, so the fill test covers
            // the enclosed area.
            graphics.CloseFigure();
            RectangleF pathRect = graphics.GetBounds();
            // Rows run from the truncated Top while below Bottom. Columns work the same way:
            // bounds Left 10.0 and Right 13.0 test columns 10, 11 and 12.
            for (int i = (int)pathRect.Top; i <pathRect.Bottom; i++)
            {
                for (int j = (int)pathRect.Left; j < pathRect.Right; j++)
                {
                    // j is the column (x) and i the row (y); each pixel is tested at its integer
                    // coordinate.
                    if (hasPoint(j,i))
                    {
                        allpoint.Add(new Point(j, i));
                    }
                }
            }

            return allpoint;
        }
        Pen pen;
        /// <summary>
        /// 判断当前鼠标位置 是否在曲线上 或有效点上
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public MouseSelectType isContainsPoint(int x,int y)
        {
            // Resets the path that getAllPoint also uses and refills it with the current points,
            // without CloseFigure.
            graphics.Reset();
            graphics.AddLines(userPoint2Point());
            return containsPoint(x, y);
        }

        /// <summary>
        /// 判断对象是否相等
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Objects are equal only when their panel keys match. Any other type makes the cast
            // throw, and null fails on reading _obj.key.
            IRDrawBaseInfo _obj = (IRDrawBaseInfo)obj;
            if (this.key == _obj.key)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 当前点是否在画面上
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool hasPoint(float x,float y )
        {
            // True when the point lies in the filled area or within the pen width of the outline.
            bool flag = graphics.IsVisible(x, y) ||  graphics.IsOutlineVisible(x, y, pen);
            return flag;
        }

        /// <summary>
        /// 判断用户是否选中
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>返回当地点是在点上还是线上</returns>
        private  MouseSelectType containsPoint(float x,float y)
        {
            // -99 means nothing was hit. A point index means that handle was hit. 1000 means the
            // shape body was hit.
            int isselect = -99;
            GraphicsPath graphics2 = new GraphicsPath();
            PointSelectType pst = PointSelectType.None;
            for (int i = 0; i < userAddPoint.Count; i++)
            {
                MyPoint mypoint = userAddPoint[i];
                // Circles build up in graphics2 from one step to the next, but all earlier circles
                // have already missed, so a hit at step i belongs to circle i. Each circle's
                // top-left corner sits at the point, covering X to X+recsize.
                graphics2.AddEllipse(mypoint.X,mypoint.Y, recsize, recsize);
                bool flag = graphics2.IsVisible(x, y) || graphics2.IsOutlineVisible(x, y, pen);
                if (flag)
                {
                    pst = PointSelectType.Point;
                    isselect = i;
                    break;
                }
            }
            // The shape body is tested only when no handle was hit, using the path that
            // isContainsPoint has just rebuilt.
            if (isselect == -99)
            {
                bool flag = graphics.IsVisible(x, y) || graphics.IsOutlineVisible(x, y, pen);
                if (flag)
                {
                    pst = PointSelectType.Move;
                    isselect = 1000;
                }
            }
            graphics2.Dispose();


            return new MouseSelectType(pst, isselect);
        }


        /// <summary>
        /// 将用户的点转换为point类型数组
        /// </summary>
        /// <returns></returns>
        private Point[] userPoint2Point()
        {
            // List order is kept, so the path connects the points in the order they were added.
            Point[] points = new Point[userAddPoint.Count];
            for (int i = 0; i < userAddPoint.Count; i++)
            {
                points[i] = userAddPoint[i].toPoint();
            }
            return points;
        }
        /// <summary>
        /// 添加一个点
        /// </summary>
        /// <param name="point"></param>
        public void addMyPoint(MyPoint point)
        {

            // Points beyond userPointCount are dropped without notice; for example, a shape with a
            // count of 1 keeps only its first point.
            if (userAddPoint.Count < userPointCount)
                userAddPoint.Add(point);

        }
        /// <summary>
        /// 添加一个点 由用户进行
        /// </summary>
        /// <param name="point"></param>
        public void addMyPoint(int x,int y)
        {
            this.addMyPoint(new MyPoint(x, y));
        }

        /// <summary>
        /// 添加一个点  程序添加的点
        /// </summary>
        /// <param name="point"></param>
        protected void addAutoPoint(int x, int y)
        {
           
                // Marked false and added with no cap check, but these points still count toward
                // the cap that addMyPoint applies.
                this.userAddPoint.Add(new MyPoint(x, y, false));
        }

        /// <summary>
        /// 更新指定下标的记录的点
        /// </summary>
        /// <param name="index"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool updateUserPoint(int index, int x, int y)
        {
            // An index at or past Count returns false. A negative index reaches the list indexer,
            // which throws.
            if (index < userAddPoint.Count)
            {
                userAddPoint[index].setPoint(x, y);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 将所有的点移动相应的距离
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public void moveUserPoint(int w, int h)
        {
            // Shifts every point, user and automatic, by the same offset; for example, (5,5) with
            // w=2 and h=-1 becomes (7,4).
            foreach (MyPoint mypoint in this.userAddPoint)
            {
                mypoint.setPoint(mypoint.X + w, mypoint.Y + h);
            }
        }
    }
}
