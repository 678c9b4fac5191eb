using System.Drawing;
namespace IRImageView.DrawIRObj
{
    /// <summary>
    /// 图形上记录的点
    /// </summary>
    public class MyPoint
    {
        /// <summary>
        /// Fixed at construction. setPoint moves the point but leaves this flag as it was.
        /// </summary>
        private bool isUserAdd;//是否由用户添加

        /// <summary>
        /// 用户添加的点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public MyPoint(int x, int y) : this(x, y, true) { }

        /// <summary>
        /// 添加的点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="isUserAdd">是否由用户添加</param>
        public MyPoint(int x, int y, bool isUserAdd)
        {
            // Coordinates are set through the same method used for later moves.
            setPoint(x, y);
            this.isUserAdd = isUserAdd;
        }

        /// <summary>
        /// Setters are private, so after construction only setPoint changes the coordinates.
        /// </summary>
        public int X { get; private set; }
        public int Y { get; private set; }

        /// <summary>
        /// 设置点的坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void setPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// 转换为Point
        /// </summary>
        /// <returns></returns>
        public Point toPoint()
        {
            // Returns a new Point value. Later changes to this object do not affect it.
            return new Point(X, Y);
        }
    }
}
