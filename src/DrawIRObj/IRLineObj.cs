/*
 * Represents a straight line between a start point and an end point. getAllPoint samples the line
 * at one-unit steps along its longer axis, and these samples feed temperature measurement and hit
 * testing. isContainsPoint tests square boxes around the start point, then the end point, then
 * each sample. It records what was hit in _pointRect and saves the current end coordinates in the
 * MouthDown fields, which drag handling can use as a base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace IRImageView.DrawIRObj
{
    /// <summary>
    /// 直线对象 
    /// </summary>
    public class IRLineObj : IRDrawBaseObj
    {
        private float startX;//起点X
        private float startY;//起点Y
        private float endX;//终点X
        private float endY;//终点Y
        //鼠标按下时候起终点
        private float mouthDownStartX;
        private float mouthDownStartY;
        private float mouthDownEndX;
        private float mouthDownEndY;
        /// <summary>
        /// 获取画线过程中所涉及的点
        /// </summary>
        private List<PointF> listpoint;
        /// <summary>
        /// The hit-test box, moved and resized to recsize by isContainsPoint before each test.
        /// </summary>
        private RectangleF rectLine;
        public IRLineObj()
        {
            type = IRObjType.Line;
            this.listpoint = new List<PointF>();
            // The starting size of recsize*2 is replaced by recsize on the first hit test.
            this.rectLine = new RectangleF(0,0,recsize*2,recsize*2);
        }
        /// <summary>
        /// 根据提供的信息画线
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="endX"></param>
        /// <param name="endY"></param>
        public void setLine(float startX,float startY,float endX,float endY)
        {
            this.startX = startX;
            this.startY = startY;
            this.endX = endX;
            this.endY = endY;
            // A newly set line marks the end point as the selected handle.
            this._pointRect = PointRect.Point2;
        }
        /// <summary>
        /// 获取或设置起点X
        /// </summary>
        public float StartX
        {
            get => startX; set => startX = value;
        }
        /// <summary>
        /// 获取或设置起点Y
        /// </summary>
        public float StartY
        {
            get => startY; set => startY = value;
        }
        /// <summary>
        /// 获取或设置终点X
        /// </summary>
        public float EndX
        {
            get => endX; set => endX = value;
        }
        /// <summary>
        /// 获取或设置终点Y
        /// </summary>
        public float EndY
        {
            get => endY; set => endY = value;
        }

        /// <summary>
        /// 移动时候起点或者移动元素的X
        /// </summary>
        public float MouthDownStartX
        {
            get => mouthDownStartX; set => mouthDownStartX = value;
        }
        /// <summary>
        /// 移动时候起点或者移动元素的Y
        /// </summary>
        public float MouthDownStartY
        {
            get => mouthDownStartY; set => mouthDownStartY = value;
        }
        /// <summary>
        /// 移动时候终点或者移动元素的X
        /// </summary>
        public float MouthDownEndX
        {
            get => mouthDownEndX; set => mouthDownEndX = value;
        }
        /// <summary>
        /// 移动时候终点或者移动元素的Y
        /// </summary>
        public float MouthDownEndY
        {
            get => mouthDownEndY; set => mouthDownEndY = value;
        }
        /// <summary>
        /// 获取画板中直线所涉及的点 进行温度检测
        /// </summary>
        /// <returns></returns>
        public override List<PointF> getAllPoint()
        {
            if (this.allpoint == null)
                this.allpoint = new List<PointF>();

            this.allpoint.Clear();

            float tmpStartX = startX;
            float tmpStartY = startY;
            float tmpEndX = endX;
            float tmpEndY = endY;

            int index = 0;

            // Steps along whichever axis changes more, so consecutive samples are at most one unit
            // apart on both axes. Example: (0,0) to (4,2) takes x = 0..4 with k = 0.5, giving y =
            // 0, 0.5, 1, 1.5 and 2. Equal spans use the y branch.
            if (Math.Abs(tmpEndX - tmpStartX) > Math.Abs(tmpEndY - tmpStartY))
            {
                double k = 0;
                if (tmpEndX - tmpStartX != 0)
                    k = (double)(tmpEndY - tmpStartY) / (tmpEndX - tmpStartX);
                float min = Math.Min(tmpStartX, tmpEndX);
                float max = Math.Max(tmpStartX, tmpEndX);
                // Steps one unit from the smaller end up to and including the larger; ends of 0.5
                // and 3 give samples at 0.5, 1.5 and 2.5.
                for (float x = min; x <= max; x++)
                {
                    // Working from the start point gives the same line whichever end is the
                    // minimum, because the formula is linear.
                    float y = (float)((x - tmpStartX) * k + tmpStartY);
                    PointF point;
                    // Reuses a listpoint slot when one exists; otherwise a new PointF is added to
                    // listpoint. The coordinates then go into allpoint.
                    if (listpoint.Count > index)
                    {
                        point = listpoint[index];
                    }
                    else
                    {
                        point = new PointF();
                        this.listpoint.Add(point);
                    }
                    point.X = x;
                    point.Y = y;
                    this.allpoint.Add(point);
                    index++;
                }
            }
            else
            {
                double k = 0;
                // dy is zero here only when both spans are zero, that is, for a zero-length line.
                // Then k stays 0 and the loop yields the start point alone.
                if (tmpEndY - tmpStartY != 0)
                    k = (double)(tmpEndX - tmpStartX) / (tmpEndY - tmpStartY);
                float min = Math.Min(tmpStartY, tmpEndY);
                float max = Math.Max(tmpStartY, tmpEndY);
                for (float y = min; y <= max; y++)
                {
                    float x = (float)((y - tmpStartY) * k + tmpStartX);
                    PointF point;
                    if (listpoint.Count > index)
                    {
                        point = listpoint[index];
                    }
                    else
                    {
                        point = new PointF();
                        this.listpoint.Add(point);
                    }
                    point.X = x;
                    point.Y = y;
                    this.allpoint.Add(point);
                    index++;
                }
            }
            // The base method returns this.allpoint, which is the list just filled; the next call
            // clears and refills it.
            return base.getAllPoint();
        }
            

        /// <summary>
        /// 判断直线是否在给定的点里面 里面则返回true
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public override bool isContainsPoint(float x, float y)
        {
            bool flag = false;
            // Saves the ends before testing, so a drag that starts now can offset from these
            // values.
            mouthDownStartX = this.startX;
            mouthDownStartY = this.startY;
            mouthDownEndX = this.endX;
            mouthDownEndY = this.endY;
            // With recsize 4, the box is 4 by 4, centred on the test point, from -2 to +2.
            // RectangleF.Contains includes the left and top edges and excludes the right and
            // bottom.
            float temprecsize = recsize / 2;
            rectLine.Width = recsize;
            rectLine.Height = recsize;
            rectLine.X = (startX - temprecsize); rectLine.Y = (startY - temprecsize);
            if (rectLine.Contains(x, y))
            {

                _pointRect = PointRect.Point1;
                flag = true;
            }
            else
            {
                rectLine.X = (endX - temprecsize); rectLine.Y = (endY - temprecsize);
                if (rectLine.Contains(x, y))
                {
                    _pointRect = PointRect.Point2;
                    flag = true;
                }
                else
                {    //循环监测所有点集

                    // Uses the samples from the last getAllPoint call. If the ends change later,
                    // call getAllPoint before testing the body.
                    if (allpoint == null)
                        getAllPoint();
                    foreach (PointF mypoint in allpoint)
                    {
                        rectLine.X = mypoint.X - temprecsize; rectLine.Y = mypoint.Y - temprecsize;
                        if (rectLine.Contains(x, y))
                        {
                            _pointRect = PointRect.Move;

                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        _pointRect = PointRect.None;
                    }
                }
            }


            return flag;
        }
    }
}
