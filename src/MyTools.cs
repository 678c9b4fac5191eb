/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace IRImageView
{
    public class MyTools
    {
        public MyTools()
        {
        }
    }
}
