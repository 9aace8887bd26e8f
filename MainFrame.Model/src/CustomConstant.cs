/*
 * Gives fixed lower and upper page scale bounds, 0.3 and 2, read as static properties.
 */
namespace MainFrame.Model
{
    public class CustomConstant
    {
        public static double MaxPageScale
        {
            get
            {
                return 2;
            }
        }

        public static double MinPageScale
        {
            get
            {
                return 0.3;
            }
        }
    }
}
