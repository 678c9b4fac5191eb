/*
 * A WinForms demo hosts an IRPictureBox under a toolbar whose buttons switch its draw mode. It
 * feeds the box a bitmap named on the command line, or frames from the first USB camera. showImage
 * turns each image into the shared temps grid and sets the whole-image readings. fillTemp reads
 * the same grid under a shape after it is drawn or moved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IRImageView;
using IRImageView.DrawIRObj;

namespace IRImageViewExample
{
    /// <summary>
    /// 示例：IRPictureBox 显示一张图像或 USBCamTools 的画面，宿主按像素亮度填写温度
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 当前图像每个像素的温度（示例用亮度 0..100 代替）
        /// </summary>
        static float[,] temps;

        [STAThread]
        static int Main(string[] args)
        {
            IRPictureBox box = new IRPictureBox();
            box.Dock = DockStyle.Fill;
            ToolStrip toolStrip = new ToolStrip();
            foreach (IRObjType type in new[] { IRObjType.Point, IRObjType.Line, IRObjType.Rect, IRObjType.PointToPoint })
            {
                IRObjType mode = type;
                toolStrip.Items.Add(mode.ToString(), null, (sender, e) => box.DrawMode = mode);
            }
            Form form = new Form();
            form.Text = "IRImageView";
            form.ClientSize = new Size(640, 505);
            form.Controls.Add(box);
            form.Controls.Add(toolStrip);

            box.ondrawOverObj += (sender, obj) => { fillTemp(obj); Console.WriteLine("drawn: " + obj.Name); };
            box.onDrawMoveObj += (sender, obj) => { fillTemp(obj); Console.WriteLine("moved: " + obj.Name); };
            box.onDrawClickObj += (sender, obj) => Console.WriteLine("clicked: " + obj.Name);
            box.onDrawDeleteObj += (sender, obj) => Console.WriteLine("deleted: " + obj.Name);

            if (args.Length > 0)
            {
                form.Load += (sender, e) => showImage(box, new Bitmap(args[0]));
            }
            else
            {
                USBCamTools camera = new USBCamTools();
                // With no device the window is never shown and the exit code is 1; otherwise Main
                // returns 0 after the form closes.
                if (camera.getDevices().Length == 0)
                {
                    Console.WriteLine("No USB infrared camera found.");
                    return 1;
                }
                // BeginInvoke queues showImage on the form's thread, and every frame is shown
                // whatever isVisible says.
                camera.IrBmpEvent += (sender, isVisible, bitmap) => form.BeginInvoke((Action)(() => showImage(box, bitmap)));
                // The device opens on Load, so the form already has a window handle when the first
                // BeginInvoke arrives.
                form.Load += (sender, e) => camera.openDevice(0);
            }
            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// 显示一张红外图像，并设置全图的最高、最低和中心温度
        /// </summary>
        static void showImage(IRPictureBox box, Bitmap image)
        {
            temps = new float[image.Width, image.Height];
            RectMaxMinObj global = box.ImageRectMaxMinObj;
            // The extremes are seeded so the first pixel replaces both the maximum and the
            // minimum.
            global.MaxTemp = float.MinValue;
            global.MinTemp = float.MaxValue;
            for (int x = 0; x < image.Width; x++)
            {
                for (int y = 0; y < image.Height; y++)
                {
                    // GetBrightness is 0..1, so white gives 100 and black 0; strict comparisons
                    // keep the first pixel found with x as the outer loop on ties.
                    float temp = temps[x, y] = image.GetPixel(x, y).GetBrightness() * 100;
                    if (temp > global.MaxTemp)
                    {
                        global.MaxTemp = temp;
                        global.MaxTempPoint = new Point(x, y);
                    }
                    if (temp < global.MinTemp)
                    {
                        global.MinTemp = temp;
                        global.MinTempPoint = new Point(x, y);
                    }
                }
            }
            // Integer division picks the centre: 640x480 gives (320, 240).
            global.MidTempPoint = new Point(image.Width / 2, image.Height / 2);
            global.MidTemp = temps[image.Width / 2, image.Height / 2];
            box.IrImage = image;
            box.setIRImageSize(image.Width, image.Height);
            box.ShowRectMaxTemp = true;
            box.ShowRectMinTemp = true;
        }

        /// <summary>
        /// 按对象覆盖的像素填写它的最高、最低、平均温度和最高、最低点
        /// </summary>
        static void fillTemp(IRDrawBaseObj obj)
        {
            Ir_Temp_obj tempobj = obj.Tempobj;
            float max = float.MinValue, min = float.MaxValue, sum = 0;
            int count = 0;
            foreach (PointF point in obj.getAllPoint())
            {
                // Casting truncates toward zero, so X = -0.5 still reads column 0, while X = -1.2
                // becomes -1 and is skipped.
                int x = (int)point.X, y = (int)point.Y;
                if (x < 0 || y < 0 || x >= temps.GetLength(0) || y >= temps.GetLength(1))
                    continue;
                float temp = temps[x, y];
                if (temp > max)
                {
                    max = temp;
                    tempobj.MaxTempPoint = new PointF(x, y);
                }
                if (temp < min)
                {
                    min = temp;
                    tempobj.MinTempPoint = new PointF(x, y);
                }
                sum += temp;
                count++;
            }
            // If no point lands in the grid, the previous temperatures and points are left
            // unchanged.
            if (count > 0)
            {
                tempobj.MaxTemp = max;
                tempobj.MinTemp = min;
                tempobj.AvgTemp = sum / count;
            }
        }
    }
}
