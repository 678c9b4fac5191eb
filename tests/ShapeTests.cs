/*
 * Tests each drawing object's sample pixels and its hit test, the report of which handle or body
 * lies under a point.
 */
using System.Drawing;
using IRImageView;
using IRImageView.DrawIRObj;
using Xunit;

/// <summary>
/// 测温取样用的像素集合和命中测试
/// </summary>
public class ShapeTests
{
    /// <summary>
    /// 命中测试报告的选中点；命中与否要和它是否为 None 一致
    /// </summary>
    private static PointRect hit(IRDrawBaseObj obj, float x, float y)
    {
        bool contained = obj.isContainsPoint(x, y);
        // A hit must agree with PointRect: a hit is never reported with None, and a miss never
        // leaves a handle set.
        Assert.Equal(obj.PointRect != PointRect.None, contained);
        return obj.PointRect;
    }

    [Fact]
    public void PointIsOnePixelAndHitWithinItsDot()
    {
        IRPointObj point = new IRPointObj();
        point.setPoint(10, 20);

        Assert.Equal(new[] { new PointF(10, 20) }, point.getAllPoint());
        // (11,21) is one pixel off, inside the dot, while (15,20) is five away and misses.
        Assert.Equal(PointRect.Move, hit(point, 11, 21));
        Assert.Equal(PointRect.None, hit(point, 15, 20));
    }

    [Fact]
    public void LineTakesOnePixelPerStepOfItsLongerSide()
    {
        IRLineObj line = new IRLineObj();
        line.setLine(0, 0, 4, 2);
        // The longer side runs 4 in x, giving 5 samples. The y value steps by 0.5 and keeps its
        // fraction.
        Assert.Equal(new[] { new PointF(0, 0), new PointF(1, 0.5f), new PointF(2, 1), new PointF(3, 1.5f), new PointF(4, 2) }, line.getAllPoint());

        line.setLine(0, 20, 0, 0);
        Assert.Equal(21, line.getAllPoint().Count);
        // The start (0,20) is Point1, so (1,1), near the end (0,0), hits Point2.
        Assert.Equal(PointRect.Point2, hit(line, 1, 1));
        Assert.Equal(PointRect.Point1, hit(line, 1, 19));
        Assert.Equal(PointRect.Move, hit(line, 1, 10));
        Assert.Equal(PointRect.None, hit(line, 5, 10));
    }

    [Fact]
    public void RectTakesEveryPixelWithCornersInEitherOrder()
    {
        IRRectObj rect = new IRRectObj();
        rect.setRect(5, 4, 2, 1);
        var points = rect.getAllPoint();
        // The corners are given in reverse but are sorted, so x and y run 2..5 and 1..4: 4x4 = 16
        // samples that include both corners.
        Assert.Equal(16, points.Count);
        Assert.Contains(new PointF(2, 1), points);
        Assert.Contains(new PointF(5, 4), points);

        rect.setRect(30, 30, 10, 10);
        var hits = new[] { new PointF(10, 10), new PointF(30, 10), new PointF(10, 30), new PointF(30, 30), new PointF(10, 20), new PointF(20, 10), new PointF(30, 20), new PointF(20, 30), new PointF(20, 20), new PointF(40, 20) };
        // After the corners are sorted, Point1 is top-left, Point2 top-right, Point3 bottom-left
        // and Point4 bottom-right. Edge midpoints hit the side handles, and (40,20) lies outside.
        var expected = new[] { PointRect.Point1, PointRect.Point2, PointRect.Point3, PointRect.Point4, PointRect.PointRecLeft, PointRect.PointRecTop, PointRect.PointRecRight, PointRect.PointRecBottom, PointRect.Move, PointRect.None };
        for (int i = 0; i < hits.Length; i++)
            Assert.Equal(expected[i], hit(rect, hits[i].X, hits[i].Y));
    }

    [Fact]
    public void PointToPointSamplesItsTwoEndsAndIsHitAlongItsLine()
    {
        IRPointToPointObj ptp = new IRPointToPointObj();
        ptp.setLine(0, 0, 20, 0);

        // Only the two end pixels are sampled, not the pixels between them.
        Assert.Equal(new[] { new PointF(0, 0), new PointF(20, 0) }, ptp.getAllPoint());
        Assert.Equal(PointRect.Point2, hit(ptp, 19, 1));
        Assert.Equal(PointRect.Move, hit(ptp, 10, 1));
        Assert.Equal(PointRect.None, hit(ptp, 10, 6));
    }

    [Fact]
    public void MulLineTakesThePixelsOfEachSegmentAndIsHitAlongThem()
    {
        IRMulLineObj mulLine = new IRMulLineObj();
        mulLine.addPoint(0, 0);
        mulLine.addPoint(10, 0);
        mulLine.addPoint(10, 10);

        var points = mulLine.getAllPoint();
        // Each 10-long segment gives 11 samples, and the shared vertex (10,0) is counted in both
        // segments: 11 + 11 = 22.
        Assert.Equal(22, points.Count);
        Assert.Contains(new PointF(5, 0), points);
        Assert.Contains(new PointF(10, 5), points);

        Assert.Equal(PointRect.Move, hit(mulLine, 5, 1));
        Assert.Equal(PointRect.Move, hit(mulLine, 11, 5));
        // (5,8) lies inside the bend but is not near either segment, so it misses.
        Assert.Equal(PointRect.None, hit(mulLine, 5, 8));
    }
}
