/*
 * Video frame formats; YUY2 is 0 and the rest count up.
 */
using IRImageView;

namespace IRImageView
{
    public enum VideoDataType
    {
        YUY2=0,
        MJPE,
        H264
    }
}
