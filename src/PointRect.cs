/*
 * Declares internal mouse-phase states and the hit-test result set by the shapes.
 */
namespace IRImageView
{
    internal enum MouseType
    {
        //无鼠标事件
        None,
        //鼠标按下
        Down,
        //鼠标抬起
        Up,
        //鼠标移动
        Move,
    };
    public enum PointRect
    {
        None,
        Move,
        /// <summary>
        /// Rectangles use Point1 to Point4 for top-left, top-right, bottom-left and bottom-right
        /// corners; lines use Point1 and Point2 for start and end.
        /// </summary>
        Point1,
        Point2,
        Point3,
        Point4,
        PointRecLeft,
        PointRecRight,
        PointRecTop,
        PointRecBottom
    }
}
