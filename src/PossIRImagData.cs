/*
 * A WinForms editing control, built on BaseEditView, that keeps every measurement shape drawn over
 * an infrared image (points, lines, rectangles and point-to-point pairs) in one list and lets the
 * user create, select, drag, nudge, lock and delete them. Mouse positions are mapped from control
 * pixels into image data coordinates through IrImageRect and iRImageWith/irImageHight. MousePoss
 * then handles each left-button press, drag and release: a press either hit-tests existing shapes
 * or creates one according to mDrawmode, a drag moves the selection, and a release resets
 * mDrawmode to None. Two references carry the selection: selectobj is the hovered or dragged
 * shape, and clickObj is the last clicked or created one, which the Delete key, the arrow keys and
 * the parameter setters act on. Changes set updataObj, raise the base callbacks (onDrawOver,
 * onClickObj, onMoveObj, onDeleteObj) and repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IRImageView.DrawIRObj;

namespace IRImageView
{
    public class PossIRImagData:BaseEditView
    {
        /// <summary>
        /// Holds every drawn object of all types in insertion order. Hit-testing walks it in this
        /// order, so where shapes overlap the earlier one wins, and the List* properties below
        /// filter it by type.
        /// </summary>
        protected List<IRDrawBaseObj> baseAllDrawList;
        /// <summary>
        /// The object under the cursor or being dragged. It is set by the hover hit-test in
        /// OnMouseMove and by a left-button press, moved by possSelectObj, and cleared by
        /// PossCursor whenever the hit is null or locked.
        /// </summary>
        protected IRDrawBaseObj selectobj;
        /// <summary>
        /// Anchor of the last press in image data coordinates. A drag subtracts it from the current
        /// position and adds the object's own stored mouse-down coordinates. For a newly created
        /// object it is set to 0.
        /// </summary>
        private float mouthDownX, mouthDownY;//鼠标按下的位置
        /// <summary>
        /// Position of the last press in control pixels, not data coordinates, used only to measure
        /// drag travel.
        /// </summary>
        private float TothDownX, TothDownY;//鼠标按下的位置,总路程
        /// <summary>
        /// Largest absolute x or y displacement in control pixels since the last press inside the
        /// image; reset to 0 on that press.
        /// </summary>
        private float mouthMoveLength;//鼠标移动的总路程

        /// <summary>
        /// The last object clicked or created. Delete, the arrow keys, setClickObjParameter and the
        /// ClickObj property act on it; unlike selectobj, hovering does not change it.
        /// </summary>
        protected IRDrawBaseObj clickObj;
        /// <summary>
        /// Gates OnKeyDown: set on a mouse press and on hover while focused, cleared when the mouse
        /// leaves.
        /// </summary>
        private bool haveFocus = false;//控制keydown

        /// <summary>
        /// Counter behind obj.Key. It is incremented on every AddDrawObj call, including rejected
        /// ones, and never decremented, so keys are not reused.
        /// </summary>
        protected int keyid = 0;
        public PossIRImagData()
        {
            initview();
        }
        private void initview()
        {
            // Builds the outline pen from drawIRobjColor and the empty object list; both must
            // exist before any object is added or painted.
            paint = new Pen(drawIRobjColor);
            baseAllDrawList = new List<IRDrawBaseObj>();
        }

        #region 新代码，用drawlist管理图形
        /// <summary>
        /// 添加绘制的对象，绘制的类型和线的颜色在属性里设置,线的宽度根据红外影像精度调整
        /// </summary>
        /// <param name="obj"></param>
        public virtual void AddDrawObj(IRDrawBaseObj obj)
        {           
            //更新线的宽度
            float rate = this.iRImageWith / 80f;
            // Scales the handle size with image width relative to 80 pixels: a width of 160 gives
            // rate 2, so a Recsize of 3 becomes 6, while width 80 leaves it unchanged. This and
            // the key assignment run before the capacity check, so a rejected object is still
            // scaled and keyed.
            obj.Recsize = rate * obj.Recsize;

            keyid++;
            obj.Key = keyid;

            // A maxDrawObjLength of zero or less means no limit. Otherwise, with a limit of 5 and
            // 5 objects already stored, the new object is refused and no onDrawOver is raised.
            if (maxDrawObjLength <= 0 || baseAllDrawList.Count < maxDrawObjLength)
            {
                updataObj = true;
                baseAllDrawList.Add(obj);
                //设置对象的名字索引   
                int index = getDrawIndex(obj.Type);
                obj.setName(index);
                onDrawOver(obj);//回调绘制完成
            }
            else if (clickObj == obj)
            {
                // MousePoss sets clickObj and selectobj to a new object before calling here, so a
                // refused object is dropped from both references and cannot be dragged, nudged or
                // edited.
                clickObj = null;//没有添加的对象不能被选中
                selectobj = null;
            }
        }
        //获取一个可以用的索引
        private int getDrawIndex(IRObjType type)
        {
            // Returns the smallest positive index not used by objects of the given type. With used
            // indexes {1,2,4}: 1 is present so 2, present so 3, absent so the loop stops and
            // returns 3. The loop runs at most once per used index, so {1,2,3} yields 4.
            int index = 1;
            List<int> usedIndexes = new List<int>();
            foreach (IRDrawBaseObj obj in this.baseAllDrawList)
            {
                if (obj.Type == type)
                    usedIndexes.Add(obj.Index);
            }
            foreach (int i in usedIndexes)
            {
                if (usedIndexes.Contains(index))
                    index++;
                else
                    break;
            }
            return index;
        }
        //为外部实现圆点对象的更新和删除代码。
        public void RemoveDrawObj(IRDrawBaseObj obj)
        {
            // A null argument is ignored, which is why Delete with nothing clicked does nothing.
            if (obj != null)
            {
                updataObj = true;
                baseAllDrawList.Remove(obj);                
                // Both selection references are cleared so later drags, nudges or parameter calls
                // cannot touch an object that is no longer listed. onDeleteObj runs whether or not
                // List.Remove actually found the object.
                if (clickObj == obj)
                    clickObj = null;
                if (selectobj == obj)
                    selectobj = null;
                onDeleteObj(obj);
                this.Invalidate();
            }
        }
        //删除类型为type的全部对象。
        public void ClearObj(IRObjType type)
        {
            // Removes matching objects in place. After RemoveAt the next element shifts into slot
            // i, so i is stepped back to examine it. With points at slots 0 and 1, slot 0 is
            // removed, i goes to -1 and then 0, and the former slot 1 is checked.
            for (int i = 0; i < baseAllDrawList.Count; i++)
            {
                IRDrawBaseObj obj = baseAllDrawList[i];
                if (obj.Type == type)
                {
                    // Only updataObj is set here: the selection references, onDeleteObj and
                    // Invalidate are not touched, unlike in RemoveDrawObj.
                    updataObj = true;
                    baseAllDrawList.RemoveAt(i);
                    i = i - 1;
                }
            }
        }
        public void ClearAllObj()
        {
            // updataObj is raised only when the list actually had something to clear.
            if (baseAllDrawList.Count > 0)
            {
                updataObj = true;
                baseAllDrawList.Clear();
            }
        }
        //更新当前选中对象的位置
        private void possSelectObj(float x, float y)
        {
            if (selectobj != null)
            {
                // Locked objects never move under the mouse, and no move callback or repaint
                // happens for them.
                if (!selectobj.Islock)
                {
                    switch (selectobj.Type)
                    {
                        case IRObjType.Point:
                            IRPointObj point = (IRPointObj)selectobj;
                            // The new position is the object's position at the press plus the
                            // mouse travel since the press. Pressed at 10, object at 12, mouse now
                            // at 15 gives 17. The result is clamped to the image, including the
                            // far edge itself.
                            float xpoint = x - mouthDownX + point.MouthDownx;
                            float ypoint = y - mouthDownY + point.MouthDowny;
                            if (xpoint < 0)
                                xpoint = 0;
                            else if (xpoint > iRImageWith)
                                xpoint = iRImageWith;
                            if (ypoint < 0)
                                ypoint = 0;
                            else if (ypoint > irImageHight)
                                ypoint = irImageHight;
                            point.setPoint(xpoint, ypoint);
                            break;
                        case IRObjType.Line:
                            IRLineObj line = (IRLineObj)selectobj;
                            switch (selectobj.PointRect)
                            {
                                case PointRect.Move://移动该对象
                                    // Both endpoints shift by the same delta. The x pair and the y
                                    // pair are checked independently, so a line stopped at one
                                    // edge can still slide along the other axis. With width 160
                                    // and endpoints at x 150 and 155, a delta of +8 gives 163, so
                                    // the x change is dropped.
                                    float s1x = x - mouthDownX + line.MouthDownStartX;
                                    float s1x2 = x - mouthDownX + line.MouthDownEndX;

                                    float s1y = y - mouthDownY + line.MouthDownStartY;
                                    float s1y2 = y - mouthDownY + line.MouthDownEndY;
                                    if (s1x >= 0 && s1x2 <= iRImageWith && s1x2 >= 0 && s1x <= iRImageWith)
                                    {
                                        line.StartX = s1x;
                                        line.EndX = s1x2;
                                    }
                                    if (s1y >= 0 && s1y2 <= irImageHight && s1y2 >= 0 && s1y <= irImageHight)
                                    {
                                        line.StartY = s1y;
                                        line.EndY = s1y2;
                                    }
                                    break;
                                case PointRect.Point1:
                                    // An endpoint drag takes the cursor position directly;
                                    // MousePoss has already clamped it to the image, and endpoints
                                    // may cross.
                                    line.StartX = x;
                                    line.StartY = y;
                                    break;
                                case PointRect.Point2:
                                    line.EndX = x;
                                    line.EndY = y;
                                    break;
                            }
                            break;
                        case IRObjType.Rect:
                            IRRectObj rect = (IRRectObj)selectobj;
                            switch (selectobj.PointRect)
                            {
                                case PointRect.Move://移动该对象
                                    // The move rule matches the line's: the whole rectangle
                                    // shifts, with horizontal and vertical changes each accepted
                                    // only if both edges stay within the image.
                                    float xrect = x - mouthDownX + rect.MouthDwonleft;
                                    float yrect = y - mouthDownY + rect.MouthDwontop;
                                    float xrect2 = x - mouthDownX + rect.MouthDwonright;
                                    float yrect2 = y - mouthDownY + rect.MouthDwonbottom;
                                    if (xrect >= 0 && xrect2 <= iRImageWith && xrect2 >= 0 && xrect <= iRImageWith)
                                    {
                                        rect.Left = xrect;
                                        rect.Right = xrect2;
                                    }
                                    if (yrect2 <= irImageHight && yrect >= 0 && yrect2 >= 0 && yrect <= irImageHight)
                                    {
                                        rect.Top = yrect;
                                        rect.Bottom = yrect2;
                                    }
                                    break;
                                // Corner handles: Point1 is top-left, Point2 top-right, Point3
                                // bottom-left and Point4 bottom-right. The edge handles set one
                                // side only. Nothing here reorders Left/Right or Top/Bottom when a
                                // handle is dragged past the opposite side.
                                case PointRect.Point1:
                                    rect.Left = x;
                                    rect.Top = y;
                                    break;
                                case PointRect.Point2:
                                    rect.Right = x;
                                    rect.Top = y;
                                    break;
                                case PointRect.Point3:
                                    rect.Left = x;
                                    rect.Bottom = y;
                                    break;
                                case PointRect.Point4:
                                    rect.Right = x;
                                    rect.Bottom = y;
                                    break;
                                case PointRect.PointRecLeft:
                                    rect.Left = x;
                                    break;
                                case PointRect.PointRecTop:
                                    rect.Top = y;
                                    break;
                                case PointRect.PointRecRight:
                                    rect.Right = x;
                                    break;
                                case PointRect.PointRecBottom:
                                    rect.Bottom = y;
                                    break;
                            }
                            break;
                        case IRObjType.PointToPoint:
                            IRPointToPointObj ptp = (IRPointToPointObj)selectobj;
                            switch (selectobj.PointRect)
                            {
                                case PointRect.Move://移动该对象
                                    // Same shift-and-bounds rule as for the line, applied to the
                                    // pair's start and end points.
                                    float px = x - mouthDownX + ptp.MouthDownStartX;
                                    float py = y - mouthDownY + ptp.MouthDownStartY;
                                    float px2 = x - mouthDownX + ptp.MouthDownEndX;
                                    float py2 = y - mouthDownY + ptp.MouthDownEndY;
                                    // Writes the two candidate x values to the console on every
                                    // drag step.
                                    Console.WriteLine("==>" + px.ToString() + "," + px2.ToString());
                                    if (px >= 0 && px2 <= iRImageWith && px2 >= 0 && px <= iRImageWith)
                                    {
                                        ptp.StartX = px;
                                        ptp.EndX = px2;
                                    }
                                    if (py >= 0 && py2 <= irImageHight && py2 >= 0 && py <= irImageHight)
                                    {
                                        ptp.StartY = py;
                                        ptp.EndY = py2;
                                    }
                                    break;
                                case PointRect.Point1:
                                    ptp.StartX = x;
                                    ptp.StartY = y;
                                    break;
                                case PointRect.Point2:
                                    ptp.EndX = x;
                                    ptp.EndY = y;
                                    break;
                            }
                            break;
                    }
                    // Runs for every unlocked selection, even when its type or handle matched no
                    // case above, so a move callback and repaint still occur.
                    updataObj = true;
                    onMoveObj(selectobj);
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// 判断位置是否在对象里面如果不在着返回null
        /// 计算方法也影响菜单操作，如批注
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private IRDrawBaseObj containsObj(float x, float y)
        {
            // Only objects allowed by showIrObjType are tested. The first unlocked hit in list
            // order is returned at once. A locked hit is kept as a fallback (the first one found),
            // so a locked object is returned only when no unlocked one contains the point, and
            // callers can still click and double-click it to unlock.
            IRDrawBaseObj select = null;
            IRDrawBaseObj lockobj = null;
            IRObjType drawtype = getShowDrawType();
            foreach (IRDrawBaseObj obj in this.baseAllDrawList)
            {
                if (showIrObjType == IRObjShowType.All || obj.Type == drawtype)
                {
                    if (obj.isContainsPoint(x, y))
                    {
                        if (!obj.Islock)
                        {
                            select = obj;
                            break;
                        }
                        else
                        {
                            if (lockobj == null)
                                lockobj = obj;
                        }
                    }
                }
            }
            if (select == null)
                select = lockobj;
            return select;
        }
        //获取IRObjShowType对应的IRObjType类型
        protected IRObjType getShowDrawType()
        {
            // Show types without a shape of their own, including All, map to None. containsObj
            // does not consult this value when the mode is All.
            IRObjType type = IRObjType.None;
            switch (showIrObjType)
            {
                case IRObjShowType.Point:
                    type = IRObjType.Point;
                    break;
                case IRObjShowType.Line:
                    type = IRObjType.Line;
                    break;
                case IRObjShowType.Rect:
                    type = IRObjType.Rect;
                    break;
                case IRObjShowType.PointToPoint:
                    type = IRObjType.PointToPoint;
                    break;
            }
            return type;
        }
        #endregion

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Recomputes IrImageRect, passed by ref, for the new control size. Every pixel-to-data
            // mapping in this class divides by its width and height, so it must be current before
            // the next mouse event.
            getZoomScale(this.Width, this.Height, ref IrImageRect);
            Console.WriteLine("possIRImageData:OnSizeChanged");
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            haveFocus = false;
            // Created on first use; clearing its text removes the hover temperature readout once
            // the mouse leaves.
            if (mouseTemp == null)
                mouseTemp = new ShowTempObj();
            mouseTemp.MouseTemp = "";
            this.Invalidate();
            base.OnMouseLeave(e);
        }
        protected override void OnMouseHover(EventArgs e)
        {
            if (Focused)
                haveFocus = true;
            base.OnMouseHover(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus on a press lets OnKeyDown receive the Delete and arrow keys. haveFocus
            // is set before MousePoss so keys work straight after a click.
            if (!this.Focused)
                this.Focus();            
            haveFocus = true;
            base.OnMouseDown(e);
            MousePoss(e, MouseType.Down);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MousePoss(e, MouseType.Up);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Left-button drags go to MousePoss. Any other movement only refreshes the hover
            // hit-test and cursor.
            if (e.Button == MouseButtons.Left)
            {
                MousePoss(e, MouseType.Move);
            }
            else
            {
                if (imageShowType != 1 && showDrawObj)//用于显示选择框
                {
                    // Maps control pixels to data coordinates. With IrImageRect left 20 and width
                    // 320 and an image width of 160, e.X = 100 gives (80 / 320) * 160 = 40.
                    float datax = (e.X - IrImageRect.Left) / IrImageRect.Width * iRImageWith;
                    float datay = (e.Y - IrImageRect.Top) / IrImageRect.Height * irImageHight;
                    // The int casts truncate toward zero, so 12.7 becomes 12 and -0.5 becomes 0
                    // before the hit-test.
                    selectobj = containsObj((int)datax, (int)datay);
                }
                // Runs even when the hover test was skipped, so the cursor follows the previous
                // selectobj.
                PossCursor(selectobj);
                this.Invalidate();
            }           
        }
        //设置鼠标样式
        private void PossCursor(IRDrawBaseObj obj)
        {
            // A null or locked hover target clears selectobj, so locked objects cannot be dragged
            // from a hover. The crosshair shows only when an image is loaded and imageShowType is
            // not 1.
            if (obj == null || obj.Islock)
            {
                selectobj = null;
                if (imageShowType != 1 && Image != null && iRImage != null)
                    this.Cursor = Cursors.Cross;
                else
                    this.Cursor = Cursors.Default;
            }
            else
            {
                // The cursor is chosen by the handle the object reports in PointRect. Handles not
                // listed here leave the current cursor unchanged.
                switch (obj.Type)
                {
                    case IRObjType.Point:
                        this.Cursor = Cursors.SizeAll;
                        break;
                    case IRObjType.Line:
                        IRLineObj line = (IRLineObj)obj;
                        switch (line.PointRect)
                        {
                            case PointRect.Point1:
                            case PointRect.Point2:
                                this.Cursor = Cursors.Arrow;//big点没有鼠标样式                              
                                break;
                            case PointRect.Move:
                                this.Cursor = Cursors.SizeAll;//big点没有鼠标样式
                                break;
                        }
                        break;
                    case IRObjType.Rect:
                        IRRectObj rect = (IRRectObj)obj;
                        switch (rect.PointRect)
                        {
                            // The diagonals match possSelectObj's corner mapping: top-left and
                            // bottom-right resize along NW–SE, top-right and bottom-left along
                            // NE–SW.
                            case PointRect.Point1:
                            case PointRect.Point4:
                                this.Cursor = Cursors.SizeNWSE;//big点没有鼠标样式
                                break;
                            case PointRect.Point3:
                            case PointRect.Point2:
                                this.Cursor = Cursors.SizeNESW;//big点没有鼠标样式
                                break;
                            case PointRect.Move:
                                this.Cursor = Cursors.SizeAll;//big点没有鼠标样式
                                break;
                            case PointRect.PointRecTop:
                            case PointRect.PointRecBottom:
                                this.Cursor = Cursors.SizeNS;
                                break;
                            case PointRect.PointRecLeft:
                            case PointRect.PointRecRight:
                                this.Cursor = Cursors.SizeWE;
                                break;
                        }
                        break;
                    case IRObjType.PointToPoint:
                        IRPointToPointObj ptp = (IRPointToPointObj)obj;
                        switch (ptp.PointRect)
                        {
                            case PointRect.Point1:
                            case PointRect.Point2:
                                this.Cursor = Cursors.Arrow;//big点没有鼠标样式                              
                                break;
                            case PointRect.Move:
                                this.Cursor = Cursors.SizeAll;//big点没有鼠标样式
                                break;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 将鼠标的左键事件写入方法里
        /// </summary>
        /// <param name="e"></param>
        /// <param name="type"></param>
        private void MousePoss(MouseEventArgs e, MouseType type)
        {
            // Only the left button does anything; the right button is left to the base class and
            // any menus.
            if (e.Button == MouseButtons.Left)
            {
                RectangleF currnetRect = this.IrImageRect;
                float datax = (e.X - currnetRect.Left) / currnetRect.Width * iRImageWith;
                float datay = (e.Y - currnetRect.Top) / currnetRect.Height * irImageHight;

                switch (type)
                {
                    case MouseType.Down:
                        
                        // A press counts only strictly inside the image (upper bounds exclusive).
                        // Outside it, selectobj is cleared but clickObj is kept.
                        if (datax >= 0 && datax < iRImageWith && datay >= 0 && datay < irImageHight)
                        {
                            mouthMoveLength = 0;//鼠标移动路程
                            TothDownX = e.X;
                            TothDownY = e.Y;

                            switch (mDrawmode)
                            {
                                case IRObjType.None:
                                    //查找在哪个已经画过的范围里面                                   
                                    selectobj = containsObj(datax, datay);
                                    if (selectobj == null)
                                    {
                                        // A miss clears clickObj, so Delete and the arrow keys no
                                        // longer act on the previous object.
                                        clickObj = null;
                                        this.Invalidate();
                                    }
                                    else
                                    {
                                        clickObj = selectobj;
                                        onClickObj(selectobj);
                                        mouthDownX = datax;
                                        mouthDownY = datay;
                                    }
                                    break;
                                case IRObjType.Point:
                                    IRPointObj pointobj = new IRPointObj();
                                    pointobj.setPoint(datax, datay);
                                    selectobj = pointobj;
                                    mouthDownX = 0;//set MouthDownobj
                                    mouthDownY = 0;
                                    clickObj = pointobj;
                                    updataObj = true;    
                                    // AddDrawObj may refuse the object when the limit is reached,
                                    // in which case it clears clickObj and selectobj again.
                                    AddDrawObj(pointobj);
                                    this.Invalidate();
                                    break;
                                case IRObjType.Line:
                                    IRLineObj lineobj = new IRLineObj();
                                    // The second point is placed 10 data units down and right of
                                    // the click, without clamping to the image.
                                    lineobj.setLine(datax, datay, datax + 10, datay + 10);
                                    selectobj = lineobj;
                                    mouthDownX = 0;//set MouthDownobj
                                    mouthDownY = 0;
                                    clickObj = lineobj;
                                    updataObj = true;
                                    AddDrawObj(lineobj);
                                    this.Invalidate();
                                    break;
                                case IRObjType.Rect:
                                    IRRectObj rectobj = new IRRectObj();
                                    rectobj.setRect(datax, datay, datax + 10, datay + 10);
                                    selectobj = rectobj;
                                    mouthDownX = 0;//set MouthDownobj
                                    mouthDownY = 0;
                                    clickObj = rectobj;
                                    updataObj = true;
                                    AddDrawObj(rectobj);
                                    this.Invalidate();
                                    break;
                                case IRObjType.PointToPoint:
                                    IRPointToPointObj ptpobj = new IRPointToPointObj();
                                    ptpobj.setLine(datax, datay, datax + 10, datay + 10);
                                    selectobj = ptpobj;
                                    mouthDownX = 0;//set MouthDownobj
                                    mouthDownY = 0;
                                    clickObj = ptpobj;
                                    updataObj = true;
                                    AddDrawObj(ptpobj);
                                    this.Invalidate();
                                    break;
                            }
                  
                        }
                        else
                        {
                            selectobj = null;
                            this.Invalidate();
                        }
                        break;
                    case MouseType.Move:
                        // Drag positions are clamped to [0, width] and [0, height] inclusive,
                        // unlike the strict bound used for a press.
                        if (datax < 0)
                            datax = 0;
                        else if (datax > iRImageWith)
                            datax = iRImageWith;
                        if (datay < 0)
                            datay = 0;
                        else if (datay > irImageHight)
                            datay = irImageHight;
                        if (selectobj != null)
                        {
                            //移动路程           
                            float tx = Math.Abs(e.X - TothDownX);
                            float ty = Math.Abs(e.Y - TothDownY);
                            if (tx > ty && tx > mouthMoveLength)
                            {
                                mouthMoveLength = tx;
                            }
                            else if (ty > mouthMoveLength)
                            {
                                mouthMoveLength = ty;
                            }
                        }
                        // Called even when nothing is selected; possSelectObj ignores a null
                        // selection.
                        possSelectObj(datax, datay);
                        break;
                    case MouseType.Up:
                        // Each draw mode therefore creates a single object per press; the next
                        // press selects instead of drawing.
                        mDrawmode = IRObjType.None;
                        break;
                }
            }
        }
        //双击
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Double-click locking is enabled only by doubleLock. It toggles the object chosen by
            // the preceding press, and locking also drops it from selectobj.
            if (doubleLock)
            {
                if (selectobj != null)
                {
                    selectobj.Islock = !selectobj.Islock;
                    if (selectobj.Islock)
                        selectobj = null;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// 设置选中对象的参数
        /// </summary>
        /// <param name="ess"></param>
        /// <param name="dist"></param>
        /// <param name="offset"></param>
        /// <param name="env"></param>
        /// <param name="humid"></param>
        /// <param name="reflec"></param>
        public void setClickObjParameter(float ess, float dist, float offset, float env, float humid, float reflec)
        {
            // Passes clickObj as is; setObjParameter ignores null.
            setObjParameter(clickObj, ess, dist, offset, env, humid, reflec);
        }
        public void setClickObjParameter(float ess)
        {
            // Changes only the first parameter and copies the other five from the clicked object's
            // current Tempobj values.
            if (clickObj != null)
                setObjParameter(clickObj, ess, clickObj.Tempobj.Dist, clickObj.Tempobj.Offset, clickObj.Tempobj.Env, clickObj.Tempobj.Humid, clickObj.Tempobj.Reflec);
        }
        public virtual void setObjParameter(IRDrawBaseObj obj, float ess, float dist, float offset, float env, float humid, float reflec)
        {            
            if (obj != null)
            {
                // Writes all six values into the object's Tempobj and flags updataObj. No repaint
                // is requested here.
                obj.Tempobj.Eess = ess;
                obj.Tempobj.Dist = dist;
                obj.Tempobj.Offset = offset;
                obj.Tempobj.Env = env;
                obj.Tempobj.Humid = humid;
                obj.Tempobj.Reflec = reflec;
                updataObj = true;
            }
        }

        #region 获取绘制过的对象--用于外部获取

        public List<IRPointObj> ListPoint
        {
            get
            {
                // Each property builds a new list on every call. Changing the list does not affect
                // the control, but its elements are the same objects as those drawn.
                List<IRPointObj> list = new List<IRPointObj>();
                foreach (IRDrawBaseObj obj in this.baseAllDrawList)
                {
                    if (obj != null)
                    {
                        if (obj.Type == IRObjType.Point)
                            list.Add((IRPointObj)obj);
                    }
                }
                return list;
            }
        }
        public List<IRLineObj> ListLine
        {
            get
            {
                List<IRLineObj> list = new List<IRLineObj>();
                foreach (IRDrawBaseObj obj in this.baseAllDrawList)
                {
                    if (obj != null)
                    {
                        if (obj.Type == IRObjType.Line)
                            list.Add((IRLineObj)obj);
                    }
                }
                return list;
            }
        }
        public List<IRRectObj> ListRect
        {
            get
            {
                List<IRRectObj> list = new List<IRRectObj>();
                foreach (IRDrawBaseObj obj in this.baseAllDrawList)
                {
                    if (obj != null)
                    {
                        if (obj.Type == IRObjType.Rect)
                            list.Add((IRRectObj)obj);
                    }
                }
                return list;
            }
        }
        public List<IRPointToPointObj> ListPointToPoint
        {
            get
            {
                List<IRPointToPointObj> list = new List<IRPointToPointObj>();
                foreach (IRDrawBaseObj obj in this.baseAllDrawList)
                {
                    if (obj != null)
                    {
                        if (obj.Type == IRObjType.PointToPoint)
                            list.Add((IRPointToPointObj)obj);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// General form of the typed lists above; it returns base references for the given type in
        /// drawing order.
        /// </summary>
        public List<IRDrawBaseObj> getListDrawTypeObj(IRObjType type)
        {
            List<IRDrawBaseObj> list = new List<IRDrawBaseObj>();
            foreach (IRDrawBaseObj obj in this.baseAllDrawList)
            {
                if (obj != null)
                {
                    if (obj.Type == type)
                        list.Add(obj);
                }
            }
            return list;
        }

        public IRDrawBaseObj ClickObj
        {
            get { return clickObj; }
            // The setter replaces clickObj directly, without touching selectobj or raising
            // onClickObj.
            set { clickObj = value; }
        }
        #endregion 

        #region 键盘事件，用于波浪型控制，20100227已经有keydown无效了，键盘事件只能用在控件事件里，而且与该控件无关，注意顺序
        /// <summary>
        /// A third switch for keyboard fine-tuning, checked alongside enableKeyDown and haveFocus.
        /// </summary>
        private Boolean possKeyDown = true;//微调参数keydown
        public Boolean PossKeyDown
        {
            set { possKeyDown = value; }
            get { return possKeyDown; }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // All three flags must be true for any key to act.
            if (enableKeyDown && haveFocus && possKeyDown)
            {
                int xpoi = 0;
                int ypoi = 0;
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        // Delete removes clickObj only without modifiers. updataSelectObjPos(0, 0)
                        // still runs afterwards, but clickObj is null by then, so it returns at
                        // once.
                        if (!e.Control && !e.Shift && !e.Alt)
                        {
                            RemoveDrawObj(clickObj);
                        }
                        break;
                    case Keys.Left:
                        // Arrow keys step 1 data unit, or 10 with Shift. Any other key leaves both
                        // at 0, yet updataSelectObjPos still fires onMoveObj and repaints for an
                        // unlocked clicked object.
                        xpoi = -1;
                        if (e.Shift)
                            xpoi = -10;
                        break;
                    case Keys.Up:
                        ypoi = -1;
                        if (e.Shift)
                            ypoi = -10;
                        break;
                    case Keys.Right:
                        xpoi = 1;
                        if (e.Shift)
                            xpoi = 10;
                        break;
                    case Keys.Down:
                        ypoi = 1;
                        if (e.Shift)
                            ypoi = 10;
                        break;
                }
                updataSelectObjPos(xpoi, ypoi);
            }
        }
        /// <summary>
        /// 更新选中物体的位置
        /// 使用键盘微调位置
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void updataSelectObjPos(int x, int y)
        {
            // Moves clickObj rather than selectobj, so it acts on the last clicked object even
            // when the mouse hovers elsewhere. Locked objects are ignored.
            if (clickObj != null && !clickObj.Islock)
            {
                switch (clickObj.Type)
                {
                    case IRObjType.Point:
                        IRPointObj point = (IRPointObj)clickObj;
                        // The point is clamped to [0, width - 1] and [0, height - 1]. At x 158 in
                        // a 160-wide image, Shift+Right gives 168, which is clamped to 159.
                        point.PointX += x;
                        point.PointY += y;
                        if (point.PointX < 0)
                            point.PointX = 0;
                        if (point.PointY < 0)
                            point.PointY = 0;
                        if (point.PointX >= iRImageWith)
                            point.PointX = iRImageWith - 1;
                        if (point.PointY >= irImageHight)
                            point.PointY = irImageHight - 1;
                        break;
                    case IRObjType.Line:
                        IRLineObj line = (IRLineObj)clickObj;
                        // The whole step is refused if any coordinate would reach 0 or leave the
                        // image. Lower bounds are strict, and the upper bound is strict for EndX
                        // only. A line with StartX 1 cannot be nudged left by 1, because 0 is not
                        // greater than 0.
                        if (line.StartX + x > 0 && line.EndX + x > 0 && line.StartY + y > 0 && line.EndY + y > 0 && line.StartX + x <= iRImageWith && line.EndX + x < iRImageWith && line.EndY + y <= irImageHight && line.StartY + y <= irImageHight)
                        {
                            line.StartX += x;
                            line.StartY += y;
                            line.EndX += x;
                            line.EndY += y;
                        }
                        break;
                    case IRObjType.Rect:
                        IRRectObj rect = (IRRectObj)clickObj;
                        // Same all-or-nothing rule as for the line: a strict bound at 0 on every
                        // side and at the width for Right.
                        if (rect.Left + x > 0 && rect.Right + x > 0 && rect.Top + y > 0 && rect.Bottom + y > 0 && rect.Left + x <= iRImageWith && rect.Right + x < iRImageWith && rect.Top + y <= irImageHight && rect.Bottom + y <= irImageHight)
                        {
                            rect.Left += x;
                            rect.Top += y;
                            rect.Right += x;
                            rect.Bottom += y;
                        }
                        break;
                    case IRObjType.PointToPoint:
                        IRPointToPointObj ptp = (IRPointToPointObj)clickObj;
                        // Same bounds as the line case, applied to the pair's start and end
                        // points.
                        if (ptp.StartX + x > 0 && ptp.EndX + x > 0 && ptp.StartY + y > 0 && ptp.EndY + y > 0 && ptp.StartX + x <= iRImageWith && ptp.EndX + x < iRImageWith && ptp.EndY + y <= irImageHight && ptp.StartY + y <= irImageHight)
                        {
                            ptp.StartX += x;
                            ptp.StartY += y;
                            ptp.EndX += x;
                            ptp.EndY += y;
                        }
                        break;
                }
                // Runs even when the step was refused by the bounds checks, so onMoveObj and a
                // repaint still follow.
                updataObj = true;
                onMoveObj(clickObj);
                this.Invalidate();
            }
        }
        #endregion
    }
}
