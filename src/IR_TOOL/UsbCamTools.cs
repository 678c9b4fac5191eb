/*
 * Opens a UVC camera and builds a DirectShow graph for it: capture filter, then SampleGrabber,
 * then preview render. The grabber calls BufferCB with each frame. openDevice first starts the UVC
 * service for the chosen index and sets YUY2 mode, then CaptureVideo builds and runs the graph.
 * CaptureVideo picks a resolution, applies it to the capture pin and reads the final size back
 * from the grabber. BufferCB sends raw bytes to IrRawEvent, converts them to a Bitmap (RGB from
 * YUY2 or a false-colour IR image, chosen by isVisible) and raises IrBmpEvent. CloseInterfaces
 * stops the graph and releases the COM objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UVCService;
using DirectShowLib;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
namespace IRImageView
{
    public class USBCamTools:ISampleGrabberCB
    {
        UVCServiceClass uvcService;
        // Capture
        public delegate void IrBmpCallbackEvent(object sendr, bool isVisible, Bitmap bitmap);
        /// <summary>
        /// Raised from the grabber callback with a fresh copy of each frame's raw bytes.
        /// </summary>
        public delegate void IrRawCallbackEvent(object sendr, byte[] bytes);
        public event IrRawCallbackEvent IrRawEvent;
        public event IrBmpCallbackEvent IrBmpEvent;
        private IVideoWindow videoWindow = null;
        private IMediaControl mediaControl = null;
        private IFilterGraph2 graphBuilder = null;
        private ICaptureGraphBuilder2 captureGraphBuilder = null;
        /// <summary>
        /// Registers the graph in the running object table while capture runs; CloseInterfaces
        /// removes it.
        /// </summary>
        private DsROTEntry rot = null;

        private int _previewWidth =640;
        /// <summary>
        /// The preferred size; SetConfigParams and SaveSizeInfo replace it with the size the device
        /// actually uses, which BufferCB then uses for conversion.
        /// </summary>
        private int _previewHeight =360;
        /// <summary>
        /// Bytes per row, computed by SaveSizeInfo.
        /// </summary>
        private int _previewStride = 0;
        private int _previewFPS = 30;
        private VideoMode videoDataType = VideoMode.YUY2;
        private bool isVisible;
        /// <summary>
        /// Guards the IR conversion call in BufferCB.
        /// </summary>
        private Object lockObj = new Object();//锁

        public USBCamTools()
        {
            // 创建UVC服务
            uvcService = new UVCServiceClass();
        }

        public string[] getDevices()
        {
            return uvcService.GetUVCDevices();
        }

        private void GetInterfaces()
        {
            int hr = 0;

            // The media control and video window are taken from the same filter graph object
            // through different interfaces.
            this.graphBuilder = (IFilterGraph2)new FilterGraph();
            this.captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
            this.mediaControl = (IMediaControl)this.graphBuilder;
            this.videoWindow = (IVideoWindow)this.graphBuilder;
            DsError.ThrowExceptionForHR(hr);
        }

        public UVC_VERSION_STRUCT openDevice(int index)
        {
            // A negative result from InitUVC means failure, and the version struct is then
            // returned with default values.
            bool success = uvcService.InitUVC(index) >= 0;
            UVC_VERSION_STRUCT m_myUvc_ver_inf;
            m_myUvc_ver_inf = new UVC_VERSION_STRUCT();
            if (success)
            {
                // Uses the same index to pick the DirectShow video input device that the UVC
                // service opened; an index past the list only prints a message.
                DsDevice[] devs = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
                if (devs != null && devs.Length > index)
                {
                    // 设置YUY2 格式
                    uvcService.UVCSetVideoMode(videoDataType);
                    // 获取版本信息
                    uvcService.UVCGetVersion(out m_myUvc_ver_inf);
                    // Any error while building the graph is printed and rethrown to the caller.
                    CaptureVideo(devs[index]);
                }
                else
                {
                    Console.WriteLine("未找到设备信息");
                }
            }

            return m_myUvc_ver_inf;
        }

        public void CaptureVideo(DsDevice device)
        {
            int hr = 0;
        
            IBaseFilter capFilter = null;
            ISampleGrabber sampleGrabber = null;//这是关键所在

            // Get the graphbuilder object
            try
            {
                this.GetInterfaces();

                hr = this.captureGraphBuilder.SetFiltergraph(this.graphBuilder);
                DsError.ThrowExceptionForHR(hr);

               capFilter = SelectCaptureDevice(device);//得到摄像头的过滤器

                // Only the selected camera's filter is added to the graph.
                hr = this.graphBuilder.AddFilter(capFilter, "Video Capture");//如果有多个摄像头，只把当前摄象头放进来
                DsError.ThrowExceptionForHR(hr);

                // SampleGrabber 是取得水平，垂直画素和24位Bitmap的媒体的样本进行抓图的过滤器。
                ///Realizes the operation of capturing one still from data of the pin connected by SampleGrabber.
                /// SampleGrabber is known as the filter which catches the medium of the horizontal, vertical picture element, and 24 bit bitmap. 

                sampleGrabber = new SampleGrabber() as ISampleGrabber;

                // 这一步一定要放到Render之前，不然图像简直不敢恭维
                // 这个函数主要是处理视频的大小和图片的格式（YUY2、RGB等），这个大小取决于你adv712的输出格式，所以这个地方必须和uvc返回的一致，否则会有溢出和偏移
                this.ConfigureSampleGrabber(sampleGrabber);//这是关键所在  ，修改参数值

                // Added after ConfigureSampleGrabber, so the media type and callback are already
                // set when RenderStream connects it.
                hr = this.graphBuilder.AddFilter((IBaseFilter)sampleGrabber, "Frame Callback");
                DsError.ThrowExceptionForHR(hr);
                // 这样就可以取得capFilter的输出pin了，不管你此pin是否是被占用，此函数都返回此pin
                IPin pinCap = null;
                pinCap = DsFindPin.ByDirection(capFilter, PinDirection.Output, 0);

                // 枚举出pin的分辨率
                List<VideoInfoHeader> resolutionList = GetResolutionsAvailable(pinCap);
                // Only the header list is needed afterwards, so the pin's COM reference is
                // released at once.
                Marshal.ReleaseComObject(pinCap);
                // 我们获取第一个分辨率，一般为这个格式所支持最大的分辨率
                VideoInfoHeader maxResolution = resolutionList[0];
                // Chooses the first mode whose width matches _previewWidth (640 at first) and
                // exceeds 100; with no match, the first listed mode is used. An empty list makes
                // resolutionList[0] throw.
                foreach (VideoInfoHeader header in resolutionList)
                {
                    if (header.BmiHeader.Width > 100  && this._previewWidth == header.BmiHeader.Width)
                    {
                        maxResolution = header;
                        break;
                    }
                }
                // 将选中的分辨率和帧率设置到pin上
                SetConfigParams(this.captureGraphBuilder, capFilter, _previewFPS, _previewWidth, _previewHeight, maxResolution);

                // 将capfilter和grabber连接起来
                hr = this.captureGraphBuilder.RenderStream(PinCategory.Preview,
                                                       MediaType.Video, capFilter, sampleGrabber as IBaseFilter, null);
                // Connects the capture filter's preview output through the grabber; a null
                // renderer lets the builder complete the chain.
                DsError.ThrowExceptionForHR(hr);

                // 保存视频信息
                SaveSizeInfo(sampleGrabber);

                // 呈现
                SetupVideoWindow();

                // 方便ROT
                this.rot = new DsROTEntry(this.graphBuilder);

                // 启动播放图表
                hr = this.mediaControl.Run();
                // Starts frame flow; BufferCB begins receiving frames after this.
                DsError.ThrowExceptionForHR(hr);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            finally
            {
                // The local references are released whether setup succeeded or failed; filters
                // already added stay in the graph.
                if (capFilter != null)
                {
                    Marshal.ReleaseComObject(capFilter);
                    capFilter = null;
                }
                if (sampleGrabber != null)
                {
                    Marshal.ReleaseComObject(sampleGrabber);
                    sampleGrabber = null;
                }
            }
        }

        private IBaseFilter SelectCaptureDevice(DsDevice device)
        {
            object capSelectedDevice = null;
            Guid iddevicefilter = typeof(IBaseFilter).GUID;
            // Binds the device moniker to its IBaseFilter, the filter that represents this camera
            // in the graph.
            device.Mon.BindToObject(null, null, ref iddevicefilter, out capSelectedDevice);

            return (IBaseFilter)capSelectedDevice;
        }

        private  void ConfigureSampleGrabber(ISampleGrabber sampleGrabber)
        {
            AMMediaType media = new AMMediaType();
            media.majorType = MediaType.Video;
            // Makes the grabber accept only YUY2 video with a VideoInfo format, so BufferCB gets
            // raw YUY2 bytes.
            media.subType = MediaSubType.YUY2;
            media.formatType = FormatType.VideoInfo;

            int hr = sampleGrabber.SetMediaType(media);
            DsError.ThrowExceptionForHR(hr);

            DsUtils.FreeAMMediaType(media);
            media = null;

            // Configure the samplegrabber callback
            hr = sampleGrabber.SetCallback(this, 1);
            DsError.ThrowExceptionForHR(hr);
        }

        // 获取设备支持的所有分辨率
        private static List<VideoInfoHeader> GetResolutionsAvailable(IPin pinOutput)
        {
            int hr = 0;
            List<VideoInfoHeader> resolutionsAvailable = new List<VideoInfoHeader>();
            AMMediaType media_type = null;
            IntPtr pSCC = IntPtr.Zero;
            try
            {
                IAMStreamConfig videoStreamConfig = pinOutput as IAMStreamConfig;

                hr = videoStreamConfig.SetFormat(null);
                DsError.ThrowExceptionForHR(hr);

                int iCount = 0;
                int iSize = 0;
                hr = videoStreamConfig.GetNumberOfCapabilities(out iCount, out iSize);
                DsError.ThrowExceptionForHR(hr);

                for (int i = 0; i < iCount; i++)
                {
                    // Each capability gets a fresh buffer of iSize bytes, freed in the same
                    // iteration together with its media type.
                    pSCC = Marshal.AllocCoTaskMem(iSize);
                    videoStreamConfig.GetStreamCaps(i, out media_type, pSCC);
                    VideoInfoHeader v = new VideoInfoHeader();
                    // Copies only the VideoInfoHeader from the format block into a managed object
                    // before the media type is freed.
                    Marshal.PtrToStructure(media_type.formatPtr, v);
                    resolutionsAvailable.Add(v);

                    FreeSCCMemory(ref pSCC);
                    FreeMediaType(ref media_type);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Frees whatever the loop left allocated if it threw; after a normal pass both
                // helpers do nothing, because the values were already reset to zero or null.
                FreeSCCMemory(ref pSCC);
                FreeMediaType(ref media_type);
            }
            return resolutionsAvailable;
        }

        private static void FreeSCCMemory(ref IntPtr pSCC)
        {
            // Resetting to IntPtr.Zero after freeing means a second call does nothing.
            if (pSCC == IntPtr.Zero)
                return;
            Marshal.FreeCoTaskMem(pSCC);
            pSCC = IntPtr.Zero;
        }

        private static void FreeMediaType(ref AMMediaType media_type)
        {
            if (media_type == null)
                return;
            DsUtils.FreeAMMediaType(media_type);
            media_type = null;
        }


        private   void SetConfigParams(ICaptureGraphBuilder2 capGraph, IBaseFilter capFilter, int iFrameRate, int iWidth, int iHeight, VideoInfoHeader header)
        {
            int hr;
            object streamConfig;

            //找到接针类型为PinCategory.Capture和MediaType.Video的IAMStreamConfig接口
            hr = capGraph.FindInterface(
                PinCategory.Capture, MediaType.Video,
                capFilter, typeof(IAMStreamConfig).GUID, out streamConfig);

            AMMediaType mediaType;

            IAMStreamConfig videoStreamConfig = streamConfig as IAMStreamConfig;
            if (videoStreamConfig == null)
            {
                // Setup stops here when the capture pin has no stream configuration interface.
                throw new Exception("Failed to get IAMStreamConfig");
            }

            hr = videoStreamConfig.GetFormat(out mediaType);
            DsError.ThrowExceptionForHR(hr);

            // if overriding the framerate, set the frame rate
            if (iFrameRate > 0)
            {
                // AvgTimePerFrame is in 100-nanosecond units, so 30 fps gives 10000000 / 30 =
                // 333333.
                header.AvgTimePerFrame = 10000000 / iFrameRate;
            }
            // if overriding the width, set the width
            if (iWidth > 0)
            {
                // The stored preview size is taken from the chosen header rather than from the
                // iWidth and iHeight values passed in.
                _previewWidth = header.BmiHeader.Width;
            }
            // if overriding the Height, set the Height
            if (iHeight > 0)
            {
                _previewHeight = header.BmiHeader.Height;
            }

            // Copy the media structure back
            Marshal.StructureToPtr(header, mediaType.formatPtr, false);

            switch (this.videoDataType)
            {
                case VideoMode.YUY2:
                    mediaType.subType = MediaSubType.YUY2;
                    break;
                case VideoMode.MJPG:
                    mediaType.subType = MediaSubType.MJPG;
                    break;
            }

            // Set the media type back on the device
            hr = videoStreamConfig.SetFormat(mediaType);
            DsError.ThrowExceptionForHR(hr);

            DsUtils.FreeAMMediaType(mediaType);
            mediaType = null;
        }


        private  void SaveSizeInfo(ISampleGrabber sampleGrabber)
        {
            int hr;

            // Get the media type from the SampleGrabber
            AMMediaType media = new AMMediaType();
            hr = sampleGrabber.GetConnectedMediaType(media);
            DsError.ThrowExceptionForHR(hr);

            // Only the VideoInfo format is handled; any other connected format stops setup with
            // NotSupportedException.
            if ((media.formatType != FormatType.VideoInfo) || (media.formatPtr == IntPtr.Zero))
            {
                throw new NotSupportedException("Unknown Grabber Media Format");
            }

            // Grab the size info
            VideoInfoHeader videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
            _previewWidth = videoInfoHeader.BmiHeader.Width;
            _previewHeight = videoInfoHeader.BmiHeader.Height;
            // Bytes per row from width and bits per pixel; for example, 640 pixels at 16 bits give
            // 1280.
            _previewStride = _previewWidth * (videoInfoHeader.BmiHeader.BitCount / 8);

            DsUtils.FreeAMMediaType(media);
            media = null;
        }
        public   void SetupVideoWindow()
        {
            int hr = 0;

            // The window is given no owner, so it is not placed inside an application window here.
            hr = this.videoWindow.put_Owner(IntPtr.Zero);
            DsError.ThrowExceptionForHR(hr);

            hr = this.videoWindow.put_WindowStyle(WindowStyle.Child);
            DsError.ThrowExceptionForHR(hr);

            hr = this.videoWindow.put_Visible(OABool.True);
            DsError.ThrowExceptionForHR(hr);

            Rectangle rc = new Rectangle();
            // Places the window at the origin, with the size of a default Rectangle.
            hr = this.videoWindow.SetWindowPosition(0, 0, rc.Width, rc.Height);
            DsError.ThrowExceptionForHR(hr);
        }

        public void CloseInterfaces()
        {

            if (this.mediaControl != null)
            {
                // Stops the graph first, so the grabber callback is not running while the
                // interfaces are released.
                int hr = this.mediaControl.StopWhenReady();
                DsError.ThrowExceptionForHR(hr);
            }

            if (this.videoWindow != null)
            {
                // The video window is hidden and detached before its interface is released.
                this.videoWindow.put_Visible(OABool.False);
                this.videoWindow.put_Owner(IntPtr.Zero);
            }

            // Remove filter graph from the running object table
            if (this.rot != null)
            {
                this.rot.Dispose();
                this.rot = null;
            }

            // Release DirectShow interfaces
            if (this.mediaControl != null)
            {
                Marshal.ReleaseComObject(this.mediaControl);
                this.mediaControl = null;
            }

            if (this.videoWindow != null)
            {
                Marshal.ReleaseComObject(this.videoWindow);
                this.videoWindow = null;
            }

            if (this.graphBuilder != null)
            {
                Marshal.ReleaseComObject(this.graphBuilder);
                this.graphBuilder = null;
            }

            if (this.captureGraphBuilder != null)
            {
                Marshal.ReleaseComObject(this.captureGraphBuilder);
                this.captureGraphBuilder = null;
            }
        }

        #region ISampleGrabberCB 成员

        /// <summary>
        /// 图像采集回调
        /// </summary>
        /// <param name="pSample"></param>
        /// <returns></returns>
        public int SampleCB(double SampleTime, IMediaSample pSample)
        {
            // Does nothing, because the grabber is set to call BufferCB instead.
            return 0;
        }

        /// <summary>
        /// 数据采集回调
        /// </summary>
        /// <param name="SampleTime">采样时间戳，单位秒</param>
        /// <param name="pBuffer">缓冲区</param>
        /// <param name="BufferLen">缓冲区长度</param>
        /// <returns></returns>
        unsafe public int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            byte[] bytes = new byte[BufferLen];
            // Copies the unmanaged frame into a managed array, so the bytes stay valid after the
            // callback returns.
            using (UnmanagedMemoryStream stream = new UnmanagedMemoryStream((byte*)pBuffer, bytes.Length))
            {
                stream.Read(bytes, 0, bytes.Length);
            }

            if (IrRawEvent != null)
            {
                // Raised on the DirectShow streaming thread, before any conversion.
                IrRawEvent(this, bytes);
            }

            Bitmap bitmap;
            if (isVisible)
            {

                // Treats the buffer as YUY2 at the stored preview size and converts it to RGB.
                bitmap = uvcService.YUY2RGB(bytes, _previewWidth, _previewHeight);
            }
            else
            {
                lock (lockObj)
                {
                    byte[] src;
                    // Converts the frame into a false-colour IR image using the IronRed palette;
                    // the src output is not used.
                    bitmap = uvcService.GetIRBmp(bytes, out src, IRPalette.IronRed);
                }
            }

            if (IrBmpEvent != null)
            {

                // Subscribers get the Bitmap along with the isVisible value that chose how it was
                // built.
                IrBmpEvent(this, isVisible, bitmap);
            }

            return 0;
        }

        #endregion

    }
}
