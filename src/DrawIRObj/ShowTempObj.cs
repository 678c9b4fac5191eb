/*
 * Holds a temperature as display text plus the float mouse coordinates it belongs to.
 */
namespace IRImageView.DrawIRObj
{
    public class ShowTempObj
    {
        string mousetemp;

        public string MouseTemp
        {
            get { return mousetemp; }
            set { mousetemp = value; }
        }
        public float MouseX { get; set; }
        public float MouseY { get; set; }
    }
}
