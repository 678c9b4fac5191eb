/*
 * A single-point measurement shape. setPoint stores the coordinate, and getAllPoint refills the
 * inherited allpoint list with exactly that one point before returning the base class result.
 * isContainsPoint hit-tests a recsize-wide square around the point. It sets _pointRect to Move or
 * None. On every call, hit or miss, it also overwrites MouthDownx/MouthDowny with the current
 * position, so those hold the position as of the latest test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace IRImageView.DrawIRObj
{
    /// <summary>
    /// 单点对象
    /// </summary>
    public class IRPointObj : IRDrawBaseObj
    {
        private float pointX;//横坐标
        private float pointY;//纵坐标
        /// <summary>
        /// 鼠标按下的点
        /// </summary>
        private float mouthDownx;
        private float mouthDowny;
        /// <summary>
        /// Reused path for hit tests: created on the first isContainsPoint call and reset on later
        /// calls instead of being reallocated.
        /// </summary>
        private GraphicsPath objpath;
        public IRPointObj()
        {
            type = IRObjType.Point;
        }
        /// <summary>
        /// 获取或设置横坐标
        /// </summary>
        public float PointX
        {
            get => pointX; set => pointX = value;
        }
        /// <summary>
        /// 获取或设置纵坐标
        /// </summary>
        public float PointY
        {
            get => pointY; set => pointY = value;
        }

        public float MouthDownx
        {
            get => mouthDownx; set => mouthDownx = value;
        }

        public float MouthDowny
        {
            get => mouthDowny; set => mouthDowny = value;
        }

        /// <summary>
        /// 设置点的坐标
        /// </summary>
        /// <param name="pointX"></param>
        /// <param name="pointY"></param>
        public void setPoint(float pointX, float pointY)
        {
            this.pointX = pointX;
            this.pointY = pointY;
        }


        /// <summary>
        /// 获取当前绘制的图形的左右上下像素集合
        /// </summary>
        /// <returns></returns>
        public override List<PointF> getAllPoint()
        {
            // allpoint is inherited and may be null before the first call; clearing it keeps
            // repeated calls from piling up copies of the point.
            if (allpoint == null)
                allpoint = new List<PointF>();
            allpoint.Clear();
            allpoint.Add(new PointF(pointX, pointY));
            return base.getAllPoint();
        }

        /// <summary>
        /// 判断当前鼠标位置 是否在曲线上 或有效点上
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public override bool isContainsPoint(float x, float y)
        {
            bool flag = false;
            // The snapshot is taken before the hit test, so it is refreshed even when the mouse
            // misses.
            mouthDownx = pointX;
            mouthDowny = pointY;

            if (objpath == null)
                objpath = new GraphicsPath();
            else
                objpath.Reset();
            // The ellipse is inscribed in a recsize square centred on the point, e.g. recsize 10
            // at (50, 40) spans x 45..55 and y 35..45.
            this.objpath.AddEllipse(pointX - recsize / 2, pointY - recsize / 2, recsize, recsize);
            // Testing against GetBounds uses the ellipse's bounding rectangle, so the square's
            // corners count as hits, not just the round shape.
            if (objpath.GetBounds().Contains(x, y))
            {
                _pointRect = PointRect.Move;
                flag = true;
            }
            else
                _pointRect = PointRect.None;
            return flag;
        }
    }
}
