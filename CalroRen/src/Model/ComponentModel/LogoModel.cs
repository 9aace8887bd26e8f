using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using Service;

namespace Model.ComponentModel
{
    /// <summary>
    /// Draws a component's logo over it: the picture at Logo_Loc, fitted with its aspect ratio
    /// into Logo_Scale times the component's Bound_Box, and placed in the box by Logo_Pos.
    /// </summary>
    public class LogoModel
    {
        /// <summary>
        /// Logo_Loc is joined to JournalPath by plain concatenation, as the component resources
        /// are, and decoded around the drawing like them.
        /// </summary>
        public void RenderLogo(DrawingContext dc, string Exfcfilepath, CommonBaseModel component, string JournalPath, FXModel fxxml)
        {
            string logoPath = ClickPlayModel.ResolveResourcePath(JournalPath, component.Logo_Loc);
            Rect box = ServiceFun.BoundBox2PixelRect(component.Bound_Box, fxxml.MainDpi);
            BitmapImage logo = new BitmapImage();
            EnDecode.ResoDecode(logoPath, fxxml.EncryptedLogo);
            try
            {
                logo.BeginInit();
                logo.StreamSource = new MemoryStream(File.ReadAllBytes(logoPath));
                logo.EndInit();
                logo.Freeze();
            }
            finally
            {
                EnDecode.ResoEncode(logoPath, fxxml.EncryptedLogo);
            }

            double width = box.Width * component.Logo_Scale;
            double height = box.Height * component.Logo_Scale;
            if (logo.PixelWidth / (double)logo.PixelHeight >= width / height)
            {
                height = width * logo.PixelHeight / logo.PixelWidth;
            }
            else
            {
                width = height * logo.PixelWidth / logo.PixelHeight;
            }

            Rect rect = new Rect(box.Left + (box.Width - width) / 2, box.Top + (box.Height - height) / 2, width, height);
            switch (component.Logo_Pos)
            {
                case LogoPos.LEFT_UPPER:
                    rect.X = box.Left;
                    rect.Y = box.Top;
                    break;
                case LogoPos.LEFT_DOWN:
                    rect.X = box.Left;
                    rect.Y = box.Bottom - height;
                    break;
                case LogoPos.RIGHT_UPPER:
                    rect.X = box.Right - width;
                    rect.Y = box.Top;
                    break;
                case LogoPos.RIGHT_DOWN:
                    rect.X = box.Right - width;
                    rect.Y = box.Bottom - height;
                    break;
            }
            dc.DrawImage(logo, rect);
        }
    }
}
