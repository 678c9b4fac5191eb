/*
 * Pairs a PointSelectType with an index. Both are set once in the constructor and exposed
 * read-only, so an instance never changes.
 */
namespace IRImageView.DrawIRObj
{
    public enum PointSelectType
    {
        None,
        Move,
        Point,
    }

    public class MouseSelectType
    {
        PointSelectType selectType;


        public PointSelectType SelectType
        {
            get { return selectType; }
        }
        int pointIndex;

        public int PointIndex
        {
            get { return pointIndex; }
        }
        /// <summary>
        /// Any int is accepted as the index; there is no range check against a point count.
        /// </summary>
        public MouseSelectType(PointSelectType selectType, int pointIndex)
        {
            this.selectType = selectType;
            this.pointIndex = pointIndex;
        }
    }
}
