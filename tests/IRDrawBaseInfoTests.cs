/*
 * Checks IRDrawBaseInfo's pixel set, hit test and point moves. Every test starts from a square
 * built from four user-added vertices.
 */
using System.Drawing;
using IRImageView;
using IRImageView.DrawIRObj;
using Xunit;

public class IRDrawBaseInfoTests
{
    /// <summary>
    /// 用户添加的四个点 (10,10) (20,10) (20,20) (10,20) 组成的正方形
    /// </summary>
    private static IRDrawBaseInfo square()
    {
        IRDrawBaseInfo info = new IRDrawBaseInfo(IRObjType.Rect, 4);
        info.addMyPoint(10, 10);
        info.addMyPoint(20, 10);
        info.addMyPoint(20, 20);
        info.addMyPoint(10, 20);
        return info;
    }

    private static string hit(IRDrawBaseInfo info, int x, int y)
    {
        MouseSelectType select = info.isContainsPoint(x, y);
        // Joins the hit result into "SelectType PointIndex" so each assertion compares one string.
        return select.SelectType + " " + select.PointIndex;
    }

    [Fact]
    public void PixelSetOfASquareHoldsItsInsideAndEdges()
    {
        var points = square().getAllPoint();

        // A count of 100 is a 10 by 10 block. With (10,10) and (19,19) both inside, x and y run
        // from 10 to 19, so the edges at 20 are left out.
        Assert.Equal(100, points.Count);
        Assert.Contains(new Point(10, 10), points);
        Assert.Contains(new Point(15, 15), points);
        Assert.Contains(new Point(19, 19), points);
        Assert.DoesNotContain(new Point(25, 15), points);
    }

    [Fact]
    public void HitTestTellsVertexInsideAndOutside()
    {
        IRDrawBaseInfo info = square();

        Assert.Equal("Point 0", hit(info, 10, 10));
        Assert.Equal("Point 2", hit(info, 20, 20));
        // An inside hit reports Move with index 1000, and a miss reports None with -99.
        Assert.Equal("Move 1000", hit(info, 15, 15));
        Assert.Equal("None -99", hit(info, 30, 30));
    }

    [Fact]
    public void UserPointsMoveTogetherOrOneByIndex()
    {
        IRDrawBaseInfo info = square();

        // Shifting every user point by 10 in x puts the square at 20..30, so (15,15) now misses
        // and (25,15) is inside.
        info.moveUserPoint(10, 0);
        Assert.Equal("None -99", hit(info, 15, 15));
        Assert.Equal("Move 1000", hit(info, 25, 15));

        Assert.True(info.updateUserPoint(2, 40, 40));
        Assert.Equal("Point 2", hit(info, 40, 40));
        // Index 4 is past the four vertices, so the update is refused.
        Assert.False(info.updateUserPoint(4, 0, 0));
    }
}
