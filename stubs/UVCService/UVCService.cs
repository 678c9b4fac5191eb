// Stand-in for the camera maker's UVCService SDK, which can't be had here.
// It holds only the members that USBCamTools (src/IR_TOOL/UsbCamTools.cs) uses:
// no camera is attached, and the two frame conversions do the real work.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace UVCService
{
    /// <summary>
    /// 视频数据格式
    /// </summary>
    public enum VideoMode
    {
        YUY2,
        MJPG
    }

    /// <summary>
    /// 红外伪彩色调色板
    /// </summary>
    public enum IRPalette
    {
        IronRed
    }

    /// <summary>
    /// 设备版本信息
    /// </summary>
    public struct UVC_VERSION_STRUCT
    {
    }

    /// <summary>
    /// UVC 设备服务（替身：没有连接任何相机）
    /// </summary>
    public class UVCServiceClass
    {
        /// <summary>
        /// 红外帧每行的采样数（USBCamTools 请求的 640x360 视频流）
        /// </summary>
        private const int IRFrameWidth = 640;
        private VideoMode videoMode = VideoMode.YUY2;

        /// <summary>
        /// 列出连接的相机，这里没有相机
        /// </summary>
        /// <returns></returns>
        public string[] GetUVCDevices()
        {
            return new string[0];
        }

        /// <summary>
        /// 打开指定下标的相机，没有该相机时返回 -1
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int InitUVC(int index)
        {
            return index >= 0 && index < GetUVCDevices().Length ? index : -1;
        }

        /// <summary>
        /// 设置视频格式
        /// </summary>
        /// <param name="mode"></param>
        public void UVCSetVideoMode(VideoMode mode)
        {
            videoMode = mode;
        }

        /// <summary>
        /// 获取版本信息
        /// </summary>
        /// <param name="version"></param>
        public void UVCGetVersion(out UVC_VERSION_STRUCT version)
        {
            version = new UVC_VERSION_STRUCT();
        }

        /// <summary>
        /// YUY2 (Y0 U Y1 V) 转 RGB 图像
        /// </summary>
        /// <param name="data"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public Bitmap YUY2RGB(byte[] data, int width, int height)
        {
            int[] argb = new int[width * height];
            for (int i = 0; i + 1 < argb.Length && i * 2 + 3 < data.Length; i += 2)
            {
                int u = data[i * 2 + 1] - 128;
                int v = data[i * 2 + 3] - 128;
                argb[i] = yuvToArgb(data[i * 2], u, v);
                argb[i + 1] = yuvToArgb(data[i * 2 + 2], u, v);
            }
            return toBitmap(argb, width, height);
        }

        /// <summary>
        /// 16 位小端红外数据转伪彩色图像
        /// </summary>
        /// <param name="data">红外原始数据，每行 640 个采样</param>
        /// <param name="src">每个采样按本帧最低到最高缩放到 0..255</param>
        /// <param name="palette">调色板</param>
        /// <returns></returns>
        public Bitmap GetIRBmp(byte[] data, out byte[] src, IRPalette palette)
        {
            int count = data.Length / 2;
            int min = int.MaxValue, max = int.MinValue;
            for (int i = 0; i < count; i++)
            {
                int sample = data[i * 2] | (data[i * 2 + 1] << 8);
                min = Math.Min(min, sample);
                max = Math.Max(max, sample);
            }
            int height = count / IRFrameWidth;
            src = new byte[count];
            int[] argb = new int[IRFrameWidth * height];
            for (int i = 0; i < count; i++)
            {
                int sample = data[i * 2] | (data[i * 2 + 1] << 8);
                src[i] = (byte)(max > min ? (sample - min) * 255 / (max - min) : 0);
                if (i < argb.Length)
                    argb[i] = ironRed(src[i]);
            }
            return toBitmap(argb, IRFrameWidth, height);
        }

        /// <summary>
        /// 铁红色带：黑、红、黄、白
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        private static int ironRed(byte level)
        {
            int r = Math.Min(255, level * 3);
            int g = Math.Min(255, Math.Max(0, level * 3 - 255));
            int b = Math.Max(0, level * 3 - 510);
            return Color.FromArgb(r, g, b).ToArgb();
        }

        private static int yuvToArgb(int y, int u, int v)
        {
            int r = clamp(y + 1.402 * v);
            int g = clamp(y - 0.344 * u - 0.714 * v);
            int b = clamp(y + 1.772 * u);
            return Color.FromArgb(r, g, b).ToArgb();
        }

        private static int clamp(double value)
        {
            return (int)Math.Max(0, Math.Min(255, Math.Round(value)));
        }

        private static Bitmap toBitmap(int[] argb, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int row = 0; row < height; row++)
            {
                Marshal.Copy(argb, row * width, bitmapData.Scan0 + row * bitmapData.Stride, width);
            }
            bitmap.UnlockBits(bitmapData);
            return bitmap;
        }
    }
}
