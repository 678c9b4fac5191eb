// Stand-in for DirectShowLib, which the NuGet here doesn't serve; DirectShow itself is
// Windows COM and can't run on this machine. It holds only the types and members that
// USBCamTools (src/IR_TOOL/UsbCamTools.cs) uses, lists no capture devices and has no
// capture graph logic.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public interface IMediaSample
    {
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double SampleTime, IMediaSample pSample);
        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    public interface IBaseFilter
    {
    }

    public interface IPin
    {
    }

    public interface IVideoWindow
    {
        int put_Owner(IntPtr owner);
        int put_WindowStyle(WindowStyle windowStyle);
        int put_Visible(OABool visible);
        int SetWindowPosition(int left, int top, int width, int height);
    }

    public interface IMediaControl
    {
        int Run();
        int StopWhenReady();
    }

    public interface IFilterGraph2
    {
        int AddFilter(IBaseFilter filter, string name);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IFilterGraph2 graph);
        int RenderStream(Guid category, Guid type, object source, IBaseFilter compressor, IBaseFilter renderer);
        int FindInterface(Guid category, Guid type, IBaseFilter filter, Guid riid, out object found);
    }

    public interface ISampleGrabber
    {
        int SetMediaType(AMMediaType type);
        int GetConnectedMediaType(AMMediaType type);
        int SetCallback(ISampleGrabberCB callback, int whichMethodToCallback);
    }

    public interface IAMStreamConfig
    {
        int SetFormat(AMMediaType type);
        int GetFormat(out AMMediaType type);
        int GetNumberOfCapabilities(out int count, out int size);
        int GetStreamCaps(int index, out AMMediaType type, IntPtr caps);
    }

    /// <summary>
    /// An empty class that implements none of the graph interfaces, unlike DirectShowLib, where an
    /// instance of this COM class casts to IFilterGraph2; any such cast here throws
    /// InvalidCastException. CaptureGraphBuilder2 and SampleGrabber below are empty in the same
    /// way.
    /// </summary>
    public class FilterGraph
    {
    }

    public class CaptureGraphBuilder2
    {
    }

    public class SampleGrabber
    {
    }

    /// <summary>
    /// Its constructor and Dispose do nothing here, unlike DirectShowLib, which adds the graph to
    /// the Running Object Table and removes it on Dispose.
    /// </summary>
    public class DsROTEntry : IDisposable
    {
        public DsROTEntry(IFilterGraph2 graph)
        {
        }

        public void Dispose()
        {
        }
    }

    public class DsDevice
    {
        public IMoniker Mon { get; private set; }

        /// <summary>
        /// 列出该类别的设备：这里没有 DirectShow，所以没有设备
        /// </summary>
        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            return new DsDevice[0];
        }
    }

    public enum PinDirection
    {
        Input,
        Output
    }

    public enum WindowStyle
    {
        Child = 0x40000000
    }

    public enum OABool
    {
        False = 0,
        True = -1
    }

    [StructLayout(LayoutKind.Sequential)]
    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        public Guid formatType;
        public IntPtr formatPtr;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int Width;
        public int Height;
        public short BitCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public long AvgTimePerFrame;
        public BitmapInfoHeader BmiHeader;
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
                Marshal.ThrowExceptionForHR(hr);
        }
    }

    public static class DsFindPin
    {
        /// <summary>
        /// 按方向查找过滤器的 pin：替身过滤器没有 pin
        /// </summary>
        public static IPin ByDirection(IBaseFilter filter, PinDirection direction, int index)
        {
            return null;
        }
    }

    public static class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType type)
        {
            if (type.formatPtr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(type.formatPtr);
                type.formatPtr = IntPtr.Zero;
            }
        }
    }

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");
    }

    public static class PinCategory
    {
        public static readonly Guid Capture = new Guid("fb6c4281-0353-11d1-905f-0000c0cc16ba");
        public static readonly Guid Preview = new Guid("fb6c4282-0353-11d1-905f-0000c0cc16ba");
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00aa00389b71");
    }

    public static class MediaSubType
    {
        public static readonly Guid YUY2 = new Guid("32595559-0000-0010-8000-00aa00389b71");
        public static readonly Guid MJPG = new Guid("47504a4d-0000-0010-8000-00aa00389b71");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
    }
}
