/*
 * Draws the map component as a fixed bundled picture. The Map_Type string and the page orientation
 * pick one of four bitmaps from the Resource1 resources, and the latitude, longitude, region and
 * annotation fields play no part in drawing. The System.Drawing bitmap is turned into a WPF
 * BitmapSource through a GDI handle. It is then drawn with UniformToFill, which covers the whole
 * bound box and crops whatever overflows.
 */
using CalroRen.Service;
using Model.GeneralModel;
using Service;
using System;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media;
namespace Model.ComponentModel
{
    /// <summary>地图组件
    /// 
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("Model")]
    [ModelName("MAP")]
    public class MapModel:CommonBaseModel
    {
        public string Map_Type { get; set; }
        public double Center_Latitude { get; set; }
        public double Center_Longitude { get; set; }
        public double Region_Size_In_KM { get; set; }
        public string Annotation_Text { get; set; }
        public string Annotation_Image { get; set; }

        protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, String JournalPath, FXModel fxxml)
        {
            // Map_Type is matched case-sensitively, so null or any other spelling throws before a
            // bitmap is chosen.
            if (Map_Type != "STANDARD" && Map_Type != "SATELLITE")
            {
                throw new ArgumentException("组件属性值异常！");
            }

            Bitmap mapBitmap = null;
            if (Map_Type == "STANDARD")
            {
                // Any orientation other than H takes the vertical bitmap.
                if (HV == EnumConstants.enumPageOrientation.H)
                {
                    mapBitmap = CalroRen.Resource1.Hstandard;
                }
                else
                {
                    mapBitmap = CalroRen.Resource1.Vstandard;
                }
            }
            else if (Map_Type == "SATELLITE")
            {
                if (HV == EnumConstants.enumPageOrientation.H)
                {
                    mapBitmap = CalroRen.Resource1.Hsatellite;
                }
                else
                {
                    mapBitmap = CalroRen.Resource1.Vsatellite;
                }
            }
            IntPtr hBitmap = mapBitmap.GetHbitmap();
            BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // The handle is released straight after the BitmapSource has been built from it.
            DeleteObject(hBitmap);
            Rect rect = ServiceFun.BoundBox2PixelRect(Bound_Box, fxxml.MainDpi);
            ImageProcess.DrawImageSource(dc, bs, rect, Stretch.UniformToFill);
        }
    }
}
