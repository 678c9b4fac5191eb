/*
 * Represents a polyline of integer points. Each pair of neighbouring points is handed to one
 * shared IRLineObj, which samples that segment or hit-tests it. getAllPoint joins all segment
 * samples in order. isContainsPoint reports a body hit (Move) on the first segment that contains
 * the point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
namespace IRImageView.DrawIRObj
{
    /// <summary>
    /// 多线段对象
    /// </summary>
    public class IRMulLineObj : IRDrawBaseObj
    {
        private List<Point> pointlist;
        /// <summary>
        /// One instance serves every segment, so its results must be used or copied before the next
        /// segment is set.
        /// </summary>
        private IRLineObj segment = new IRLineObj();//用于计算每一段线段

        public IRMulLineObj()
        {
            type = IRObjType.MulLine;
            pointlist = new List<Point>();
        }
        /// <summary>
        /// 获取记录的点集
        /// </summary>
        public List<Point> Pointlist { get => pointlist; }
        public void addPoint(int x,int y)
        {
            this.pointlist.Add(new Point(x, y));
        }

        /// <summary>
        /// 根据相对移动量进行移动坐标
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public void MovePoint(int w,int h)
        {
            for (int i = 0; i < pointlist.Count; i++)
            {
                // Point is a struct, so each point is read, changed and written back to the list.
                Point temp = pointlist[i];
                temp.X += w;
                temp.Y += h;
                pointlist[i] = temp;
            }
        }
        /// <summary>
        /// 改变下标多对应的点的位置
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newX"></param>
        /// <param name="newY"></param>
        public void ChangePoint(int index,int newX,int newY)
        {
            // An index at or past Count is ignored. A negative index reaches the indexer, which
            // throws.
            if (index < pointlist.Count)
            {
                Point temp = pointlist[index];
                temp.X = newX;
                temp.Y = newY;
                pointlist[index] = temp;
            }
        }
        /// <summary>
        /// 获取图形的点集
        /// </summary>
        /// <returns></returns>
        public override List<PointF> getAllPoint()
        {
            if (allpoint == null)
                allpoint = new List<PointF>();
            allpoint.Clear();
            // Starts at 1 because each segment needs the previous point; with fewer than two
            // points the list stays empty. A shared vertex appears twice, as the end of one
            // segment and the start of the next.
            for (int i = 1; i < pointlist.Count; i++)
            {
                // AddRange copies the segment's samples, since the segment's own list is cleared
                // by the next call.
                allpoint.AddRange(getSegmentPoint(i));
            }
            return base.getAllPoint();
        }
        /// <summary>
        /// 将第index-1点到第index点的线段设置到直线对象上，并获取其点集
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private List<PointF> getSegmentPoint(int index)
        {
            // Passes the handle size on so segment hit boxes match this object's size.
            segment.Recsize = recsize;
            segment.setLine(pointlist[index - 1].X, pointlist[index - 1].Y, pointlist[index].X, pointlist[index].Y);
            return segment.getAllPoint();
        }
        /// <summary>
        /// 判断传入的点是否在图形上
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public override bool isContainsPoint(float x, float y)
        {
            for (int i = 1; i < pointlist.Count; i++)
            {
                // Setting each segment here also refreshes its samples, so the segment's hit test
                // never uses stale samples.
                getSegmentPoint(i);
                if (segment.isContainsPoint(x, y))
                {
                    // A hit on a segment's end handle still counts as Move for the whole polyline.
                    _pointRect = PointRect.Move;
                    return true;
                }
            }
            _pointRect = PointRect.None;
            return false;
        }
    }
}
