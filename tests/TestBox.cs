/*
 * Wraps IRPictureBox so the tests can size the control and give it an image, then replay mouse and
 * key input through the protected handlers in the order a host window raises them. It also writes
 * the protected merge and GPS fields, and it checks rendered pixels with a colour tolerance.
 */
using System.Drawing;
using System.Windows.Forms;
using IRImageView;

/// <summary>
/// 测试用控件：像宿主一样调用受保护的鼠标和键盘处理，并设置留给子类的字段
/// </summary>
public class TestBox : IRPictureBox
{
    public static readonly Color Background = Color.FromArgb(40, 40, 40);

    /// <summary>
    /// 320x240 的控件显示 160x120 的灰色红外图像，放大 2 倍
    /// </summary>
    public TestBox() : this(320, 240, filled(160, 120, Background))
    {
    }

    public TestBox(int width, int height, Bitmap image)
    {
        Size = new Size(width, height);
        IrImage = image;
        // The image size is given to the control separately from the IrImage assignment.
        setIRImageSize(image.Width, image.Height);
    }

    public static Bitmap filled(int width, int height, Color color)
    {
        Bitmap bitmap = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(bitmap))
            g.Clear(color);
        return bitmap;
    }

    public void down(int x, int y)
    {
        OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }

    public void drag(int x, int y, int toX, int toY)
    {
        // A single move event carries the whole offset from the press to the release.
        down(x, y);
        OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, toX, toY, 0));
        OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, toX, toY, 0));
    }

    public void hover(int x, int y)
    {
        // With no button pressed, the move only updates hover state such as the cursor.
        OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
    }

    public void doubleClick(int x, int y)
    {
        down(x, y);
        OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        // Down, up and then double-click is the order in which WinForms raises these events.
        OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, x, y, 0));
    }

    public void key(Keys keys)
    {
        OnKeyDown(new KeyEventArgs(keys));
    }

    public bool Merge
    {
        set { isMerge = value; }
    }

    public string Gps
    {
        // Setting the address also turns showGPS on, so the text is drawn.
        set { gpsAddress = value; showGPS = true; }
    }

    /// <summary>
    /// 截图中 (x,y) 周围 3x3 内是否有接近该颜色的像素（抗锯齿会把细线分到相邻像素上）
    /// </summary>
    public static bool shows(Bitmap shot, int x, int y, Color color)
    {
        // Reads a 3x3 block, so x and y must lie at least one pixel inside the bitmap, or GetPixel
        // throws.
        for (int i = x - 1; i <= x + 1; i++)
            for (int j = y - 1; j <= y + 1; j++)
            {
                Color c = shot.GetPixel(i, j);
                // A summed difference in R, G and B under 60 counts as a match, and alpha is
                // ignored.
                if (System.Math.Abs(c.R - color.R) + System.Math.Abs(c.G - color.G) + System.Math.Abs(c.B - color.B) < 60)
                    return true;
            }
        return false;
    }
}
