using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace IRImageView.DrawIRObj
{
    /// <summary>
    /// ir绘制对象的基类 2018-4-26 改造下
    /// </summary>
    public class IRDrawBaseObj
    {
        /// <summary>
        /// Set by subclasses; the base constructor leaves it at the enum default, and setName
        /// builds Name from it.
        /// </summary>
        protected  IRObjType type;//目标类型
        private string name;//目标名称
        private string remark;//备注
        private bool islock;//是否加锁
        private int key;//序号(在面板中的标识符)
        /// <summary>
        /// The base class never assigns this, so getAllPoint returns null unless a subclass fills
        /// it.
        /// </summary>
        protected List<PointF> allpoint;//画板中的所有点集合
        protected PointRect _pointRect;//选中状态的点
        private Ir_Temp_obj tempobj;//ir测温对象
        private int index = 0;//目标序号
        protected float recsize = 4;//圆点大小
        public IRDrawBaseObj()
        {
            tempobj = new Ir_Temp_obj();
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
            // Index and Name are set together here; assigning Index directly later does not change
            // Name.
            this.index = index;
            // For example, type Point with index 3 gives the name "Point3".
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
        /// 目标选中的点
        /// </summary>
        public PointRect PointRect
        {
            get => _pointRect;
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
        /// 获取当前绘制的图形的左右上下像素集合
        /// </summary>
        /// <returns></returns>
        public virtual List<PointF> getAllPoint() { return this.allpoint; }
        /// <summary>
        /// 判断当前鼠标位置 是否在曲线上 或有效点上
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public virtual bool isContainsPoint(float x, float y) { return false; }
        /// <summary>
        /// 判断对象是否相等
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality depends only on Key, so two objects of different types or shapes with the
            // same Key compare equal.
            IRDrawBaseObj _obj = (IRDrawBaseObj)obj;
            if (this.key == _obj.key)
                return true;
            else
                return false;
        }
    }


    /// <summary>
    /// 打点对象
    /// </summary>
    public class IrDrawPoint : IRDrawBaseInfo
    {
        public IrDrawPoint() : base(IRObjType.Point, 1) { }
    }

}
