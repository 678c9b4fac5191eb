/*
 * Renders an infrared picture box. OnPaint hands the graphics context to drawAllImage, which draws
 * the infrared image, the visible image or both according to imageShowType, then draws the
 * measurement objects and the mouse-position temperature on top. Object coordinates are treated as
 * infrared image pixels and are mapped to the screen by getNewPoint, or by the same math written
 * inline in drawIRRect, scaled by the displayed rectangle over iRImageWith and irImageHight. All
 * helpers share one Pen (paint) and one SolidBrush (textBrush) whose colors are reassigned before
 * each drawing step, so a helper's color is whatever its caller set last. GetIRDrawImage renders
 * the whole control into a bitmap after temporarily clearing the frame, lock and selection state.
 */
using IRImageView.DrawIRObj;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace IRImageView
{
    public class IRPictureBox : PossIRImagData
    {
        /// <summary>
        /// Shared by every text-drawing helper; each one copies the current pen color into it
        /// before drawing, so no text color carries over between calls.
        /// </summary>
        SolidBrush textBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// Used only by DrawAngleText, which sets both alignments to Near before each use.
        /// </summary>
        StringFormat textformat = new StringFormat();
        /// <summary>
        /// 重载onpaint绘制红外图像
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Any exception from drawing is caught and written to the console, so a failed paint
            // does not propagate out of OnPaint.
            try
            {
                // Base painting runs first so that everything below is drawn on top of what the
                // base class paints.
                base.OnPaint(pe);

                // IrImageRect is the on-screen image area; the drawIRimageRect field is passed
                // through, which lets GetIRDrawImage turn the frame off by clearing that field
                // before DrawToBitmap triggers a paint.
                drawAllImage(pe.Graphics, IrImageRect, drawIRimageRect);

            }
            catch (Exception e)
            {
                Console.WriteLine("绘图错误：" + e.Message);
            }
        }


        /// <summary>
        /// 绘制所有图片和对象
        /// </summary>
        /// <param name="canvas"></param>
        private void drawAllImage(Graphics canvas, RectangleF imagerect, bool drawIRimageRect)
        {
            // Pen width is reset from lineWith on each paint; colors are set later for each
            // element.
            paint.Width = lineWith;

            //设置高质量,低速度呈现平滑程度 
            canvas.InterpolationMode = InterpolationMode.HighQualityBicubic;
            //设置高质量,低速度复合 
            canvas.CompositingQuality = CompositingQuality.HighQuality;
            //设置消除锯齿 
            canvas.SmoothingMode = SmoothingMode.AntiAlias;

            SizeMode = PictureBoxSizeMode.CenterImage;

            // The user offset is kept in image pixels, and multiplying by zoomScale converts it to
            // screen pixels. Example: an offset of 10 at zoom 2 moves the shifted layer 20 px
            // left, because it is subtracted below.
            float imagexoffset = IRUserOffsetx * zoomScale;
            float imageyoffset = IRUserOffsety * zoomScale;


            // 0 shows infrared only, 1 visible only, 2 the visible image with the full infrared
            // image over it, and 3 the visible image with only the central part of the infrared
            // image over it. Cases 2 and 3 draw images only when isMerge is set, but they still
            // draw objects. Any other value draws no image and no objects.
            switch (imageShowType)
            {
                case 0:
                    if (IRtransparencyImage != null)
                    {
                        // The bitmap returned by SetBitmapAlpha is drawn at the image origin and
                        // disposed right away; IRtransparencyImage itself is not disposed here.
                        Bitmap bmp = SetBitmapAlpha(IRtransparencyImage, 255);
                        //用画布画出bitmap
                        canvas.DrawImage(bmp, imagerect.X, imagerect.Y);
                        bmp.Dispose();
                    }
                    if (showDrawObj)//绘制测温对象
                    {

                        // showLock is switched on before objects are drawn, so locked objects get
                        // their lock icon whenever they are drawn through this path.
                        showLock = true;
                        drawIrObj(canvas, imagerect, drawIRimageRect);

                    }
                    break;

                case 1:
                    if (VistransparencyImage != null)
                    {
                        // Visible-only mode shifts the visible image by the user offset, unlike
                        // cases 2 and 3, where the visible image stays at the rectangle origin.
                        canvas.DrawImage(VistransparencyImage, imagerect.X - imagexoffset, imagerect.Y - imageyoffset);
                    }
                    break;

                case 3:
                    if (isMerge)
                    {
                        if (VistransparencyImage != null)
                        {
                            canvas.DrawImage(VistransparencyImage, imagerect.X, imagerect.Y);
                        }
                        if (IRtransparencyImage != null)
                        {
                            // Cuts the central 60% of the infrared image, starting 20% in from
                            // each side. Example: a 384x288 image gives a cut at (76,57) sized
                            // 230x172 after truncation to int.
                            Bitmap bmp = CutImageTransparent(IRtransparencyImage, (int)(IRtransparencyImage.Width * 0.2), (int)(IRtransparencyImage.Height * 0.2), (int)(IRtransparencyImage.Width * 0.6), (int)(IRtransparencyImage.Height * 0.6));
                            // The cut is placed 20% into the on-screen rectangle, measured in
                            // screen pixels, and then shifted by the user offset.
                            canvas.DrawImage(bmp, (int)(imagerect.Width * 0.2) + imagerect.X - imagexoffset, (int)(imagerect.Height * 0.2) + imagerect.Y - imageyoffset);
                            bmp.Dispose();
                        }
                    }
                    if (showDrawObj)//绘制测温对象
                    {
                        showLock = true;
                        // Objects follow the infrared layer, so they are drawn in the rectangle
                        // moved by the same user offset as the infrared image.
                        drawIrObj(canvas, new RectangleF(imagerect.X - imagexoffset, imagerect.Y - imageyoffset, imagerect.Width, imagerect.Height), drawIRimageRect);
                    }
                    break;

                case 2:
                    if (isMerge)
                    {
                        if (VistransparencyImage != null)
                        {
                            canvas.DrawImage(VistransparencyImage, imagerect.X, imagerect.Y);
                        }
                        if (IRtransparencyImage != null)
                        {
                            // The full infrared image is drawn over the visible one, shifted by
                            // the user offset.
                            canvas.DrawImage(IRtransparencyImage, imagerect.X - imagexoffset, imagerect.Y - imageyoffset);
                        }
                    }
                    if (showDrawObj)//绘制测温对象
                    {
                        showLock = true;
                        drawIrObj(canvas, new RectangleF(imagerect.X - imagexoffset, imagerect.Y - imageyoffset, imagerect.Width, imagerect.Height), drawIRimageRect);
                    }
                    break;
            }
            if (showMouseTemp)
            {
                // An empty temperature string means there is nothing to show, so no label is
                // drawn.
                if (mouseTemp != null && mouseTemp.MouseTemp != "")
                {
                    paint.Color = mouseTempColor;
                    // The mouse position is in image pixels and is drawn only while it lies within
                    // 0..iRImageWith and 0..irImageHight, both ends inclusive. It is mapped with
                    // the unshifted imagerect even when the infrared layer is offset.
                    if (mouseTemp.MouseX >= 0 && mouseTemp.MouseX <= iRImageWith && mouseTemp.MouseY >= 0 && mouseTemp.MouseY <= irImageHight)
                    {
                        PointF pointf = getNewPoint(mouseTemp.MouseX, mouseTemp.MouseY, imagerect);
                        DrawTemp(canvas, imagerect, paint, pointf.X, pointf.Y, mouseTemp.MouseTemp);
                    }
                }
            }
        }

        /// <summary>
        /// 获取绘制好的红外图像，用于截图
        /// </summary>
        public Bitmap GetIRDrawImage()
        {
            // Visible-only mode returns the visibleImage bitmap itself, not a rendered copy.
            if (imageShowType == 1)
            {
                return visibleImage;
            }
            else
            {
                // The frame flag, the lock flag and the selection are saved, cleared for the
                // capture and restored afterwards, so taking a capture leaves these fields as they
                // were.
                bool drawrec = drawIRimageRect;
                bool showlock = showLock;
                IRDrawBaseObj selectbase = selectobj;
                drawIRimageRect = false;
                selectobj = null;
                showLock = false;
                // The logged size is also the capture size.
                Console.WriteLine("控件大小：" + this.Width + "," + this.Height);
                Bitmap bmp;

                // The capture covers the whole control at its current size, not only the image
                // rectangle.
                Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);

                //实例化Bitmap类  
                bmp = new Bitmap(rect.Width, rect.Height);
                //把绘制控件内容拷贝到Bitmap(复制控件缩略图)  
                this.DrawToBitmap(bmp, rect);

                drawIRimageRect = drawrec;
                showLock = showlock;
                selectobj = selectbase;
                return bmp;
            }
        }

        /// <summary>
        /// 绘制测温对象
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="imagerect"></param>
        private void drawIrObj(Graphics canvas, RectangleF imagerect, bool drawIRimageRect)
        {
            // Nothing is drawn in visible-only mode or before an infrared image is present.
            if (imageShowType != 1 && IrImage != null)
            {
                paint.Color = drawIRRecCOlor;
                //图像区域
                if (drawIRimageRect) canvas.DrawRectangle(paint, imagerect.Left, imagerect.Top, imagerect.Width, imagerect.Height);

                //全局最高最低中值区域绘制
                if (rectMaxMinObj != null)
                {
                    // The global maximum, minimum and middle markers are each gated by
                    // showDefaulGlobal and by their own Show flag, and their positions come from
                    // rectMaxMinObj in image pixels.
                    if (showDefaulGlobal && rectMaxMinObj.ShowMaxTemp)
                    {
                        //最高绘制
                        paint.Color = maxTempColor;
                        PointF pointf = getNewPoint(rectMaxMinObj.MaxTempPoint.X, rectMaxMinObj.MaxTempPoint.Y, imagerect);
                        DrawMarkPoint(canvas, pointf, paint);
                        if (showTemp) DrawTemp(canvas, imagerect, paint, pointf.X, pointf.Y, tempToString(rectMaxMinObj.MaxTemp));
                    }
                    if (showDefaulGlobal && rectMaxMinObj.ShowMinTemp)
                    {
                        //最低绘制
                        paint.Color = minTempColor;
                        PointF pointf1 = getNewPoint(rectMaxMinObj.MinTempPoint.X, rectMaxMinObj.MinTempPoint.Y, imagerect);
                        DrawMarkPoint(canvas, pointf1, paint);
                        if (showTemp) DrawTemp(canvas, imagerect, paint, pointf1.X, pointf1.Y, tempToString(rectMaxMinObj.MinTemp));
                    }
                    if (showDefaulGlobal && rectMaxMinObj.ShowMidTemp)
                    {
                        //中值绘制
                        paint.Color = midTempColor;
                        PointF pointf2 = getNewPoint(rectMaxMinObj.MidTempPoint.X, rectMaxMinObj.MidTempPoint.Y, imagerect);
                        DrawMarkPoint(canvas, pointf2, paint);
                        if (showTemp) DrawTemp(canvas, imagerect, paint, pointf2.X, pointf2.Y, tempToString(rectMaxMinObj.MidTemp));
                    }
                }

                // With showIrObjType set to All every object is drawn; otherwise only objects
                // whose type equals the one returned by getShowDrawType are drawn. List order sets
                // the stacking, so later objects are painted over earlier ones.
                IRObjType objtype = getShowDrawType();
                foreach (IRDrawBaseObj obj in baseAllDrawList)
                {
                    if (showIrObjType == IRObjShowType.All || obj.Type == objtype)
                    {
                        switch (obj.Type)
                        {
                            case IRObjType.Point:

                                // Points are drawn only when their average temperature is enabled,
                                // while lines, rectangles and point-to-point objects are drawn
                                // regardless.
                                if (obj.Tempobj.ShowAvgTemp)
                                    darwIRPoint(canvas, paint, (IRPointObj)obj, imagerect);
                                break;

                            case IRObjType.Line:

                                drawIRLine(canvas, paint, (IRLineObj)obj, imagerect);
                                break;
                            case IRObjType.Rect:

                                drawIRRect(canvas, paint, (IRRectObj)obj, imagerect);
                                break;
                            case IRObjType.PointToPoint:

                                drawIRPointToPoint(canvas, paint, (IRPointToPointObj)obj, imagerect);
                                break;
                        }
                    }
                }

                // Draws a summary box 5 px in from the image's top-left corner. It starts with a
                // white fill at alpha 50, sized to the Max line's width plus 5 and three text
                // heights plus 5, then adds the Max, Min and Mid lines stacked one text height
                // apart.
                if (showMeterDefData)
                {
                    Color tempcolor = textBrush.Color;
                    textBrush.Color = Color.FromArgb(50, 255, 255, 255);
                    string Maxstr = "Max:" + tempToString(rectMaxMinObj.MaxTemp);
                    string Minstr = "Min:" + tempToString(rectMaxMinObj.MinTemp);
                    string Midstr = "Mid:" + tempToString(rectMaxMinObj.MidTemp);
                    SizeF Maxstrsize = canvas.MeasureString(Maxstr, drawFont);
                    int Offmove = 5;
                    canvas.FillRectangle(textBrush, imagerect.Left + Offmove, imagerect.Top + Offmove, Maxstrsize.Width + Offmove, Maxstrsize.Height * 3 + Offmove);
                    paint.Color = maxTempColor;
                    DrawTemp(canvas, imagerect, paint, imagerect.Left + Offmove, imagerect.Top + Offmove, Maxstr);
                    paint.Color = minTempColor;
                    DrawTemp(canvas, imagerect, paint, imagerect.Left + Offmove, imagerect.Top + Maxstrsize.Height + Offmove, Minstr);
                    paint.Color = Color.White;
                    DrawTemp(canvas, imagerect, paint, imagerect.Left + Offmove, imagerect.Top + Maxstrsize.Height * 2 + Offmove, Midstr);
                }
                if (showIrColorBMP)
                {
                    if (irColorBmp != null)
                    {
                        // The color bar sits 10 px in from the right edge and is centred
                        // vertically. Example: a 480 px high area and a 200 px bar put the bar's
                        // top 140 px below imagerect.Top.
                        canvas.DrawImage(irColorBmp, imagerect.Right - irColorBmp.Width - 10, imagerect.Top + (imagerect.Height - irColorBmp.Height) / 2);
                    }
                }
                paint.Width = lineWith;
                // Text placed at the bottom-right corner always overflows both edges, so DrawTemp
                // returns a rectangle ending 5 px inside that corner. The GPS icon is then aligned
                // to the bottom-right of that rectangle.
                if (showGPS && gpsAddress != null)
                {
                    paint.Color = gpsTextColor;
                    Rectangle rec = DrawTemp(canvas, imagerect, paint, imagerect.Right, imagerect.Bottom, gpsAddress);
                    if (gpsbmp != null)
                    {
                        canvas.DrawImage(gpsbmp, rec.Right - gpsbmp.Width, rec.Bottom - gpsbmp.Height);
                    }
                }
            }
        }


        /// <summary>
        /// Maps a point in infrared image pixels to the screen by scaling with the displayed size
        /// over the image size and then adding the rectangle's top-left. Example: a 384-wide image
        /// shown 768 wide at Left 20 maps x=100 to 100*2+20 = 220. Image size fields that are not
        /// positive are overwritten with the rectangle's size, which makes the scale 1 from then
        /// on.
        /// </summary>
        private PointF getNewPoint(float x, float y, RectangleF imagerect)
        {
            if (!(iRImageWith > 0)) iRImageWith = (int)imagerect.Width;
            if (!(irImageHight > 0)) irImageHight = (int)imagerect.Height;
            float x_pixk = imagerect.Width / iRImageWith;
            float y_pixk = imagerect.Height / irImageHight;
            float new_x = x_pixk * x;
            float new_y = y_pixk * y;
            float x_new = new_x + imagerect.Left;
            float y_new = new_y + imagerect.Top;
            PointF pointf = new PointF(x_new, y_new);
            return pointf;
        }

        #region 绘制测温点


        private void darwIRPoint(Graphics canvas, Pen paint, IRPointObj obj, RectangleF imagerect)
        {
            // && binds tighter than ||, so the object is highlighted when its Key matches either
            // selectobj or clickObj.
            if (selectobj != null && obj.Key == selectobj.Key || (clickObj != null && obj.Key == clickObj.Key))
                paint.Color = drawIRobjSelectColor;
            else
                paint.Color = drawIRobjColor;
            PointF pointf = getNewPoint(obj.PointX, obj.PointY, imagerect);
            float x_new = pointf.X;
            float y_new = pointf.Y;

            float pointsize = drawPointSize;
            float linelenth = drawPointLineLength;

            // Draws a crosshair: a circle of diameter drawPointSize centred on the point, plus
            // four ticks of length drawPointLineLength that start at the circle's edge. Example:
            // size 10 and length 6 give ticks running from 5 to 11 px out on each side.
            float offelsize = pointsize / 2;
            canvas.DrawEllipse(paint, x_new - offelsize, y_new - offelsize, pointsize, pointsize);
            canvas.DrawLine(paint, x_new - offelsize - linelenth, y_new, x_new - offelsize, y_new);
            canvas.DrawLine(paint, x_new, y_new - offelsize - linelenth, x_new, y_new - offelsize);
            canvas.DrawLine(paint, x_new + offelsize + linelenth, y_new, x_new + offelsize, y_new);
            canvas.DrawLine(paint, x_new, y_new + offelsize + linelenth, x_new, y_new + offelsize);

            //显示锁定
            if (obj.Islock && showLock && lockbmp != null)
            {
                // The lock icon's top-left corner is placed on the point itself.
                canvas.DrawImage(lockbmp, x_new, y_new);
            }


            // This rectangle stays all zero when no temperature is drawn, and the name placement
            // below relies on that to detect the case.
            Rectangle temprec = new Rectangle();
            ///显示平均温度
            if (obj.Tempobj != null && showTemp)
                temprec = DrawTemp(canvas, imagerect, paint, pointf.X, pointf.Y, tempToString(obj.Tempobj.AvgTemp));
            //显示名称
            if (showObjName)
            {
                SizeF namesize = canvas.MeasureString(getObjName(obj), drawFont);
                // With no temperature text (Left below 1), the name starts one tick length right
                // of the point. If the text is right of the point, the name shares its left edge;
                // if DrawTemp moved the text left of the point, the name is right-aligned to the
                // text's right edge. In every case it sits one text height above the point,
                // lowered by half the point size.
                float tempx = temprec.Left;
                if (tempx < 1) tempx = x_new + drawPointLineLength;
                else
                {
                    if (tempx < x_new) tempx = temprec.Right - namesize.Width;
                }
                drawName(canvas, paint, obj, new PointF(tempx, y_new - namesize.Height + offelsize));
            }

        }

        /// <summary>
        /// 绘制测温线
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="paint"></param>
        /// <param name="obj"></param>
        /// <param name="imagerect"></param>
        private void drawIRLine(Graphics canvas, Pen paint, IRLineObj obj, RectangleF imagerect)
        {
            float x_start = obj.StartX;
            float y_start = obj.StartY;

            float x_end = obj.EndX;
            float y_end = obj.EndY;

            PointF pointstart = getNewPoint(x_start, y_start, imagerect);
            float x_startNew = pointstart.X;
            float y_startNew = pointstart.Y;

            PointF pointend = getNewPoint(x_end, y_end, imagerect);
            float x_endNew = pointend.X;
            float y_endNew = pointend.Y;

            // Selected lines get circles of diameter drawClickRec at both ends, and the pen color
            // set here carries through to the line and its name.
            if (selectobj != null && obj.Key == selectobj.Key || (clickObj != null && obj.Key == clickObj.Key))
            {
                paint.Color = drawIRobjSelectColor;
                GraphicsPath graphicspath = new GraphicsPath();
                graphicspath.AddEllipse(x_startNew - drawClickRec / 2, y_startNew - drawClickRec / 2, drawClickRec, drawClickRec);
                graphicspath.AddEllipse(x_endNew - drawClickRec / 2, y_endNew - drawClickRec / 2, drawClickRec, drawClickRec);
                canvas.DrawPath(paint, graphicspath);
                graphicspath.Dispose();
            }
            else
                paint.Color = drawIRobjColor;
            canvas.DrawLine(paint, x_startNew, y_startNew, x_endNew, y_endNew);

            // The name is drawn at the start point in the line's color, before the marker colors
            // replace it.
            if (showObjName) drawName(canvas, paint, obj, pointstart);
            //显示最低最高温度
            if (obj.Tempobj.ShowMark)
            {
                // Max and min markers appear only when ShowMark is set, each mapped from its own
                // image-pixel location and labelled only if showTemp is on.
                if (obj.Tempobj.ShowMaxTemp)//最高温度
                {
                    paint.Color = maxTempColor;
                    PointF maxpoint = obj.Tempobj.MaxTempPoint;
                    string temp = tempToString(obj.Tempobj.MaxTemp);
                    PointF ptm = getNewPoint(maxpoint.X, maxpoint.Y, imagerect);
                    DrawMarkPoint(canvas, ptm, paint);
                    if (showTemp) DrawTemp(canvas, imagerect, paint, ptm.X, ptm.Y, temp);
                }
                if (obj.Tempobj.ShowMinTemp)//最低温度
                {

                    paint.Color = minTempColor;
                    PointF minpoint = obj.Tempobj.MinTempPoint;
                    PointF ptn = getNewPoint(minpoint.X, minpoint.Y, imagerect);
                    DrawMarkPoint(canvas, ptn, paint);
                    if (showTemp) DrawTemp(canvas, imagerect, paint, ptn.X, ptn.Y, tempToString(obj.Tempobj.MinTemp));
                }

            }
            //显示锁定
            if (obj.Islock && showLock && lockbmp != null)
            {
                // The lock icon goes on the endpoint with the smaller screen x; on a tie the start
                // point is used.
                if (Math.Min(x_startNew, x_endNew) == x_startNew)
                    canvas.DrawImage(lockbmp, x_startNew, y_startNew);
                else
                    canvas.DrawImage(lockbmp, x_endNew, y_endNew);
            }
        }

        /// <summary>
        /// 获取对象名称
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private string getObjName(IRDrawBaseObj obj)
        {
            // A name is a type letter followed by the object's Index; for example, a point with
            // Index 3 becomes P3. A type outside the four handled gives an empty string.
            string name = "";
            switch (obj.Type)
            {
                case IRObjType.Point:
                    name = "P" + obj.Index.ToString();
                    break;
                case IRObjType.Line:
                    name = "L" + obj.Index.ToString();
                    break;
                case IRObjType.Rect:
                    name = "R" + obj.Index.ToString();
                    break;
                case IRObjType.PointToPoint:
                    name = "D" + obj.Index.ToString();
                    break;
            }
            return name;
        }
        /// <summary>
        /// 绘制测温矩形
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="paint"></param>
        /// <param name="obj"></param>
        /// <param name="imagerect"></param>
        private void drawIRRect(Graphics canvas, Pen paint, IRRectObj obj, RectangleF imagerect)
        {
            float LeftTopX = obj.Left;
            float LeftTopY = obj.Top;
            float RightBottomX = obj.Right;
            float RightBottomY = obj.Bottom;
            // This is the same mapping as getNewPoint written inline, including overwriting
            // non-positive image size fields; the corners come from Left/Top and Right/Bottom.
            if (!(iRImageWith > 0)) iRImageWith = (int)imagerect.Width;
            if (!(irImageHight > 0)) irImageHight = (int)imagerect.Height;
            float x_pixk = imagerect.Width / iRImageWith;
            float y_pixk = imagerect.Height / irImageHight;
            float x_startNew = x_pixk * LeftTopX;
            float y_Start = y_pixk * LeftTopY;

            float x_endNew = x_pixk * RightBottomX;
            float y_end = y_pixk * RightBottomY;

            float x_start = x_startNew + imagerect.Left;
            float y_start = y_Start + imagerect.Top;

            float x_end = x_endNew + imagerect.Left;
            float y_end2 = y_end + imagerect.Top;

            float pointsize = drawPointSize;
            float pointlenth = pointsize;
            GraphicsPath gp;
            if (selectobj != null && obj.Key == selectobj.Key || (clickObj != null && obj.Key == clickObj.Key))
            {
                paint.Color = drawIRobjSelectColor;
                // Handle width and height shrink to the box's screen width and height when the box
                // is smaller than drawPointSize. Example: size 8 on a box 5 px wide gives handles
                // 5 px wide.
                if (Math.Abs(x_start - x_end) < pointlenth)
                {
                    pointlenth = Math.Abs(x_start - x_end);
                }
                if (Math.Abs(y_start - y_end2) < pointsize)
                {
                    pointsize = Math.Abs(y_start - y_end2);
                }
                // Each corner handle is built by drawRec from its corner toward the diagonally
                // opposite corner, so it lies inside the box whichever way the corners are
                // ordered.
                canvas.DrawRectangle(paint, drawRec(x_start, y_start, x_end, y_end2, pointlenth, pointsize));
                canvas.DrawRectangle(paint, drawRec(x_end, y_start, x_start, y_end2, pointlenth, pointsize));
                canvas.DrawRectangle(paint, drawRec(x_start, y_end2, x_end, y_start, pointlenth, pointsize));
                canvas.DrawRectangle(paint, drawRec(x_end, y_end2, x_start, y_start, pointlenth, pointsize));
                // Draws the mid-edge handles. Example with size 8 and a box from (100,100) to
                // (200,160): the left handle spans x 96 to 104 and y 130 to 138, and the top
                // handle spans x 150 to 158 and y 96 to 104.
                float x_halfwith = (x_end - x_start) / 2;
                float y_halfhight = (y_end2 - y_start) / 2;
                canvas.DrawRectangle(paint, drawRec(x_start + pointlenth / 2, y_start + y_halfhight, x_start + pointlenth / 2, y_end2 + y_halfhight, pointlenth, pointsize));
                canvas.DrawRectangle(paint, drawRec(x_start + x_halfwith, y_start + pointlenth / 2, x_end + x_halfwith, y_start + pointlenth / 2, pointlenth, pointsize));
                canvas.DrawRectangle(paint, drawRec(x_end + pointlenth / 2, y_start + y_halfhight, x_end + pointlenth / 2, y_end2 + y_halfhight, pointlenth, pointsize));
                canvas.DrawRectangle(paint, drawRec(x_start + x_halfwith, y_end2 + pointlenth / 2, x_end + x_halfwith, y_end2 + pointlenth / 2, pointlenth, pointsize));
            }
            else
                paint.Color = drawIRobjColor;
            // The outline is a closed path in whatever color the selection check chose, and the
            // name is drawn in that same color just before it.
            gp = new GraphicsPath();
            gp.AddLine(x_start, y_start, x_end, y_start);
            gp.AddLine(x_end, y_start, x_end, y_end2);
            gp.AddLine(x_end, y_end2, x_start, y_end2);
            gp.AddLine(x_start, y_end2, x_start, y_start);
            gp.CloseFigure();

            //显示名称
            if (showObjName) drawName(canvas, paint, obj, new PointF(x_start, y_start));
            canvas.DrawPath(paint, gp);
            gp.Dispose();
            //显示最低最高温度
            if (obj.Tempobj.ShowMark)
            {
                if (obj.Tempobj.ShowMaxTemp)//最高温度
                {
                    paint.Color = maxTempColor;
                    PointF maxpoint = obj.Tempobj.MaxTempPoint;
                    string temp = tempToString(obj.Tempobj.MaxTemp);
                    PointF ptm = getNewPoint(maxpoint.X, maxpoint.Y, imagerect);
                    DrawMarkPoint(canvas, ptm, paint);
                    if (showTemp) DrawTemp(canvas, imagerect, paint, ptm.X, ptm.Y, temp);
                }
                if (obj.Tempobj.ShowMinTemp)//最低温度
                {
                    paint.Color = minTempColor;
                    PointF minpoint = obj.Tempobj.MinTempPoint;
                    PointF ptn = getNewPoint(minpoint.X, minpoint.Y, imagerect);
                    DrawMarkPoint(canvas, ptn, paint);
                    if (showTemp) DrawTemp(canvas, imagerect, paint, ptn.X, ptn.Y, tempToString(obj.Tempobj.MinTemp));
                }
            }
            //显示锁定
            if (obj.Islock && showLock && lockbmp != null)
            {
                // The lock icon goes at the top-left of the box whatever order the corners were
                // stored in.
                canvas.DrawImage(lockbmp, Math.Min(x_start, x_end), Math.Min(y_start, y_end2));
            }


        }
        /// <summary>
        /// 绘制测温点到点
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="paint"></param>
        /// <param name="obj"></param>
        /// <param name="imagerect"></param>
        private void drawIRPointToPoint(Graphics canvas, Pen paint, IRPointToPointObj obj, RectangleF imagerect)
        {
            float x_start = obj.StartX;
            float y_start = obj.StartY;

            float x_end = obj.EndX;
            float y_end = obj.EndY;

            PointF pointstart = getNewPoint(x_start, y_start, imagerect);
            float x_startNew = pointstart.X;
            float y_startNew = pointstart.Y;

            PointF pointend = getNewPoint(x_end, y_end, imagerect);
            float x_endNew = pointend.X;
            float y_endNew = pointend.Y;

            if (selectobj != null && obj.Key == selectobj.Key || (clickObj != null && obj.Key == clickObj.Key))
            {
                paint.Color = drawIRobjSelectColor;
                GraphicsPath graphicspath = new GraphicsPath();
                graphicspath.AddEllipse(x_startNew - drawClickRec / 2, y_startNew - drawClickRec / 2, drawClickRec, drawClickRec);
                graphicspath.AddEllipse(x_endNew - drawClickRec / 2, y_endNew - drawClickRec / 2, drawClickRec, drawClickRec);
                canvas.DrawPath(paint, graphicspath);
                graphicspath.Dispose();
            }
            else
                paint.Color = drawIRobjColor;
            // Both ends get cross markers in the selection color, then the connecting line is
            // drawn dashed, 5 px on and 5 px off. The previous dash style is restored so later
            // drawing with the shared pen keeps its earlier style.
            DrawMarkPoint(canvas, pointstart, paint);
            DrawMarkPoint(canvas, pointend, paint);
            DashStyle oldDashStyle = paint.DashStyle;
            paint.DashStyle = DashStyle.Custom;
            paint.DashPattern = new float[] { 5, 5 };
            canvas.DrawLine(paint, x_startNew, y_startNew, x_endNew, y_endNew);
            paint.DashStyle = oldDashStyle;


            // The label is the name, when names are shown, followed by MaxTemp minus MinTemp when
            // ShowMark is set. Example: 36.5 and 30.2 with Index 1 give D1[△=6.3].
            string str = "";
            if (showObjName) str = getObjName(obj);

            if (obj.Tempobj.ShowMark)
            {
                float deltaTemp = obj.Tempobj.MaxTemp - obj.Tempobj.MinTemp;
                str += "[△=" + tempToString(deltaTemp) + "]";
            }
            DrawAngleText(canvas, str, pointstart, pointend);
            //显示锁定
            if (obj.Islock && showLock && lockbmp != null)
            {
                if (Math.Min(x_startNew, x_endNew) == x_startNew)
                    canvas.DrawImage(lockbmp, x_startNew, y_startNew);
                else
                    canvas.DrawImage(lockbmp, x_endNew, y_endNew);
            }
        }

        /// <summary>
        /// Writes text rotated to follow the segment from point1 to point2. k is dx/dy, so Atan
        /// gives the angle from vertical, and 90 minus that in degrees is the clockwise screen
        /// angle. Example: (0,0) to (10,10) gives 45; (0,0) to (10,-10) gives 135, which the flip
        /// below turns into 315 so the text is not upside down. A horizontal segment makes k
        /// infinite and gives 0, or 180+180 when it runs right to left.
        /// </summary>
        private void DrawAngleText(Graphics canvas, string str, PointF point1, PointF point2)
        {
            //求出斜率
            float k = (point2.X - point1.X) / (point2.Y - point1.Y);
            //求反正切值
            float jiao = (float)Math.Atan(k);
            //获得角度值 弧度除以Math.PI再乘以180 
            float angle = (float)(90 - jiao * 180 / Math.PI);
            System.Drawing.Drawing2D.Matrix oldmatrix = canvas.Transform;
            // The text is anchored at the left-hand endpoint so it reads left to right along the
            // line.
            PointF offectpoint = point1;
            if (angle > 90) angle += 180;
            if (point2.X < point1.X)
            {
                offectpoint = point2;
            }
            Matrix matrix = canvas.Transform;
            // The rotation is about the anchor, and the translate applies in the rotated frame,
            // moving the text half a click circle along the line and 3 px off it.
            matrix.RotateAt(angle, offectpoint);
            matrix.Translate(drawClickRec / 2, 3);
            canvas.Transform = matrix;

            textBrush.Color = paint.Color;
            textformat.Alignment = StringAlignment.Near;
            textformat.LineAlignment = StringAlignment.Near;
            canvas.DrawString(str, drawFont, textBrush, offectpoint, textformat);
            // The saved transform is put back so later drawing on this Graphics is not rotated.
            canvas.Transform = oldmatrix;
            oldmatrix.Dispose();
            matrix.Dispose();

        }
        /// <summary>
        /// 绘制最大最小值的标志
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="point"></param>
        /// <param name="paint"></param>
        private void DrawMarkPoint(Graphics canvas, PointF point, Pen paint)
        {
            // Draws a plus sign whose arms reach drawPointLineLength + drawPointSize from the
            // point in each direction. Example: size 10 and length 6 give a cross 32 px across.
            float pointsize = drawPointSize;
            float linelenth = drawPointLineLength;

            canvas.DrawLine(paint, point.X - linelenth - pointsize, point.Y, point.X + linelenth + pointsize, point.Y);
            canvas.DrawLine(paint, point.X, point.Y - linelenth - pointsize, point.X, point.Y + linelenth + pointsize);
        }

        protected virtual string tempToString(float temp)
        {
            // Formats to one decimal place using the current culture, so 36.46 becomes 36.5. A
            // derived class can override this to change every temperature label.
            return temp.ToString("F1");
        }
        /// <summary>
        /// 绘制Temp文本
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="imagerect"></param>
        /// <param name="paint"></param>
        /// <param name="pointx"></param>
        /// <param name="pointy"></param>
        /// <param name="temp"></param>
        private Rectangle DrawTemp(Graphics canvas, RectangleF imagerect, Pen paint, float pointx, float pointy, string temp)
        {
            // Places the text one tick length right of the point. If it would end within 5 px of
            // the image's right edge, it moves to end 5 px left of the point, and it likewise
            // moves above the point near the bottom edge. Example: Right 640, point x 600, tick 6
            // and text 50 wide give 656 > 635, so x becomes 545.
            Rectangle tempreturn = new Rectangle();
            SizeF stringsize = canvas.MeasureString(temp, drawFont);

            tempreturn.Width = (int)stringsize.Width;
            tempreturn.Height = (int)stringsize.Height;

            float x = pointx + drawPointLineLength;
            float y = pointy;

            float stringWith = stringsize.Width;
            float stringHight = stringsize.Height;


            if (x + stringsize.Width > imagerect.Right - 5)
            {
                x = pointx - stringsize.Width - 5;
            }
            if (y + stringsize.Height > imagerect.Bottom - 5)
            {
                y = pointy - stringsize.Height - 5;
            }

            // The returned rectangle describes the near-point placement even when showType draws
            // the text in a corner; callers use it to place names and the GPS icon.
            tempreturn.X = (int)x;
            tempreturn.Y = (int)Math.Abs(y - 0.5);
            tempreturn.Width = (int)stringWith;
            tempreturn.Height = (int)(stringHight + 0.5);

            textBrush.Color = paint.Color;
            // LeftTop and RightTop draw at y = 10 from the control's top rather than from
            // imagerect.Top; any other value draws nothing.
            switch (showType)
            {
                case DrawTextShowType.None:
                    canvas.DrawString(temp, drawFont, textBrush, x, y);
                    break;
                case DrawTextShowType.LeftTop:
                    canvas.DrawString(temp, drawFont, textBrush, imagerect.Left + 10, 10);
                    break;
                case DrawTextShowType.RightTop:
                    canvas.DrawString(temp, drawFont, textBrush, imagerect.Right - stringsize.Width - 10, 10);
                    break;
            }


            return tempreturn;
        }

        private void drawName(Graphics canvas, Pen paint, IRDrawBaseObj obj, PointF point)
        {
            // Uses the pen's current color, so a name matches whatever color its caller set last.
            string str = getObjName(obj);
            textBrush.Color = paint.Color;
            canvas.DrawString(str, drawFont, textBrush, point);
        }

        private void drawRectBackground(IRDrawBaseObj iRDrawBase)
        {
            switch (iRDrawBase.Type)
            {
                case IRObjType.Point:

                    break;
                case IRObjType.Line:

                    break;
                case IRObjType.Rect:

                    break;
                case IRObjType.PointToPoint:

                    break;

            }
        }

        /// <summary>
        /// Builds a width-by-height rectangle with one corner at the start point, extending toward
        /// the end point on each axis; equal coordinates extend left or up. Values are truncated to
        /// int. Example: start (100,100), end (50,200) and size 8 give X 92 and Y 100.
        /// </summary>
        private Rectangle drawRec(float pointStartX, float pointStartY, float pointEndX, float pointEndY, float pointwidth, float pointlenth)
        {
            Rectangle rect = new Rectangle();
            if (pointStartX < pointEndX)
            {
                if (pointStartY < pointEndY)
                {
                    rect.X = (int)pointStartX;
                    rect.Y = (int)pointStartY;
                    rect.Width = (int)pointwidth;
                    rect.Height = (int)pointlenth;
                }
                else
                {
                    rect.X = (int)pointStartX;
                    rect.Y = (int)(pointStartY - pointlenth);
                    rect.Width = (int)pointwidth;
                    rect.Height = (int)pointlenth;
                }
            }
            else
            {
                if (pointStartY < pointEndY)
                {
                    rect.X = (int)(pointStartX - pointwidth);
                    rect.Y = (int)pointStartY;
                    rect.Width = (int)pointwidth;
                    rect.Height = (int)pointlenth;
                }
                else
                {
                    rect.X = (int)(pointStartX - pointwidth);
                    rect.Y = (int)(pointStartY - pointlenth);
                    rect.Width = (int)pointwidth;
                    rect.Height = (int)pointlenth;
                }
            }
            return rect;
        }
        #endregion
    }

}
