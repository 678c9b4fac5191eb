/*
 * A holder for a region's temperature readings. It carries the max, min and average values, the
 * positions of the max and min, and display flags that start out true. It also holds the numeric
 * settings Eess, Dist, Offset, Env, Humid and Reflec. There is no logic; every property reads and
 * writes its own backing field.
 */
using System.Drawing;

namespace IRImageView.DrawIRObj
{
    public class Ir_Temp_obj
    {

        float maxTemp;

        public float MaxTemp
        {
            get { return maxTemp; }
            set { maxTemp = value; }
        }
        float minTemp;

        public float MinTemp
        {
            get { return minTemp; }
            set { minTemp = value; }
        }
        float avgTemp;

        public float AvgTemp
        {
            get { return avgTemp; }
            set { avgTemp = value; }
        }
        /// <summary>
        /// All three value flags start true, so max, min and average all show until a caller
        /// switches one off.
        /// </summary>
        bool showMax = true;

        public bool ShowMaxTemp
        {
            get { return showMax; }
            set { showMax = value; }
        }
        bool showMin = true;

        public bool ShowMinTemp
        {
            get { return showMin; }
            set { showMin = value; }
        }
        bool showAvg = true;

        public bool ShowAvgTemp
        {
            get { return showAvg; }
            set { showAvg = value; }
        }
        /// <summary>
        /// Positions are PointF here, while RectMaxMinObj stores integer Point positions.
        /// </summary>
        PointF maxTempPoint;

        public PointF MaxTempPoint
        {
            get { return maxTempPoint; }
            set { maxTempPoint = value; }
        }
        PointF minTempPoint;

        public PointF MinTempPoint
        {
            get { return minTempPoint; }
            set { minTempPoint = value; }
        }
        /// <summary>
        /// The Eess property reads and writes the field eiss.
        /// </summary>
        float eiss;

        public float Eess
        {
            get { return eiss; }
            set { eiss = value; }
        }
        float dist;

        public float Dist
        {
            get { return dist; }
            set { dist = value; }
        }
        float offset;

        public float Offset
        {
            get { return offset; }
            set { offset = value; }
        }
        float env;

        public float Env
        {
            get { return env; }
            set { env = value; }
        }
        float humid;

        public float Humid
        {
            get { return humid; }
            set { humid = value; }
        }
        float reflec;

        public float Reflec
        {
            get { return reflec; }
            set { reflec = value; }
        }


        /// <summary>
        /// ShowMark starts true, like the value flags.
        /// </summary>
        bool showMark = true;

        public bool ShowMark
        {
            get { return showMark; }
            set { showMark = value; }
        }
    }
}
