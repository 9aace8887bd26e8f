/*
 * Supplies a fixed thumbnail width of 200 to callers.
 */
namespace MainFrame.ViewModel
{
    public class Constant
    {
        public static double ThumbNailWidth
        {
            get { return 200; }
        }
    }
}
