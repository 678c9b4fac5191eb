/*
 * An axis-aligned rectangle given by left, top, right and bottom edges. setRect stores the edges
 * and sets _pointRect to Point4. getAllPoint fills allpoint with every unit grid point of the
 * normalised rectangle, row by row, and returns the base class result. isContainsPoint saves the
 * edges as the mouse-down snapshot and writes them back in normalised order. It then tests in a
 * fixed priority: the four corners, then the left, top, right and bottom edge strips, then the
 * interior. _pointRect records the first match, or None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace IRImageView.DrawIRObj
{
    public class IRRectObj : IRDrawBaseObj
    {
        /// <summary>
        /// Edge fields may hold reversed values, e.g. left &gt; right after setRect; getAllPoint
        /// and isContainsPoint both sort them.
        /// </summary>
        float left;

        public float Left
        {
            get { return left; }
            set { left = value; }
        }
        float top;

        public float Top
        {
            get { return top; }
            set { top = value; }
        }
        float right;

        public float Right
        {
            get { return right; }
            set { right = value; }
        }
        float bottom;

        public float Bottom
        {
            get { return bottom; }
            set { bottom = value; }
        }
        public IRRectObj()
        {
            this.type = IRObjType.Rect;
            listpoint = new List<PointF>();
            // The size is reset to recsize on every isContainsPoint call, and the edge tests
            // resize it.
            rectLine = new RectangleF(0, 0, recsize, recsize);
        }

        /// <summary>
        /// Snapshot fields are written at the start of isContainsPoint, before normalising, so they
        /// keep the edges in their original order.
        /// </summary>
        float mouthDwonleft;

        public float MouthDwonleft
        {
            get { return mouthDwonleft; }
            set { mouthDwonleft = value; }
        }
        float mouthDwontop;

        public float MouthDwontop
        {
            get { return mouthDwontop; }
            set { mouthDwontop = value; }
        }
        float mouthDwonright;

        public float MouthDwonright
        {
            get { return mouthDwonright; }
            set { mouthDwonright = value; }
        }
        float mouthDwonbottom;

        public float MouthDwonbottom
        {
            get { return mouthDwonbottom; }
            set { mouthDwonbottom = value; }
        }

        public void setRect(float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
            // Point4 is the same value isContainsPoint assigns for a hit on the bottom-right
            // corner.
            _pointRect = PointRect.Point4;
        }

        /// <summary>
        /// PointF is a struct, so assigning X and Y on an entry read from listpoint changes a copy;
        /// the list only grows in Count.
        /// </summary>
        List<PointF> listpoint;
        RectangleF rectLine;

        public override List<PointF> getAllPoint()
        {
            if (allpoint == null)
                allpoint = new List<PointF>();
            allpoint.Clear();
            float t_left = left;
            float t_top = top;
            float t_right = right;
            float t_bottom = bottom;

            // Only the local copies are swapped here, so the fields keep their order;
            // isContainsPoint is the method that rewrites them.
            if (left > right)
            {
                t_left = right;
                t_right = left;
            }
            if (top > bottom)
            {
                t_top = bottom;
                t_bottom = top;
            }


            int index = 0;
            // Rows outer, columns inner: left 0, right 2, top 0, bottom 1 gives
            // (0,0),(1,0),(2,0),(0,1),(1,1),(2,1). The count grows with the area, e.g. a 100 by
            // 100 rectangle gives 101 * 101 = 10201 points.
            for (float i = t_top; i <= t_bottom; ++i)
            {
                for (float j = t_left; j <= t_right; ++j)
                {
                    PointF temppoint ;
                    if (listpoint.Count > index)
                        temppoint = listpoint[index];
                    else
                    {
                        temppoint = new PointF();
                        listpoint.Add(temppoint);
                    }
                    temppoint.X = j;
                    temppoint.Y = i;
                    allpoint.Add(temppoint);
                    ++index;
                }
            }
            return base.getAllPoint();
        }

        public override bool isContainsPoint(float x, float y)
        {
            mouthDwonleft = left;
            mouthDwontop = top;
            mouthDwonright = right;
            mouthDwonbottom = bottom;

            // The swap is written into the fields, so a hit test leaves the rectangle normalised.
            // Because the fields change, the originals are read back from the snapshot taken just
            // above.
            if (top > bottom)
            {
                top = mouthDwonbottom;
                bottom = mouthDwontop;
            }
            if (left > right)
            {
                left = mouthDwonright;
                right = mouthDwonleft;
            }
            bool re = false;
            // Corner handles are recsize squares centred on each corner.
            float halfrecsize = recsize / 2;
            rectLine.Width = recsize;
            rectLine.Height = recsize;

            // Corners are tested before the edge strips, so a corner wins wherever a corner square
            // and an edge strip overlap.
            rectLine.X = left - halfrecsize;
            rectLine.Y = top - halfrecsize;
            if (rectLine.Contains(x, y))
            {
                _pointRect = PointRect.Point1;
                re = true;
            }
            else
            {
                rectLine.X = right - halfrecsize;
                rectLine.Y = top - halfrecsize;
                if (rectLine.Contains(x, y))
                {
                    _pointRect = PointRect.Point2;
                    re = true;
                }
                else
                {
                    rectLine.X = left - halfrecsize;
                    rectLine.Y = bottom - halfrecsize;
                    if (rectLine.Contains(x, y))
                    {
                        _pointRect = PointRect.Point3;
                        re = true;
                    }
                    else
                    {
                        rectLine.X = right - halfrecsize;
                        rectLine.Y = bottom - halfrecsize;
                        if (rectLine.Contains(x, y))
                        {
                            _pointRect = PointRect.Point4;
                            re = true;
                        }
                        else
                        {
                            // Edge strips are recsize thick, centred on the edge, and shifted up
                            // or left by half a handle. RectangleF.Contains excludes the far side,
                            // so with top 10, bottom 50 and recsize 8 the left strip covers y 6 up
                            // to but not including 46. The bottom-left corner square covers from
                            // 46.
                            rectLine.X = left - halfrecsize;
                            rectLine.Y = top - halfrecsize;
                            rectLine.Height = bottom - top;
                            rectLine.Width = recsize;
                            if (rectLine.Contains(x, y))
                            {
                                _pointRect = PointRect.PointRecLeft;
                                re = true;
                            }
                            else
                            {
                                rectLine.X = left - halfrecsize;
                                rectLine.Y = top - halfrecsize;
                                rectLine.Width = right - left;
                                rectLine.Height = recsize;
                                if (rectLine.Contains(x, y))
                                {
                                    _pointRect = PointRect.PointRecTop;
                                    re = true;
                                }
                                else
                                {
                                    rectLine.X = right - halfrecsize;
                                    rectLine.Y = top - halfrecsize;
                                    rectLine.Height = bottom - top;
                                    rectLine.Width = recsize;
                                    if (rectLine.Contains(x, y))
                                    {
                                        _pointRect = PointRect.PointRecRight;
                                        re = true;
                                    }
                                    else
                                    {
                                        rectLine.X = left - halfrecsize;
                                        rectLine.Y = bottom - halfrecsize;
                                        rectLine.Width = right - left;
                                        rectLine.Height = recsize;
                                        if (rectLine.Contains(x, y))
                                        {
                                            _pointRect = PointRect.PointRecBottom;
                                            re = true;
                                        }
                                        else
                                        {
                                            // The interior test uses the bare rectangle with no
                                            // handle margin; its right and bottom borders,
                                            // excluded by Contains, are already covered by the
                                            // strips.
                                            rectLine.X = left;
                                            rectLine.Y = top;
                                            rectLine.Width = right - left;
                                            rectLine.Height = bottom - top;
                                            if (rectLine.Contains(x, y))
                                            {
                                                re = true;
                                                _pointRect = PointRect.Move;
                                            }
                                            else
                                            {
                                                // A miss anywhere leaves re false, but the fields
                                                // stay normalised and the snapshot is still updated.
                                                _pointRect = PointRect.None;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return re;
        }

    }
}
