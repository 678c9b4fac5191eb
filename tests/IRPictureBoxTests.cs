/*
 * Tests IRPictureBox by feeding events to a TestBox and reading back objects, events and rendered
 * bitmaps. Objects are placed in image coordinates, while mouse positions are in control
 * coordinates at twice that scale. Pixel checks go through TestBox.shows or the exact-colour count
 * below.
 */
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
    /// <summary>
    /// Adds the rect through AddDrawObj, as code would, rather than drawing it with the mouse.
    /// </summary>
    private static IRRectObj addRect(TestBox box, float left, float top, float right, float bottom)
    {
        IRRectObj rect = new IRRectObj();
        rect.setRect(left, top, right, bottom);
        box.AddDrawObj(rect);
        return rect;
    }

    private static RectangleF bounds(IRRectObj rect)
    {
        return RectangleF.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
    }

    private static IRPointObj addPoint(TestBox box, float x, float y)
    {
        IRPointObj point = new IRPointObj();
        point.setPoint(x, y);
        box.AddDrawObj(point);
        return point;
    }

    /// <summary>
    /// 区域内该颜色的像素数
    /// </summary>
    private static int count(Bitmap shot, Rectangle area, Color color)
    {
        // Counts exact ARGB matches only, unlike TestBox.shows, which accepts nearby colours.
        int n = 0;
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (shot.GetPixel(x, y).ToArgb() == color.ToArgb())
                    n++;
        return n;
    }

    [Fact]
    public void ShowsTheInfraredImageCentredInTheControl()
    {
        Bitmap image = TestBox.filled(20, 20, Color.Red);
        using (Graphics g = Graphics.FromImage(image))
            g.FillRectangle(Brushes.Blue, 10, 0, 10, 20);
        TestBox box = new TestBox(200, 100, image);

        // The square image is fitted to the control's height of 100 and centred, so it spans x
        // from (200-100)/2 = 50 to 150.
        Assert.Equal(new RectangleF(50, 0, 100, 100), box.IrDrawRect);
        Bitmap shot = box.GetIRDrawImage();
        // Control x 70 falls in the image's red left half, which runs from 50 to 100. Control x
        // 130 falls in the blue right half, which runs from 100 to 150.
        Assert.True(TestBox.shows(shot, 70, 50, Color.Red));
        Assert.True(TestBox.shows(shot, 130, 50, Color.Blue));
        Assert.Equal(box.BackColor.ToArgb(), shot.GetPixel(25, 50).ToArgb());
    }

    [Fact]
    public void DrawsEachKindOfObjectWithTheMouse()
    {
        TestBox box = new TestBox();
        List<string> drawn = new List<string>(), moved = new List<string>();
        box.ondrawOverObj += (sender, obj) => drawn.Add(obj.Name);
        box.onDrawMoveObj += (sender, obj) => moved.Add(obj.Name);

        box.DrawMode = IRObjType.Point;
        box.drag(40, 40, 60, 50);
        // Drawing one object resets DrawMode to None, so the mode is set again before each drag.
        Assert.Equal(IRObjType.None, box.DrawMode);
        box.DrawMode = IRObjType.Line;
        box.drag(40, 100, 100, 140);
        box.DrawMode = IRObjType.Rect;
        box.drag(140, 40, 200, 80);
        box.DrawMode = IRObjType.PointToPoint;
        box.drag(140, 140, 200, 180);

        // Each name is the type name plus a count that starts at 1. Every drawn object also fires
        // onDrawMoveObj, in the same order.
        Assert.Equal(new[] { "Point1", "Line1", "Rect1", "PointToPoint1" }, drawn);
        Assert.Equal(drawn, moved);
        IRPointObj point = box.ListPoint[0];
        // The point lands at the release position: (60,50) halved is (30,25).
        Assert.Equal(new PointF(30, 25), new PointF(point.PointX, point.PointY));
        IRLineObj line = box.ListLine[0];
        // The press at (40,100) and the release at (100,140) halve to (20,50) and (50,70), which
        // gives width 30 and height 20. The rect and the point-to-point objects below follow the
        // same rule.
        Assert.Equal(new RectangleF(20, 50, 30, 20), RectangleF.FromLTRB(line.StartX, line.StartY, line.EndX, line.EndY));
        Assert.Equal(new RectangleF(70, 20, 30, 20), bounds(box.ListRect[0]));
        IRPointToPointObj ptp = box.ListPointToPoint[0];
        Assert.Equal(new RectangleF(70, 70, 30, 20), RectangleF.FromLTRB(ptp.StartX, ptp.StartY, ptp.EndX, ptp.EndY));
    }

    [Fact]
    public void SelectsMovesResizesAndLocksWithTheMouse()
    {
        TestBox box = new TestBox();
        IRRectObj rect = addRect(box, 20, 20, 60, 50);
        List<IRDrawBaseObj> clicked = new List<IRDrawBaseObj>();
        box.onDrawClickObj += (sender, obj) => clicked.Add(obj);

        // Pressing at image (40,35), inside the rect, and dragging by (20,20) moves the whole rect
        // by (10,10). This also fires onDrawClickObj once.
        box.drag(80, 70, 100, 90);
        Assert.Equal(new[] { rect }, clicked);
        Assert.Same(rect, box.ClickObj);
        Assert.Equal(RectangleF.FromLTRB(30, 30, 70, 60), bounds(rect));

        // Image (70,45) lies on the right edge, so only the x part of the drag applies: the right
        // edge goes +10 and the vertical +5 is dropped.
        box.drag(140, 90, 160, 100);
        Assert.Equal(RectangleF.FromLTRB(30, 30, 80, 60), bounds(rect));
        // Image (30,30) is the top-left corner, so the drag by (-10,-5) moves left and top
        // together.
        box.drag(60, 60, 40, 50);
        Assert.Equal(RectangleF.FromLTRB(20, 25, 80, 60), bounds(rect));

        // The x part of this move, -150, would carry the rect past the image's left side. It is
        // dropped, leaving left at 20, while the y part of +10 still applies.
        box.drag(100, 100, -200, 120);
        Assert.Equal(RectangleF.FromLTRB(20, 35, 80, 70), bounds(rect));

        // A double-click locks the clicked object, after which dragging leaves its bounds
        // unchanged.
        box.doubleClick(100, 100);
        Assert.True(rect.Islock);
        box.drag(100, 100, 140, 140);
        Assert.Equal(RectangleF.FromLTRB(20, 35, 80, 70), bounds(rect));
        Bitmap shot = box.GetIRDrawImage();
        // Samples near the locked rect's top-left corner, which is at control (40,70), for the
        // (0,200,0) drawing.
        Assert.True(TestBox.shows(shot, 46, 76, Color.FromArgb(0, 200, 0)));
    }

    [Fact]
    public void PicksALockedObjectOnlyWhenNoUnlockedOneIsUnderTheMouse()
    {
        TestBox box = new TestBox();
        IRRectObj locked = addRect(box, 10, 10, 50, 50);
        IRRectObj open = addRect(box, 30, 30, 70, 70);
        locked.Islock = true;

        // Image (40,40) lies in both rects, and the unlocked one wins. Image (20,20) lies only in
        // the locked one, so that one is picked.
        box.down(80, 80);
        Assert.Same(open, box.ClickObj);
        box.down(40, 40);
        Assert.Same(locked, box.ClickObj);
    }

    [Fact]
    public void ArrowKeysNudgeAndDeleteRemovesTheClickedObject()
    {
        TestBox box = new TestBox();
        IRPointObj point = addPoint(box, 20, 20);
        List<string> deleted = new List<string>();
        box.onDrawDeleteObj += (sender, obj) => deleted.Add(obj.Name);

        box.down(40, 40);
        // A plain arrow key moves the point 1 image pixel, and Shift+arrow moves it 10: (20,20)
        // becomes (21,30).
        box.key(Keys.Right);
        box.key(Keys.Down | Keys.Shift);
        Assert.Equal(new PointF(21, 30), new PointF(point.PointX, point.PointY));

        // The move is clamped to the 160x120 image: x goes to 159, the last column, and y goes to
        // 0.
        box.updataSelectObjPos(500, -500);
        Assert.Equal(new PointF(159, 0), new PointF(point.PointX, point.PointY));

        box.key(Keys.Delete);
        Assert.Empty(box.ListPoint);
        Assert.Equal(new[] { "Point1" }, deleted);
    }

    [Fact]
    public void ManagesObjectsFromCode()
    {
        TestBox box = new TestBox();
        IRPointObj first = addPoint(box, 10, 10);
        IRPointObj second = addPoint(box, 20, 20);
        addPoint(box, 30, 30);
        // Removing Point2 frees its number. The next point takes "Point2" instead of "Point4".
        box.RemoveDrawObj(second);
        IRPointObj again = addPoint(box, 40, 40);
        Assert.Equal("Point2", again.Name);
        IRRectObj rect = addRect(box, 50, 50, 60, 60);
        Assert.Equal(3, box.ListPoint.Count);
        Assert.Equal(new IRDrawBaseObj[] { rect }, box.getListDrawTypeObj(IRObjType.Rect));

        // No object is clicked here, so this call gives no result the test checks.
        box.setClickObjParameter(0.5f);
        // The limit counts all objects: three points plus one rect already make 4, so the next add
        // is refused.
        box.MaxDrawObjLength = 4;
        addPoint(box, 70, 70);
        Assert.Equal(3, box.ListPoint.Count);

        // Image (10,10) selects the first point, so the next calls set that point's parameters.
        box.down(20, 20);
        box.setClickObjParameter(0.9f, 2, 0.5f, 25, 60, 20);
        // The one-argument form replaces only the emissivity and keeps the other five values from
        // the call before it.
        box.setClickObjParameter(0.8f);
        Ir_Temp_obj temp = first.Tempobj;
        // Eess, Dist, Offset, Env, Humid and Reflec are read back in the same order as the six
        // arguments.
        Assert.Equal(new[] { 0.8f, 2, 0.5f, 25, 60, 20 }, new[] { temp.Eess, temp.Dist, temp.Offset, temp.Env, temp.Humid, temp.Reflec });

        box.ClearObj(IRObjType.Point);
        Assert.Empty(box.ListPoint);
        Assert.Single(box.ListRect);
        box.ClearAllObj();
        Assert.Empty(box.ListRect);
    }

    [Fact]
    public void MarksAnObjectsAndTheImagesMaxAndMinTemperatures()
    {
        TestBox box = new TestBox();
        IRRectObj rect = addRect(box, 10, 10, 60, 60);
        rect.Tempobj.MaxTempPoint = new PointF(20, 40);
        rect.Tempobj.MinTempPoint = new PointF(50, 20);
        box.MaxTempColor = Color.Magenta;
        box.MinTempColor = Color.Cyan;
        RectMaxMinObj global = box.ImageRectMaxMinObj;
        global.MaxTempPoint = new Point(100, 100);
        global.MidTempPoint = new Point(130, 30);
        global.MidTemp = 31.5f;
        box.ShowRectMaxTemp = true;
        box.ShowRectMidTemp = true;

        Bitmap shot = box.GetIRDrawImage();
        // Each check sits 7 pixels right of a point scaled to control space. The rect's max
        // (20,40) becomes (40,80), its min (50,20) becomes (100,40), the image max becomes
        // (200,200) and the image mid becomes (260,60).
        Assert.True(TestBox.shows(shot, 40 + 7, 80, Color.Magenta));
        Assert.True(TestBox.shows(shot, 100 + 7, 40, Color.Cyan));
        Assert.True(TestBox.shows(shot, 200 + 7, 200, Color.Magenta));
        Assert.True(TestBox.shows(shot, 260 + 7, 60, Color.White));
    }

    [Fact]
    public void ShowsTheSummaryBoxAndTheGpsText()
    {
        TestBox box = new TestBox();
        addRect(box, 10, 10, 60, 60);
        Rectangle gpsArea = new Rectangle(160, 200, 160, 40);
        // Before Gps is set, nothing white is drawn in the lower-right strip.
        Assert.Equal(0, count(box.GetIRDrawImage(), gpsArea, Color.White));
        box.Gps = "N30 E120";
        box.MaxTempColor = Color.Magenta;
        box.ShowMeterDefData = true;

        Bitmap shot = box.GetIRDrawImage();
        Assert.True(count(shot, gpsArea, Color.White) > 20);
        // With ShowMeterDefData on, the top-left 100x30 area shows the summary in MaxTempColor.
        Assert.True(count(shot, new Rectangle(0, 0, 100, 30), Color.Magenta) > 20);
    }

    [Fact]
    public void ShowsAndPicksOnlyTheChosenTypeAndReportsTheTemperatureUnit()
    {
        TestBox box = new TestBox();
        IRPointObj point = addPoint(box, 20, 20);
        IRRectObj rect = addRect(box, 60, 10, 100, 50);
        List<TempType> units = new List<TempType>();
        box.onTempUnitEvent += (sender, type) => units.Add(type);

        box.ShowIrObjType = IRObjShowType.Rect;
        // With only rects shown, the point at control (40,40) can't be picked, while control
        // (160,60) lies inside the rect's 120..200 by 20..100 span.
        box.down(40, 40);
        Assert.Null(box.ClickObj);
        box.down(160, 60);
        Assert.Same(rect, box.ClickObj);
        box.ClickObj = null;
        Bitmap shot = box.GetIRDrawImage();
        // The hidden point draws no white, while the shown rect draws more than 100 white pixels.
        Assert.Equal(0, count(shot, new Rectangle(20, 20, 40, 40), Color.White));
        Assert.True(count(shot, new Rectangle(110, 10, 100, 90), Color.White) > 100);

        box.IrTempType = TempType.F;
        // Setting IrTempType raises onTempUnitEvent exactly once.
        Assert.Equal(TempType.F, Assert.Single(units));
    }

    [Fact]
    public void VisibleViewShowsTheVisibleImageWithoutObjects()
    {
        TestBox box = new TestBox();
        addPoint(box, 20, 20);
        box.hover(40, 40);
        // Hovering over an object shows the SizeAll cursor. The hover away at (100,100) comes
        // before the view changes.
        Assert.Equal(Cursors.SizeAll, box.Cursor);
        box.hover(100, 100);

        box.VisibleImage = TestBox.filled(160, 120, Color.Green);
        box.ImageShowType = 1;
        box.hover(40, 40);
        // In view 1, objects give no hover cursor, and GetIRDrawImage returns the visible image
        // itself.
        Assert.Equal(Cursors.Default, box.Cursor);
        Assert.Same(box.VisibleImage, box.GetIRDrawImage());
        Bitmap shot = new Bitmap(320, 240);
        box.DrawToBitmap(shot, new Rectangle(0, 0, 320, 240));
        // Only the one-pixel border is left out, and every pixel inside it is green.
        Assert.Equal(318 * 238, count(shot, new Rectangle(1, 1, 318, 238), Color.Green));
    }

    [Fact]
    public void MergedViewsDrawTheInfraredImageOverTheVisibleOne()
    {
        TestBox box = new TestBox(320, 240, TestBox.filled(160, 120, Color.Red));
        box.ImageShowType = 2;
        // Without isMerge set, view 2 is refused and the view stays 0.
        Assert.Equal(0, box.ImageShowType);

        box.Merge = true;
        box.VisibleImage = TestBox.filled(160, 120, Color.Lime);
        box.ImageShowType = 2;
        box.IRUserOffsetX = 10;
        box.IrTransparency = 255;
        Bitmap shot = box.GetIRDrawImage();
        // In view 2 with full opacity, red covers both the left side and the centre.
        Assert.True(TestBox.shows(shot, 10, 120, Color.Red));
        Assert.True(TestBox.shows(shot, 160, 120, Color.Red));

        box.ImageShowType = 3;
        shot = box.GetIRDrawImage();
        // In view 3, the left side shows the background, the upper left shows the visible image
        // and the centre is red, so the infrared image covers only a middle part.
        Assert.True(TestBox.shows(shot, 10, 120, box.BackColor));
        Assert.True(TestBox.shows(shot, 30, 20, Color.Lime));
        Assert.True(TestBox.shows(shot, 160, 120, Color.Red));

        box.IrTransparency = 0;
        shot = box.GetIRDrawImage();
        // With transparency 0, the visible image shows through at the centre.
        Assert.True(TestBox.shows(shot, 160, 120, Color.Lime));
    }
}
