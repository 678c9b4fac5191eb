/*
 * Lays out an infrared image, and optionally a visible-light image, inside a PictureBox, and keeps
 * alpha-adjusted copies of both, already scaled, ready for painting. Most display settings are
 * properties whose setters store the value, raise updataObj or recompute the layout through
 * getZoomScale, and then call Invalidate so the control repaints. getZoomScale fits the infrared
 * image to the control and chooses the rectangles from ImageShowType. It then rebuilds the cached
 * bitmaps through PossMerge and PossMergeVis, which both rely on SetBitmapAlpha. IrImage must be
 * assigned before setIRImageSize, ImageShowType or a zoom property can compute any layout.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using IRImageView.DrawIRObj;

namespace IRImageView {
    /// <summary>
    /// 处理热像图片，显示
    /// </summary>
    public class BaseEditView : PictureBox {
        /// <summary>
        /// Signature shared by the four object events; the second argument is the drawn object the
        /// event concerns.
        /// </summary>
        public delegate void IrOverDrawObjCallbackEventHandler(object sendr, IRDrawBaseObj obj);
        /// <summary>
        /// Signature of onTempUnitEvent, which IrTempType raises with the unit that was just set.
        /// </summary>
        public delegate void IrTempUnitEventHandler(object sendr, TempType type);

        public event IrOverDrawObjCallbackEventHandler ondrawOverObj;
        public event IrOverDrawObjCallbackEventHandler onDrawMoveObj;
        public event IrOverDrawObjCallbackEventHandler onDrawClickObj;
        public event IrOverDrawObjCallbackEventHandler onDrawDeleteObj;

        public event IrTempUnitEventHandler onTempUnitEvent;

        /// <summary>
        /// Raised by setters whose change alters how objects or temperatures are drawn; this class
        /// only ever sets it to true.
        /// </summary>
        protected bool updataObj = false;
        protected int lineWith = 1;
        protected Color drawIRobjColor = Color.FromArgb(255, 255, 255, 255);
        protected Color drawIRobjSelectColor = Color.FromArgb(208, 190, 66);
        protected Color drawIRRecCOlor = Color.FromArgb(0, 0, 255);
        protected int drawPointSize = 5;
        protected int drawPointLineLength = 5;
        protected bool drawIRimageRect = true;
        /// <summary>
        /// lockbmp is loaded in the constructor and stays null if the file can't be read; gpsbmp is
        /// not assigned in this class.
        /// </summary>
        protected Bitmap lockbmp, gpsbmp;

        protected Pen paint;
        /// <summary>
        /// Set by setIRImageSize; they also bound IRUserOffsetX and IRUserOffsetY.
        /// </summary>
        protected int iRImageWith = 0, irImageHight = 0;
        protected int drawClickRec = 20;
        protected TempType tempType;

        protected IRObjType mDrawmode = IRObjType.None;

        protected Bitmap visibleImage;
        protected Bitmap iRImage;
        /// <summary>
        /// 0 fits the infrared image, 1 fits the visible image, and 2 and 3 lay out both together;
        /// getZoomScale branches on it.
        /// </summary>
        protected int imageShowType = 0;

        /// <summary>
        /// In this class these zoom and offset values are read only by the parameterless CutImage.
        /// </summary>
        protected float iR_Zoom, visible_Zoom;
        protected int iR_Hor_Offset, iR_Ver_Offset;
        protected int visible_Hor_Offset, visible_ver_Offset;
        /// <summary>
        /// Only readable through IsMerge; while it is false, ImageShowType values above 1 fall back
        /// to 0.
        /// </summary>
        protected bool isMerge = false;



        protected Color maxTempColor = Color.FromArgb(255, 0, 0);
        protected Color minTempColor = Color.FromArgb(0, 0, 255);
        protected Color midTempColor = Color.FromArgb(255, 255, 255);
        protected bool showDrawObj = true;
        protected bool showLock = true;
        protected bool showTemp = true;
        protected Color gpsTextColor = Color.FromArgb(255, 255, 255);

        protected bool doubleLock = true;
        /// <summary>
        /// The smaller of the control-to-image width and height ratios, recomputed by getZoomScale;
        /// user offsets are multiplied by it to turn image pixels into control pixels.
        /// </summary>
        protected float zoomScale = 1.0f;
        /// <summary>
        /// Control-space rectangle of the displayed infrared image, or of the visible image in mode
        /// 1; exposed as IrDrawRect.
        /// </summary>
        protected RectangleF IrImageRect = new RectangleF();

        protected bool showMouseTemp = true;
        /// <summary>
        /// Cached copies scaled to IrImageRect and VisImageRect; each is disposed and replaced
        /// whenever the layout is recomputed.
        /// </summary>
        protected Bitmap IRtransparencyImage;
        protected Bitmap VistransparencyImage;
        protected ShowTempObj mouseTemp = null;
        protected Color mouseTempColor = Color.White;

        protected int maxDrawObjLength = 0;//可以绘制目标数量
        /// <summary>
        /// Replaced by TextSize, which disposes the old font first.
        /// </summary>
        protected Font drawFont = new System.Drawing.Font("Arial", 16.0f);
        protected RectMaxMinObj rectMaxMinObj;

        protected bool enableKeyDown = true;
        protected bool showObjName = true;
        protected IRObjShowType showIrObjType = IRObjShowType.All;

        /// <summary>
        /// Alpha written into the cached infrared copy, from 0 (fully transparent) to 255 (opaque).
        /// </summary>
        protected int IRtransparency = 175;
        protected bool showDefaulGlobal = true;
        /// <summary>
        /// Shift in infrared-image pixels, clamped by the offset properties to plus or minus the
        /// image size, and multiplied by zoomScale when positioning.
        /// </summary>
        protected float IRUserOffsetx = 0, IRUserOffsety = 0;
        protected DrawTextShowType showType = DrawTextShowType.None;

        public BaseEditView() {
            // Double buffering lets the control paint off-screen and then copy the result, which
            // stops flicker on frequent Invalidate calls.
            this.DoubleBuffered = true;
            rectMaxMinObj = new RectMaxMinObj();
            try {
                // The lock icon is read from the process working directory; any failure is
                // swallowed so construction still succeeds, leaving lockbmp null.
                lockbmp = (Bitmap)Image.FromFile(System.IO.Path.Combine(Environment.CurrentDirectory, "drawobj_lock.png"));
            } catch (Exception) {
            }
        }

        #region Property
        /// <summary>
        /// 是否显示目标名称
        /// </summary>
        public bool ShowObjName {
            get { return showObjName; }
            set { showObjName = value; this.Invalidate(); }
        }
        /// <summary>
        /// 显示缺省全局窗口
        /// </summary>
        public bool ShowDefaulGlobal {
            get { return showDefaulGlobal; }
            set { showDefaulGlobal = value;  this.Invalidate(); }
        }
        private float zoomIR = 1.0f;
        /// <summary>
        /// 红外图片缩放因子
        /// </summary>
        public float ZoomIR {
            get { return zoomIR; }
            // Stores the factor, then recomputes the layout for the current control size before
            // repainting.
            set { zoomIR = value; getZoomScale(this.Width, this.Height, ref IrImageRect);this.Invalidate(); }
        }
        private float zoomVisibleImage = 1.0f;
        /// <summary>
        /// 可见光图片缩放因子
        /// </summary>
        public float ZoomVisibleImage {
            get { return zoomVisibleImage; }
            // getZoomScale reads this factor in modes 2 and 3, where it scales the visible
            // rectangle relative to the infrared one.
            set { zoomVisibleImage = value;  getZoomScale(this.Width, this.Height, ref IrImageRect); this.Invalidate(); }
        }
        /// <summary>
        /// 是否是测温二合一图片展示
        /// </summary>
        public bool ShowMeterDefData {
            get { return showMeterDefData; }
            set {
                // Turning it on forces the infrared-only layout (assigning ImageShowType also
                // recomputes the layout), shows the frame's max and min temperatures, and hides
                // object outlines and temperatures; turning it off reverses these flags.
                showMeterDefData = value;
                if(!showMeterDefData)
                {
                    rectMaxMinObj.ShowMaxTemp = false;
                    rectMaxMinObj.ShowMinTemp = false;
                    showIrObjType = IRObjShowType.All;
                    showTemp = true;
                }else 
                {
                    ImageShowType = 0;
                    rectMaxMinObj.ShowMaxTemp = true;
                    rectMaxMinObj.ShowMinTemp = true;
                    showIrObjType = IRObjShowType.None;
                    showTemp = false; 
                }
                // showIrColorBMP always ends up equal to the new value.
                showIrColorBMP = showMeterDefData;
                this.Invalidate();
                updataObj = true;
            }
        }
        /// <summary>
        /// 显示目标红外状态
        /// </summary>
        public IRObjShowType ShowIrObjType {
            get { return showIrObjType; }
            // None also turns showDrawObj off; any other value turns it on.
            set { showIrObjType = value; updataObj = true; if (showIrObjType == IRObjShowType.None) showDrawObj = false;
            else showDrawObj = true; this.Invalidate(); }
        }
        /// <summary>
        /// 温度单位类型设置
        /// </summary>
        public TempType IrTempType {
            get { return tempType; }
            set {
                tempType = value; updataObj = true;
                // Handlers are notified before the repaint is requested.
                if (onTempUnitEvent != null)
                    onTempUnitEvent(this, value);
                this.Invalidate(); ;
            }
        }
        /// <summary>
        /// 设置绘制模式
        /// </summary>
        public IRObjType DrawMode {
            get { return mDrawmode; }
            // Unlike most setters here, this neither repaints nor raises updataObj.
            set { mDrawmode = value; }
        }
        /// <summary>
        /// 是否显示红外图像最高温度值
        /// </summary>
        public bool ShowRectMaxTemp {
            get {
                return rectMaxMinObj.ShowMaxTemp;
            }
            set {
                updataObj = true;
                rectMaxMinObj.ShowMaxTemp = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// 是否显示红外图像显示最低温度值
        /// </summary>
        public bool ShowRectMinTemp {
            get {
                return rectMaxMinObj.ShowMinTemp;
            }
            set {
                rectMaxMinObj.ShowMinTemp = value;
                updataObj = true;
                this.Invalidate();
            }
        }
        /// <summary>
        /// 显示中心温度
        /// </summary>
        public bool ShowRectMidTemp {
            get {
                return rectMaxMinObj.ShowMidTemp;
            }
            set {
                rectMaxMinObj.ShowMidTemp = value;
                updataObj = true;
                this.Invalidate();
            }
        }
        /// <summary>
        /// 获取绘制目标资源
        /// </summary>
        public RectMaxMinObj ImageRectMaxMinObj {
            // Returns the live object, so changes made through it skip updataObj and Invalidate.
            get { return rectMaxMinObj; }
        }
        /// <summary>
        /// 红外偏移量X
        /// </summary>
        public float IRUserOffsetX {
            get { return IRUserOffsetx; }
            set {
                IRUserOffsetx = value; updataObj = true;
                // Clamp example: with a 320-pixel-wide image, 400 becomes 320 and -500 becomes
                // -320.
                if (IRUserOffsetx > iRImageWith) IRUserOffsetx = iRImageWith;
                else if (IRUserOffsetx < -iRImageWith) IRUserOffsetx = -iRImageWith;
                // The layout is recomputed here only in the combined modes 2 and 3; in other modes
                // the stored value applies at the next getZoomScale call.
                if (ImageShowType == 2 || ImageShowType == 3) {
                    getZoomScale(this.Width, this.Height, ref IrImageRect);
                     this.Invalidate();
                }
            }
        }
        /// <summary>
        /// 红外偏移量Y
        /// </summary>
        public float IRUserOffsetY {
            get { return IRUserOffsety; }
            set {
                IRUserOffsety = value;
                updataObj = true;
                // Same clamping as the X offset, but against the image height.
                if (IRUserOffsety > irImageHight) IRUserOffsety = irImageHight;
                else if (IRUserOffsety < -irImageHight) IRUserOffsety = -irImageHight;
                if (ImageShowType == 2 || ImageShowType == 3) {
                    getZoomScale(this.Width, this.Height, ref IrImageRect); 
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// 设置图像显示尺寸
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public void setIRImageSize(int w, int h) {
            // Stores the size used to clamp the offsets, then recomputes the layout; nothing is
            // laid out while IrImage is null or the control has zero size.
            iRImageWith = w;
            irImageHight = h;
            getZoomScale(this.Width, this.Height, ref IrImageRect);
        }
        /// <summary>
        /// 获取缩放率
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        protected void getZoomScale(int w, int h, ref RectangleF IrImageRect)//获取图像相对于指定显示区域宽高的缩放比例
        {
            // Fits the infrared image inside w by h while keeping its aspect ratio, fills the
            // rectangle for the current ImageShowType, and rebuilds the matching cached bitmaps.
            // Example: an 800x480 control and a 320x240 image give scales 2.5 and 2, so zoomScale
            // is 2. An exception is written to the console, and the rectangles keep whatever
            // values were set before it.
            try {
                // A zero-size control or a missing infrared image leaves every rectangle and
                // cached bitmap unchanged.
                if (w > 0 && h > 0 && iRImage != null) {
                    int width = w;
                    int height = h;
                    float scalex = width * 1.0f / IrImage.Width;//宽比例
                    float scaley = height * 1.0f / IrImage.Height;//高比例
                    zoomScale = Math.Min(scalex, scaley);
                    switch (ImageShowType) {
                        case 0://自动模式
                            IrImageRect.X = 0;
                            IrImageRect.Y = 0;
                            IrImageRect.Width = IrImage.Width * zoomScale;
                            IrImageRect.Height = IrImage.Height * zoomScale;
                            // Because zoomScale is the smaller ratio, the scaled image fits within
                            // w and h, so this centres it: 640 wide inside 800 gives X = 80. Mode
                            // 0 ignores the user offsets.
                            IrImageRect.X = Math.Abs((IrImageRect.Width - w) * 0.5f);
                            IrImageRect.Y = Math.Abs((IrImageRect.Height - h) * 0.5f);

                            PossMerge(IrImageRect);
                            break;
                        case 1://可见光模式
                            // Mode 1 fits the visible image instead and stores its rectangle in
                            // IrImageRect; without a visible image nothing changes. The infrared
                            // cache isn't rebuilt in this mode.
                            if (visibleImage != null) {
                                scalex = width * 1.0f / visibleImage.Width;
                                scaley = height * 1.0f / visibleImage.Height;
                                zoomScale = Math.Min(scalex, scaley);
                                IrImageRect.X = 0;
                                IrImageRect.Y = 0;
                                IrImageRect.Width = visibleImage.Width * zoomScale;
                                IrImageRect.Height = visibleImage.Height * zoomScale;
                                IrImageRect.X = IRUserOffsetx * zoomScale + Math.Abs((IrImageRect.Width - w) * 0.5f);
                                IrImageRect.Y = IRUserOffsety * zoomScale + Math.Abs((IrImageRect.Height - h) * 0.5f);
                                PossMergeVis(IrImageRect);
                            }
                            break;
                        case 2://图像+可见光就
                        case 3:
                            if (visibleImage != null) {
                                // rat_z is the number of visible pixels per infrared pixel on the
                                // tighter axis, so dividing by it sizes the visible image to match
                                // the infrared one before zoomVisibleImage applies. Example:
                                // 640x480 visible and 320x240 infrared give rat_z 2; with
                                // zoomScale 2 and zoomVisibleImage 1, tmpzoomScale is 1, so the
                                // visible image is 640x480, the same size as the infrared
                                // rectangle.
                                float rat_x = visibleImage.Width * 1.0f / IrImage.Width;
                                float rat_y = visibleImage.Height * 1.0f / IrImage.Height;
                                float rat_z = Math.Min(rat_x, rat_y);
                                float tmpzoomScale = zoomScale  * zoomVisibleImage / rat_z;
                                VisImageRect.X = 0;
                                VisImageRect.Y = 0;
                                VisImageRect.Width = visibleImage.Width * tmpzoomScale;
                                VisImageRect.Height = visibleImage.Height * tmpzoomScale;
                                // Both images are shifted by the same user offset, so they move
                                // together.
                                VisImageRect.X = IRUserOffsetx * zoomScale + Math.Abs((VisImageRect.Width - w) * 0.5f);
                                VisImageRect.Y = IRUserOffsety * zoomScale + Math.Abs((VisImageRect.Height - h) * 0.5f);
                                PossMergeVis(VisImageRect);
                            }
                            // The infrared rectangle is computed as in mode 0 plus the user
                            // offset, whether or not a visible image exists.
                            IrImageRect.X = 0;
                            IrImageRect.Y = 0;
                            IrImageRect.Width = IrImage.Width * zoomScale;
                            IrImageRect.Height = IrImage.Height * zoomScale;
                            IrImageRect.X = IRUserOffsetx * zoomScale + Math.Abs((IrImageRect.Width - w) * 0.5f);
                            IrImageRect.Y = IRUserOffsety * zoomScale + Math.Abs((IrImageRect.Height - h) * 0.5f);
                            PossMerge( IrImageRect);
                            break;
                    }
                }
            }catch(Exception err) {
                Console.WriteLine("ZoomScale Error：" + err.Message);
            }
        }
        /// <summary>
        /// 合并
        /// </summary>
        private void PossMerge(RectangleF IrImageRect) {
            // Replaces the cached infrared copy with one that carries IRtransparency alpha and is
            // resized to the rectangle, truncating fractional sizes (640.7 becomes 640).
            if (IRtransparencyImage != null)
                IRtransparencyImage.Dispose();
            if (IrImageRect.Width > 0 && IrImageRect.Height > 0) {
                Bitmap tmp = SetBitmapAlpha(iRImage, IRtransparency);
                IRtransparencyImage = new Bitmap(tmp, (int)IrImageRect.Width, (int)IrImageRect.Height);
                // The intermediate clone from SetBitmapAlpha is disposed once the resized copy
                // exists.
                tmp.Dispose();
            } 
        }
        /// <summary>
        /// Works like PossMerge for the visible image, but forces alpha to 255 so the copy is fully
        /// opaque.
        /// </summary>
        private void PossMergeVis(RectangleF VisImageRect) {
            if (VistransparencyImage != null)
                VistransparencyImage.Dispose();
            if (VisImageRect.Width > 0 && VisImageRect.Height > 0) {
                Bitmap tmp = SetBitmapAlpha(visibleImage, 255);
                VistransparencyImage = new Bitmap(tmp, (int)VisImageRect.Width, (int)VisImageRect.Height);
                tmp.Dispose();
            }
        }
        /// <summary>
        /// 设置位图透明度
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="alpha"></param>
        public Bitmap SetBitmapAlpha(Bitmap bitmap, int alpha) {
            // Works on a clone, so the source bitmap is left untouched; the caller owns the result
            // and must dispose it.
            Bitmap sourceimg = (Bitmap)bitmap.Clone();
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, sourceimg.Width, sourceimg.Height);
            // Locking as 32bpp ARGB gives four bytes per pixel in blue, green, red, alpha order,
            // with a stride of width times four, so starting at index 3 and stepping by 4 visits
            // each alpha byte.
            System.Drawing.Imaging.BitmapData bitmapData = sourceimg.LockBits(rectangle, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            IntPtr intPtr = bitmapData.Scan0;
            Int32 length = Math.Abs(bitmapData.Stride) * sourceimg.Height;
            byte[] result = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy(intPtr, result, 0, length);
            for (int i = 3; i < result.Length; i += 4) {
                // The cast keeps only the low byte, so callers pass values already within 0–255,
                // as IrTransparency ensures.
                result[i] = (byte)alpha; 
            }
            // Writes the edited bytes back before unlocking; without this copy the pixel data
            // would stay as it was.
            System.Runtime.InteropServices.Marshal.Copy(result, 0, intPtr, length);
            sourceimg.UnlockBits(bitmapData);
            return sourceimg;
        }
        private bool enableLog = false;
        protected void writeLog(string msg) {
            // Appends only when enableLog is true, and it is initialised to false.
            if(enableLog)
                System.IO.File.AppendAllText("d:\\ThermalLog.txt", msg + "\r\n");
        }
        /// <summary>
        /// 切割图像（该方法未使用）
        /// </summary>
        /// <returns></returns>
        private Bitmap CutImage() {///达到和红外图像一样大小的可见光图像
            // Computes the crop of the visible image that covers the infrared frame. Half the
            // difference of the scaled sizes centres the frame, the difference of the offset
            // fields shifts it, and dividing by visible_Zoom converts display units back into
            // visible-image pixels.
            float visible_w = visibleImage.Width * visible_Zoom;
            float visible_h = visibleImage.Height * visible_Zoom;

            float ir_W = iRImage.Width * iR_Zoom;
            float ir_H = iRImage.Height * iR_Zoom;

            RectangleF firCaim = new RectangleF();
            float k = visible_Zoom;
            int drawWin = 1;

            //叠加图像模式位置计算
            float x = ((visible_w - ir_W) * 0.5f + (iR_Hor_Offset - visible_Hor_Offset * drawWin)) / k + IRUserOffsetx * zoomScale;
            float y = ((visible_h - ir_H) * 0.5f + (iR_Ver_Offset - visible_ver_Offset * drawWin)) / k + IRUserOffsety * zoomScale;
            float width = ir_W / k;
            float height = ir_H / k;

            firCaim.X = x;
            firCaim.Y = y;
            firCaim.Width = width;
            firCaim.Height = height;

            // The float rectangle is truncated to integers, and the overload below clips it to the
            // image.
            return CutImage(visibleImage,(int) firCaim.X,(int) firCaim.Y,(int) firCaim.Width,(int) firCaim.Height);
        }
        /// <summary>
        /// 切割图像
        /// </summary>
        /// <param name="b"></param>
        /// <param name="StartX"></param>
        /// <param name="StartY"></param>
        /// <param name="iWidth"></param>
        /// <param name="iHeight"></param>
        /// <returns></returns>
        protected Bitmap CutImage(Bitmap b, int StartX, int StartY, int iWidth, int iHeight) {
            // Returns null when the source is null or the start lies past the right or bottom
            // edge.
            if (b == null) {
                return null;
            }
            int w = b.Width;
            int h = b.Height;
            if (StartX >= w || StartY >= h) {
                return null;
            }
            // Clips the copy to the source: a 100-pixel-wide source with StartX 80 and iWidth 40
            // yields a 20-pixel-wide result.
            if (StartX + iWidth > w) {
                iWidth = w - StartX;
            }
            if (StartY + iHeight > h) {
                iHeight = h - StartY;
            }           
            try {
                // The result is 24-bit RGB, so any source transparency is dropped; an exception
                // while creating or drawing returns null. The caller owns the returned bitmap.
                Bitmap bmpOut = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);
                Graphics g = Graphics.FromImage(bmpOut);
                g.DrawImage(b, new Rectangle(0, 0, iWidth, iHeight),
                       new Rectangle(StartX, StartY, iWidth, iHeight),
                       GraphicsUnit.Pixel);
                g.Dispose();
                return bmpOut;
            }catch {
                return null;
            }
        }
        /// <summary>
        /// 切割图像
        /// </summary>
        /// <param name="b"></param>
        /// <param name="StartX"></param>
        /// <param name="StartY"></param>
        /// <param name="iWidth"></param>
        /// <param name="iHeight"></param>
        /// <returns></returns>
        protected Bitmap CutImageTransparent(Bitmap b, int StartX, int StartY, int iWidth, int iHeight) {
            // Follows the same clipping and null rules as CutImage, but the output is 32-bit ARGB,
            // so alpha is kept.
            if (b == null) {
                return null;
            }
            int w = b.Width;
            int h = b.Height;
            if (StartX >= w || StartY >= h) {
                return null;
            }
            if (StartX + iWidth > w) {
                iWidth = w - StartX;
            }
            if (StartY + iHeight > h) {
                iHeight = h - StartY;
            }
            try {
                Bitmap bmpOut = new Bitmap(iWidth, iHeight, PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(bmpOut);
                g.DrawImage(b, new Rectangle(0, 0, iWidth, iHeight),
                       new Rectangle(StartX, StartY, iWidth, iHeight),
                        GraphicsUnit.Pixel);
                g.Dispose();
                return bmpOut;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// 透明值 取值范围（0-255）0：完全透明
        /// </summary>
        public int IrTransparency {
            get { return IRtransparency; }
            set {
                // Clamps to 0–255 (300 becomes 255, -5 becomes 0), then rewrites the alpha of the
                // already-scaled cache instead of recomputing the layout; if no cache exists yet,
                // the value applies at the next PossMerge.
                IRtransparency = value;
                if (IRtransparency < 0) IRtransparency = 0;
                if (IRtransparency > 255) IRtransparency = 255;
                if (IRtransparencyImage != null) {
                    Bitmap old = IRtransparencyImage;
                    IRtransparencyImage = SetBitmapAlpha(IRtransparencyImage, IRtransparency);
                    old.Dispose();
                    this.Invalidate();
                }
            }
        }



        /// <summary>
        /// 可见光图像
        /// </summary>
        public Bitmap VisibleImage {
            get { return visibleImage; }
            // Assigning neither recomputes the layout nor rebuilds the caches; that happens at the
            // next getZoomScale call.
            set { visibleImage = value; }
        }
        /// <summary>
        /// 红外图像
        /// </summary>
        public Bitmap IrImage {
            get { return iRImage; }
            // Like VisibleImage, assigning here doesn't lay anything out; getZoomScale reads this
            // through IrImage.
            set { iRImage = value; }
        }
        /// <summary>
        /// 是否支持可见光混合功能
        /// </summary>
        public bool IsMerge {
            get { return isMerge; }
        }
        /// <summary>
        /// 图片显示模式
        /// </summary>
        public int ImageShowType {
            get { return imageShowType; }
            set {
                imageShowType = value;
                // With isMerge false, 2 or 3 become 0; every assignment recomputes the layout for
                // the resulting mode.
                if (!isMerge && imageShowType > 1) imageShowType = 0;
                getZoomScale(this.Width, this.Height, ref IrImageRect);
                this.Invalidate();
            }
        }

        #endregion
        /// <summary>
        /// Set together with its related flags by ShowMeterDefData.
        /// </summary>
        protected bool showMeterDefData = false;
        /// <summary>
        /// Always mirrors showMeterDefData; irColorBmp isn't assigned in this class.
        /// </summary>
        protected bool showIrColorBMP = false;
        protected Bitmap irColorBmp;
        /// <summary>
        /// Control-space rectangle of the visible image in modes 2 and 3, filled by getZoomScale.
        /// </summary>
        protected RectangleF VisImageRect = new RectangleF();

        protected string gpsAddress;
        protected bool showGPS = false;

        #region  增加数据捕捉图像修复功能

    private float visibleImageangle = 0.0f;

    #endregion

    #region  增加键盘按键功能 
    /// <summary>
    /// 启用键盘按键功能
    /// </summary>
    public bool EnableKeyDown {
        get { return enableKeyDown; }
        set { enableKeyDown = value; }
    }
    #endregion
    #region  增加模板绘图
    /// <summary>
    /// 笔刷线宽
    /// </summary>
    public int PenLineWidth {
        get { return lineWith; }
        // Takes effect on the next paint, which Invalidate requests.
        set { lineWith = value; this.Invalidate(); }
    }

    /// <summary>
    /// 目标绘制颜色
    /// </summary>
    public Color DrawIRobjColor {
        get { return drawIRobjColor; }
        set { drawIRobjColor = value; this.Invalidate(); }
    }
    /// <summary>
    /// 目标选中绘制颜色
    /// </summary>
    public Color DrawIRobjSelectColor {
        get { return drawIRobjSelectColor; }
        set { drawIRobjSelectColor = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制温度取值区边框矩形框颜色
    /// </summary>
    public Color DrawIRRecColor {
        get { return drawIRRecCOlor; }
        set { drawIRRecCOlor = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制温度取值区边框矩形框
    /// </summary>
    public bool ShowDrawIRimageRect {
        get { return drawIRimageRect; }
        set { drawIRimageRect = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制点大小
    /// </summary>
    public int DrawPointSize {
        get { return drawPointSize; }
        set { drawPointSize = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制点周围方向线长度值
    /// </summary>
    public int DrawPointLineLength {
        get { return drawPointLineLength; }
        set { drawPointLineLength = value; this.Invalidate(); }
    }
    /// <summary>
    /// 选中取值区是显示的矩形宽度值
    /// </summary>
    public int DrawSelectObjRec {
        get { return drawClickRec; }
        set { drawClickRec = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制最高颜色
    /// </summary>
    public Color MaxTempColor {
        get { return maxTempColor; }
        set { maxTempColor = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制最低温度颜色
    /// </summary>
    public Color MinTempColor {
        get { return minTempColor; }
        set { minTempColor = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制显示目标
    /// </summary>
    public bool ShowDrawObj {
        get { return showDrawObj; }
        set { showDrawObj = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制是否带点
    /// </summary>
    public bool ShowLockIco {
        get { return showLock; }
        set { showLock = value; this.Invalidate(); }
    }
    /// <summary>
    /// 绘制温度
    /// </summary>
    public bool ShowTemp {
        get { return showTemp; }
        set { showTemp = value; this.Invalidate(); }
    }
    /// <summary>
    /// 点是否双击锁定
    /// </summary>
    public bool DoubleLock {
        get { return doubleLock; }
        // This setter and those of ShowMouseTemp and MouseTempColor store the value without
        // requesting a repaint.
        set { doubleLock = value; }
    }
    /// <summary>
    /// 红外绘图区域
    /// </summary>
    public RectangleF IrDrawRect {
        // RectangleF is a struct, so callers get a copy and can't move the layout through it.
        get { return IrImageRect; }
    }
    /// <summary>
    /// 鼠标移动所处温度值显示
    /// </summary>
    public bool ShowMouseTemp {
        get { return showMouseTemp; }
        set { showMouseTemp = value; }
    }
    /// <summary>
    /// 鼠标显示位置温度颜色
    /// </summary>
    public Color MouseTempColor {
        get { return mouseTempColor; }
        set { mouseTempColor = value; }
    }
    /// <summary>
    /// 显示目标容量
    /// </summary>
    public int MaxDrawObjLength {
        get { return maxDrawObjLength; }
        // Stored only; this class never checks any count against it.
        set { maxDrawObjLength = value; }
    }
    /// <summary>
    /// 绘制文本大小
    /// </summary>
    public float TextSize {
        get { return drawFont.Size; }
        // Disposes the current font before replacing it; the family stays Arial and only the size
        // changes.
        set { drawFont.Dispose(); drawFont = new System.Drawing.Font("Arial", value);  this.Invalidate();  }
    }
    #endregion
    #region 绘图过程回调函数
    /// <summary>
    /// 鼠标绘制目标提示
    /// </summary>
    /// <param name="obj"></param>
    protected virtual void onDrawOver(IRDrawBaseObj obj) {
        // Raised only when handlers are attached; being virtual, a derived view can override it.
        if (ondrawOverObj != null)
            ondrawOverObj(this, obj);
    }
    /// <summary>
    /// 移动目标触发事件
    /// </summary>
    /// <param name="obj"></param>
    protected virtual void onMoveObj(IRDrawBaseObj obj) {
        // Same null-checked raise for the move event.
        if (onDrawMoveObj != null)
            onDrawMoveObj(this, obj);
    }
    /// <summary>
    /// 点击目标
    /// </summary>
    /// <param name="obj"></param>
    protected virtual void onClickObj(IRDrawBaseObj obj) {
        // Same null-checked raise for the click event.
        if (onDrawClickObj != null)
            onDrawClickObj(this, obj);
    }
    /// <summary>
    /// 删除目标回调
    /// </summary>
    /// <param name="obj"></param>
    protected virtual void onDeleteObj(IRDrawBaseObj obj) {
        // Same null-checked raise for the delete event.
        if (onDrawDeleteObj != null)
            onDrawDeleteObj(this, obj);
    }
    #endregion
}
}
