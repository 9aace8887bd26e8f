/*
 * Draws two image-based components into a WPF DrawingContext. ImCmpModel draws a split view: the
 * second image fills the bound box, a leading fraction of the first image is clipped and drawn
 * over it, and an optional slider image is centred on the dividing line. FrameseqModel draws only
 * the first frame of its image list. Each image path goes through EnDecode.ResoDecode before it is
 * read, and through EnDecode.ResoEncode in a finally block, so the encode call runs whether or not
 * reading succeeds.
 */
using CalroRen.Service;
using Model.GeneralModel;
using Service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace Model.ComponentModel
{
    [System.Xml.Serialization.XmlRootAttribute("Model")]
    [ModelName("IMCMP")]
    public class ImCmpModel : CommonBaseModel
    {
        public Int32 Image_Width { get; set; }
        public Int32 Image_Height { get; set; }
        public String Image_Directory { get; set; }
        public String Image_Name { get; set; }
        public String Slider_Img_Path { get; set; }
        public String Horizontal { get; set; }
        public String Init_Ratio { get; set; }

        protected override void RenderComponentCore(System.Windows.Media.DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, String JournalPath, FXModel fxxml)
        {
            // A missing directory or names, or a negative size, throws before any file is touched.
            if (Image_Directory == null || Image_Name == null || Image_Width < 0 || Image_Height < 0)
            {
                throw new System.ArgumentException("组件属性值异常！");
            }

            String dir = Image_Directory;

            // Image_Name must hold at least two comma-separated names. Index 0 is the overlay
            // image (bi0) and index 1 is the background (bi1). With only one name, the access to
            // subImg[1] below throws IndexOutOfRangeException.
            String[] subImg = Image_Name.Split(',');
            String[] subImgPath = null;
            BitmapImage biSlider = null;
            if (Slider_Img_Path != null)
            {
                // With a slider the array has three slots, and index 2 carries the slider path
                // next to the two image paths.
                subImgPath = new String[3];
                subImgPath[2] = ClickPlayModel.ResolveResourcePath(JournalPath, Slider_Img_Path);
                EnDecode.ResoDecode(subImgPath[2], fxxml.EncryptedPluginRes);
                try
                {
                    // The whole file is copied into a byte array and the BitmapImage reads from a
                    // MemoryStream. Closing the BinaryReader also closes the FileStream, so the
                    // file is released before ResoEncode runs in finally.
                    FileStream fs = File.Open(subImgPath[2], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    BinaryReader br = new BinaryReader(fs);
                    FileInfo fi = new FileInfo(subImgPath[2]);
                    Byte[] bytes = br.ReadBytes((Int32)fi.Length);
                    br.Close();

                    biSlider = new BitmapImage();
                    biSlider.BeginInit();
                    biSlider.StreamSource = new MemoryStream(bytes);
                    biSlider.EndInit();
                }
                catch
                {
                    // Any read or decode error is rethrown as ArgumentException, and the original
                    // exception type is not kept.
                    throw new System.ArgumentException("绘制组件图片失败，请检查图片文件！");
                }
                finally
                {
                    EnDecode.ResoEncode(subImgPath[2], fxxml.EncryptedPluginRes);
                }
            }
            else
            {
                subImgPath = new String[2];
            }
            // Each name is joined to the directory with a backslash and then resolved against the
            // journal path.
            subImgPath[0] = ClickPlayModel.ResolveResourcePath(JournalPath, dir + "\\" + subImg[0]);
            subImgPath[1] = ClickPlayModel.ResolveResourcePath(JournalPath, dir + "\\" + subImg[1]);
            EnDecode.ResoDecode(subImgPath[0], fxxml.EncryptedPluginRes);
            EnDecode.ResoDecode(subImgPath[1], fxxml.EncryptedPluginRes);
            BitmapImage bi0 = null;
            BitmapImage bi1 = null;
            try
            {
                FileStream fs0 = File.Open(subImgPath[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BinaryReader br0 = new BinaryReader(fs0);
                FileInfo fi0 = new FileInfo(subImgPath[0]);
                Byte[] b0 = br0.ReadBytes((Int32)fi0.Length);
                br0.Close();

                bi0 = new BitmapImage();
                bi0.BeginInit();
                bi0.StreamSource = new MemoryStream(b0);
                bi0.EndInit();

                FileStream fs1 = File.Open(subImgPath[1], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BinaryReader br1 = new BinaryReader(fs1);
                FileInfo fi1 = new FileInfo(subImgPath[1]);
                Byte[] b1 = br1.ReadBytes((Int32)fi1.Length);
                br1.Close();

                bi1 = new BitmapImage();
                bi1.BeginInit();
                bi1.StreamSource = new MemoryStream(b1);
                bi1.EndInit();
            }
            catch
            {
                throw new System.ArgumentException("绘制组件图片失败，请检查图片文件！");
            }
            finally
            {
                EnDecode.ResoEncode(subImgPath[0], fxxml.EncryptedPluginRes);
                EnDecode.ResoEncode(subImgPath[1], fxxml.EncryptedPluginRes);
            } 




            // rect is the component's box in page pixels at the main DPI, and every draw below is
            // positioned from it.
            System.Windows.Rect rect = ServiceFun.BoundBox2PixelRect(Bound_Box, fxxml.MainDpi);

            // Horizontal defaults to true when it is absent. Only "true" or "false", in any letter
            // case, are accepted, and anything else throws.
            Boolean isHorizontal = true;
            if (Horizontal != null)
            {
                if (Horizontal.Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    isHorizontal = false;
                }
                else if (!Horizontal.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    throw new System.ArgumentException("组件Horizontal属性值异常！");
                }
            }

            //裁剪图片左侧或上侧所占比例为ratio
            double ratio = 0.5;
            if (Init_Ratio != null)
            {
                if (Convert.ToDouble(Init_Ratio) < 0 || Convert.ToDouble(Init_Ratio) > 1)
                {
                    throw new System.ArgumentException("组件ratio属性值异常！");
                }
                ratio = Convert.ToDouble(Init_Ratio);
            }
            // The two end values draw a single image with no clipping: 0 shows only the background
            // bi1, and 1 shows only bi0.
            if (ratio == 0)
            {
                ImageProcess.DrawImageSource(dc, bi1, rect, System.Windows.Media.Stretch.Uniform);
            }
            else if (ratio == 1)
            {
                ImageProcess.DrawImageSource(dc, bi0, rect, System.Windows.Media.Stretch.Uniform);
            }
            else
            {
                ImageProcess.DrawImageSource(dc, bi1, rect, System.Windows.Media.Stretch.Uniform);
                System.Windows.Rect rectClip = new System.Windows.Rect();
                // Rect is a struct, so targetRect is a copy. Shrinking it leaves rect intact for
                // placing the slider below.
                System.Windows.Rect targetRect = rect;
                if (isHorizontal)
                {
                    // rectClip is in bi0 pixels, while targetRect is in page pixels from the bound
                    // box.
                    rectClip = new System.Windows.Rect(0, 0, bi0.PixelWidth * ratio, bi0.PixelHeight);
                    targetRect.Width = targetRect.Width * ratio;
                }
                else
                {
                    rectClip = new System.Windows.Rect(0, 0, bi0.PixelWidth, bi0.PixelHeight * ratio);
                    targetRect.Height = targetRect.Height * ratio;
                }
                // Example: with ratio 0.3, a 1000-pixel-wide bi0 and a 600-pixel-wide rect, bi0 is
                // clipped to its left 300 pixels and drawn into the left 180 pixels of the box,
                // over bi1.
                BitmapSource bis = ImageProcess.ClipImage(bi0, rectClip);
                ImageProcess.DrawImageSource(dc, bis, targetRect, System.Windows.Media.Stretch.Uniform);
            }
            if (biSlider != null)
            {
                int x = 0;
                int y = 0;
                if (isHorizontal)
                {
                    // The slider is centred on the split line. Example: rect.Left 100, width 600,
                    // ratio 0.3 and a slider 41 pixels wide. 41 / 2 is integer division and gives
                    // 20, so x = (int)(100 + 180 - 20) = 260.
                    x = (int)(rect.Left + rect.Width * ratio - biSlider.PixelWidth / 2);
                    y = (int)(rect.Top + (rect.Height - biSlider.PixelHeight) / 2);
                }
                else
                {
                    x = (int)(rect.Left + (rect.Width - biSlider.PixelWidth) / 2);
                    y = (int)(rect.Top + rect.Height * ratio - biSlider.PixelHeight / 2);
                }

                // The slider is drawn at its own pixel size and is not scaled to the box.
                System.Windows.Rect rectSlider = new System.Windows.Rect(x, y, biSlider.PixelWidth, biSlider.PixelHeight);
                ImageProcess.DrawImageSource(dc, biSlider, rectSlider, System.Windows.Media.Stretch.Uniform);
            }
        }
    }

    [ModelName("FRAMESEQ")]
    [System.Xml.Serialization.XmlRootAttribute("Model")]
    public class FrameseqModel : CommonBaseModel
    {
        public Int32 Image_Width { get; set; }
        public Int32 Image_Height { get; set; }
        public String Image_Directory { get; set; }
        public Int32 Image_Num { get; set; }
        public String Image_Name { get; set; }
        public String Auto_Play { get; set; }
        public Double Delay_Time { get; set; }
        public String Speed { get; set; }
        public String Allow_Tap { get; set; }
        public String Allow_Swipe { get; set; }
        public String Reverse_Image_Order { get; set; }
        public String Loop { get; set; }

        protected override void RenderComponentCore(System.Windows.Media.DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, String JournalPath, FXModel fxxml)
        {

            // Nothing is checked here, so a null Image_Name throws NullReferenceException at
            // Split.
            String dir = Image_Directory;
            String[] subImg = Image_Name.Split(',');
            // Only the first comma-separated name is drawn, as a still frame. Image_Num,
            // Auto_Play, Speed and the other playback fields are not read by this method.
            String subImgPath = ClickPlayModel.ResolveResourcePath(JournalPath, dir + "\\" + subImg[0]);
            System.Windows.Rect rect = ServiceFun.BoundBox2PixelRect(Bound_Box, fxxml.MainDpi);
            EnDecode.ResoDecode(subImgPath, fxxml.EncryptedPluginRes);
            try
            {
                ImageProcess.DrawImageFile(dc, subImgPath, rect, System.Windows.Media.Stretch.Uniform);
            }
            catch
            {
                throw new System.ArgumentException("绘制组件图片失败，请检查图片文件！");
            }
            finally
            {
                EnDecode.ResoEncode(subImgPath, fxxml.EncryptedPluginRes);
            }
        }
    }
    /// <summary>
    /// Holds three lists as public fields, and each is null until a caller assigns it.
    /// </summary>
    public class ComponentImgResult
    {
        public List<ExfcImagesModel> ExfcImageList;
        public List<ExfcImagesModel> ExfcLogoImageList;
        public List<String> TempImageList;
    }
}
