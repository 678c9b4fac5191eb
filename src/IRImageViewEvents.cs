/*
 * Declares the enums for temperature unit, which shapes to show, shape kinds and text placement.
 */
using IRImageView.DrawIRObj;
using System.Drawing;

namespace IRImageView
{
    #region 显示方式

    public enum TempType
    {
        /// <summary>
        /// 摄氏度：℃
        /// </summary>
        C = 0x00,

        /// <summary>
        /// 华氏度 ： ℉
        /// </summary>
        F = 0x01,

        K = 0x02


    };

    public enum IRObjShowType
    {
        None = 0x00,
        All = 0x01,
        Point = 0x02,
        Line = 0x03,
        Rect = 0x04,
        PointToPoint = 0x05
    }
    /// <summary>
    /// The numbering differs from IRObjShowType: Point is 0x01 here and 0x02 there. A numeric cast
    /// between the two enums therefore lands on a different member.
    /// </summary>
    public enum IRObjType
    {
        None = 0x00,
        Point = 0x01,
        Line = 0x02,
        Rect = 0x03,
        PointToPoint = 0x04,
        MulLine = 0x05
    }
    public enum DrawTextShowType
    {
        None = 0x00,
        LeftTop = 0x01,
        RightTop = 0x02
    }
    #endregion
}
