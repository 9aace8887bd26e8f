/*
 * Draws a PPT component as one still image: the file named by FPO_Content_Image, or else ppt0.JPG
 * in the PPT_PACKAGE_Loc folder, both relative to the journal folder. The path is checked to stay
 * inside that folder. The file is then decrypted in place, read fully into a frozen BitmapImage
 * and encrypted again before the image is drawn uniformly into the bound box.
 */
using System;
using System.Xml.Serialization;

namespace Model.ComponentModel
{
    [XmlRoot("Model")]
    [ModelName("PPT")]
    public class PPTModel : CommonBaseModel
    {
        public string PPT_PACKAGE_Loc { get; set; }
        public string FPO_Content_Image { get; set; }

        protected override void RenderComponentCore(System.Windows.Media.DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, string JournalPath, GeneralModel.FXModel fxxml)
        {
            // Only null counts as missing here.
            if (FPO_Content_Image == null && PPT_PACKAGE_Loc == null)
            {
                throw new Exception("错误信息：exfc文件中图片路径或名称或宽高属性值异常!");
            }
            string imageName;
            if (FPO_Content_Image == null)
            {
                //读取第一页ppt幻灯片图片
                 imageName = PPT_PACKAGE_Loc + @"/ppt0.JPG";
            }
            else
            {
                //读取FPO_Content_Image节点中的对象
                imageName = FPO_Content_Image;
            }
            //绝对路径
            var picFilePath = JournalPath + imageName;
            // Rejects names whose resolved path leaves the journal folder, such as ones climbing
            // out with .. segments.
            if (!IsInsideFolder(JournalPath, picFilePath))
            {
                throw new Exception("错误信息：exfc文件中图片路径或名称或宽高属性值异常!");
            }
            //解密
            Service.EnDecode.ResoDecode(picFilePath, fxxml.EncryptedPluginRes);
            //生成源图片对象
            System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            // The finally block re-encrypts the file even when decoding throws, so the file does
            // not stay decrypted on disk.
            try
            {
                bitmapImage.BeginInit();
                //避免使用UriSource，确保读取已解密的图片文件。
                bitmapImage.StreamSource = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(picFilePath));
                bitmapImage.EndInit();
                bitmapImage.Freeze();//避免内存泄漏
            }
            finally
            {
                //加密
                Service.EnDecode.ResoEncode(picFilePath, fxxml.EncryptedPluginRes);
            }
            //转换镜像xml绘制区域，并绘制。
            System.Windows.Rect drawRect = Service.ServiceFun.BoundBox2PixelRect(Bound_Box,fxxml.MainDpi);
            //绘制    
            Service.ImageProcess.DrawImageSource(dc,bitmapImage, drawRect, System.Windows.Media.Stretch.Uniform);

        }

        /// <summary>
        /// Both paths are made absolute, and the base gets exactly one trailing separator, so
        /// "C:\j" accepts "C:\j\a.jpg" but not "C:\jx\a.jpg". An empty base means the current
        /// directory, and case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string filePath)
        {
            string baseFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            string fileFull = System.IO.Path.GetFullPath(filePath);
            return fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
    }
}
