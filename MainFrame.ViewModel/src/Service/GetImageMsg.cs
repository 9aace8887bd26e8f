using System.Drawing;
using System.Drawing.Imaging;

namespace MainFrame.Service
{
    public class GetImageMsg
    {
        /// <summary>
        /// Writes a white JPEG of w x h pixels to path, the background of a page that has no image.
        /// </summary>
        public static void CreatWhiteImg(string path, int w, int h)
        {
            using (Bitmap bitmap = new Bitmap(w, h))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                }
                bitmap.Save(path, ImageFormat.Jpeg);
            }
        }
    }
}
