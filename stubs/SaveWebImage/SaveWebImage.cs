// Stands in for the browser engine that loads a web page and captures it as a bitmap (not to be
// had here). Compiled into CalroRen as Service.SaveWebImage: it loads nothing and returns a blank
// white page of the asked size (GetHtmlImage: a 1024 by 768 browser window).
using System;
using System.Drawing;

namespace Service
{
    public static class SaveWebImage
    {
        private const int PageWidth = 1024;
        private const int PageHeight = 768;

        /// <summary>
        /// Captures the page at uri, waiting at most wait seconds; width and height are the
        /// capture's size.
        /// </summary>
        public static Bitmap GetHtmlImage(Uri uri, int wait, out int width, out int height)
        {
            width = PageWidth;
            height = PageHeight;
            return BlankPage(width, height);
        }

        /// <summary>
        /// Captures the quiz page at uri in a width by height window, waiting at most wait seconds.
        /// </summary>
        public static Bitmap GetQuizHtmlImage(Uri uri, int wait, int height, int width)
        {
            return BlankPage(width, height);
        }

        private static Bitmap BlankPage(int width, int height)
        {
            Bitmap page = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
            }
            return page;
        }
    }
}
