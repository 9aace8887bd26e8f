using System;
using System.IO;
using System.Windows;

namespace Service
{
    public static class ServiceFun
    {
        /// <summary>
        /// A file name is valid when it is not empty and holds no character that file names
        /// forbid.
        /// </summary>
        public static bool IsFileNameValid(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// A box holds x, y, width and height in points (1/72 inch), e.g. "[10,20,300,200]"; the
        /// rect is in pixels at dpi, so 72 points at 144 dpi give 144 pixels.
        /// </summary>
        public static Rect BoundBox2PixelRect(string boundBox, int dpi)
        {
            string[] values = boundBox.Split(new char[] { '[', ']', '{', '}', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double scale = dpi / 72.0;
            return new Rect(Convert.ToDouble(values[0]) * scale, Convert.ToDouble(values[1]) * scale,
                            Convert.ToDouble(values[2]) * scale, Convert.ToDouble(values[3]) * scale);
        }
    }
}
