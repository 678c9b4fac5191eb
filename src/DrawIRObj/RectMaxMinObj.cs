/*
 * Auto-property holder for max, min and mid temperatures, their integer positions, and show flags
 * that default to false.
 */
using System.Drawing;
namespace IRImageView.DrawIRObj
{
    public class RectMaxMinObj
    {
        public float MaxTemp { get; set; }
        public float MinTemp { get; set; }
        public float MidTemp { get; set; }
        public Point MaxTempPoint { get; set; }
        public Point MinTempPoint { get; set; }
        public Point MidTempPoint { get; set; }
        public bool ShowMaxTemp { get; set; }
        public bool ShowMinTemp { get; set; }
        public bool ShowMidTemp { get; set; }
    }
}
