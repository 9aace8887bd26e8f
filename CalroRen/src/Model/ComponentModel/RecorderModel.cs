/*
 * Draws a recorder component as one of four embedded images, picked by Bar_Style and stretched
 * uniformly into the bound box.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Media;
namespace Model.ComponentModel
{
    [ModelName("RECORDER")]
    [XmlRoot("Model")]
    public class RecorderModel : CommonBaseModel
    {
        public string Accompaniment_Loc { get; set; }//重音
        public int Bar_Style { get; set; }//音谱条样式
        public string Modified_Speed_Folder_Loc { get; set; }//变速
        public String Modified_Speed_Audio_name { get; set; }//变速
        public string Modified_Tone_Folder_Loc { get; set; }//变调
        public String Modified_Tone_Audio_name { get; set; }//变调

        /// <summary>
        /// This array is shared by every instance, and Bar_Style indexes it, so valid values are 0
        /// to 3.
        /// </summary>
        private static readonly Bitmap[] images = new Bitmap[] { CalroRen.Resource1.Record0, CalroRen.Resource1.Record1, CalroRen.Resource1.Record2, CalroRen.Resource1.Record3 };

        //绘制一个边框叠加到内容片上
        protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, string JournalPath, GeneralModel.FXModel fxxml)
        {
            //根据Bound_Box属性绘制
            Rect drawRect = Service.ServiceFun.BoundBox2PixelRect(Bound_Box, fxxml.MainDpi);
            // A Bar_Style outside 0..3 throws IndexOutOfRangeException here, before anything is
            // drawn.
            Bitmap image = images[this.Bar_Style];
            IntPtr hBitmap = image.GetHbitmap();
            BitmapSource imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, new Int32Rect(0, 0, image.Width, image.Height), BitmapSizeOptions.FromEmptyOptions());
            // GetHbitmap hands ownership of a new GDI object to the caller, so it is freed once
            // the BitmapSource exists.
            DeleteObject(hBitmap);

            Service.ImageProcess.DrawImageSource(dc, imageSource, drawRect, Stretch.Uniform);
        }
    }
}
