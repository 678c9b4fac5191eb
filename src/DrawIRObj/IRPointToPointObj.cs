/*
 * A line segment between a start and an end point. setLine stores both ends and sets _pointRect to
 * Point2. getAllPoint fills allpoint with points one unit apart along the segment's longer axis,
 * but returns only a new list of the two endpoints. isContainsPoint first saves all four
 * coordinates as the mouse-down snapshot. It then tests recsize squares around the start (Point1),
 * then the end (Point2), then each point in allpoint (Move), and keeps the first match, or None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
namespace IRImageView.DrawIRObj
{
    public class IRPointToPointObj : IRDrawBaseObj
    {
        /// <summary>
        /// Endpoint coordinates; start and end may lie in any order or direction, since getAllPoint
        /// takes min and max itself.
        /// </summary>
        float startX;

        public float StartX
        {
            get { return startX; }
            set { startX = value; }
        }
        float startY;

        public float StartY
        {
            get { return startY; }
            set { startY = value; }
        }

        float endX;

        public float EndX
        {
            get { return endX; }
            set { endX = value; }
        }
        float endY;

        public float EndY
        {
            get { return endY; }
            set { endY = value; }
        }

        /// <summary>
        /// Mouse-down snapshot fields, overwritten with the current endpoints on every
        /// isContainsPoint call.
        /// </summary>
        float mouthDownStartX;

        public float MouthDownStartX
        {
            get { return mouthDownStartX; }
            set { mouthDownStartX = value; }
        }
        float mouthDownStartY;

        public float MouthDownStartY
        {
            get { return mouthDownStartY; }
            set { mouthDownStartY = value; }
        }
        float mouthDownEndX;

        public float MouthDownEndX
        {
            get { return mouthDownEndX; }
            set { mouthDownEndX = value; }
        }
        float mouthDownEndY;

        public float MouthDownEndY
        {
            get { return mouthDownEndY; }
            set { mouthDownEndY = value; }
        }
        public IRPointToPointObj()
        {
            this.type = IRObjType.PointToPoint;
            listpoint = new List<PointF>();
            // The starting size of recsize * 2 is replaced by recsize on every isContainsPoint
            // call before any test.
            rectLine = new RectangleF(0, 0, recsize * 2, recsize * 2);
        }



        public void setLine(float startX, float startY, float endX, float endY)
        {
            this.startX = startX;
            this.startY = startY;
            this.endX = endX;
            this.endY = endY;
            // Point2 is the same value isContainsPoint assigns for a hit near the end point.
            _pointRect = PointRect.Point2;
        }

        /// <summary>
        /// PointF is a struct, so an entry read from listpoint is a copy; setting its X and Y
        /// doesn't change the stored element, only the list's Count grows.
        /// </summary>
        List<PointF> listpoint;
        RectangleF rectLine;

        public override List<PointF> getAllPoint()
        {
            if (allpoint == null)
                allpoint = new List<PointF>();
            allpoint.Clear();
            float t_startX = startX;
            float t_startY = startY;
            float t_endX = endX;
            float t_endY = endY;
            int index = 0;
            // Walks the axis with the larger span, so neighbouring points differ by at most one
            // unit on the other axis, e.g. (0,0)->(10,3) walks x 0..10 and gives 11 points. Equal
            // spans, including a zero-length segment, take the else branch, which yields one point
            // for a single spot.
            if (Math.Abs(t_endX - t_startX) > Math.Abs(t_endY - t_startY))
            {
                double dk = 0;
                if (t_endX - t_startX != 0)
                    dk = (double)(t_endY - t_startY) / (t_endX - t_startX);

                float minx = Math.Min(t_startX, t_endX);
                float maxx = Math.Max(t_startX, t_endX);
                // The loop steps by 1 from the smaller coordinate and stops at or before the
                // larger, so fractional ends stay fractional, e.g. 2.5 to 5 gives 2.5, 3.5, 4.5.
                for (float i = minx; i <= maxx; ++i)
                {
                    // y is measured from the start point, e.g. start (0,0), end (10,3): dk = 0.3,
                    // so i = 4 gives y = 1.2.
                    float y = (float)((i - t_startX) * dk + t_startY);
                    PointF temppoint ;
                    if (listpoint.Count > index)
                    {
                        temppoint = listpoint[index];
                    }
                    else
                    {
                        temppoint = new PointF();
                        listpoint.Add(temppoint);
                    }
                    temppoint.X = i;
                    temppoint.Y = y;
                    allpoint.Add(temppoint);
                    index++;
                }
            }
            else
            {
                double dk = 0;
                // dk is the change in x per unit of y; it stays 0 when the segment has no vertical
                // span.
                if (t_endY - t_startY != 0)
                    dk = (double)(t_endX - t_startX) / (t_endY - t_startY);

                float minx = Math.Min(t_startY, t_endY);
                float maxx = Math.Max(t_startY, t_endY);

                for (float i = minx; i <= maxx; ++i)
                {
                    // Same interpolation with axes swapped, e.g. start (0,0), end (2,8): dk =
                    // 0.25, so i = 4 gives x = 1.
                    float x = (float)((i - t_startY) * dk + t_startX);
                    PointF temppoint;
                    if (listpoint.Count > index)
                    {
                        temppoint = listpoint[index];
                    }
                    else
                    {
                        temppoint = new PointF();
                        listpoint.Add(temppoint);
                    }
                    temppoint.X = x;
                    temppoint.Y = i;
                    allpoint.Add(temppoint);
                    index++;
                }
            }
            // Callers get only the two endpoints; the stepped points stay in allpoint, which
            // isContainsPoint reads.
            List<PointF> endPoints = new List<PointF>();
            endPoints.Add(new PointF(t_startX, t_startY));
            endPoints.Add(new PointF(t_endX, t_endY));
            return endPoints;
        }
        public override bool isContainsPoint(float x, float y)
        {
            bool re = false;

            mouthDownStartX = startX;
            mouthDownStartY = startY;
            mouthDownEndX = endX;
            mouthDownEndY = endY;

            // Each handle test uses a recsize square centred on the tested point.
            float halfrecsize = recsize / 2;
            rectLine.Width = recsize;
            rectLine.Height = recsize;
            rectLine.X = startX - halfrecsize;
            rectLine.Y = startY - halfrecsize;
            if (rectLine.Contains(x, y))
            {
                _pointRect = PointRect.Point1;
                re = true;
            }
            else
            {
                rectLine.X = endX - halfrecsize;
                rectLine.Y = endY - halfrecsize;
                if (rectLine.Contains(x, y))
                {
                    _pointRect = PointRect.Point2;
                    re = true;
                }
                else
                {
                    // allpoint is built here only if it has never been built; otherwise the
                    // existing list is used as is, matching the endpoints at the last getAllPoint
                    // call.
                    if (allpoint == null)
                        getAllPoint();
                    // The first stepped point whose square contains the mouse ends the search.
                    foreach (PointF p in allpoint)
                    {
                        rectLine.X = p.X - halfrecsize;
                        rectLine.Y = p.Y - halfrecsize;
                        if (rectLine.Contains(x, y))
                        {
                            _pointRect = PointRect.Move;
                            re = true;
                            break;
                        }
                    }
                    if (!re)
                        _pointRect = PointRect.None;
                }
            }
            return re;
        }
    }
}
