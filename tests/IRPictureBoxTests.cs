using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IRImageView;
using IRImageView.DrawIRObj;
using Xunit;

/// <summary>
/// 控件的每项功能，像宿主一样驱动：图像坐标放大 2 倍后就是鼠标坐标
/// </summary>
public class IRPictureBoxTests
{
    private static IRPointObj addPoint(TestBox box, float x, float y)
    {
        IRPointObj point = new IRPointObj();
        point.setPoint(x, y);
        box.AddDrawObj(point);
        return point;
    }

    private static int count(Bitmap shot, Rectangle area, Color color)
    {
        int n = 0;
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (shot.GetPixel(x, y).ToArgb() == color.ToArgb())
                    n++;
        return n;
    }

    [Fact]
    public void VisibleViewShowsTheVisibleImageWithoutObjects()
    {
        TestBox box = new TestBox();
        addPoint(box, 20, 20);
        box.hover(40, 40);
        Assert.Equal(Cursors.SizeAll, box.Cursor);
        box.hover(100, 100);

        box.VisibleImage = TestBox.filled(160, 120, Color.Green);
        box.ImageShowType = 1;
        box.hover(40, 40);
        Assert.Equal(Cursors.Default, box.Cursor);
        Assert.Same(box.VisibleImage, box.GetIRDrawImage());
        Bitmap shot = new Bitmap(320, 240);
        box.DrawToBitmap(shot, new Rectangle(0, 0, 320, 240));
        Assert.Equal(318 * 238, count(shot, new Rectangle(1, 1, 318, 238), Color.Green));
    }
}
