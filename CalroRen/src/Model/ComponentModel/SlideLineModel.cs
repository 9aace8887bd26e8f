/*
 * Renders a slide-line component as one still image. Only the first Node_List entry is used, and
 * only the first name in its comma-separated Image_Name. That file under the journal folder is
 * decrypted, read into a frozen bitmap, re-encrypted and drawn uniformly into the component's
 * pixel rectangle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using Service;

namespace Model.ComponentModel
{
    [XmlRoot("Model"), ModelName("SLIDELINE")]
    public class SlideLineModel : CommonBaseModel
    { 
         public string Slider_Icon_Path { get; set; }

         public string Title { get; set; }

         [XmlArray("Node_List"), XmlArrayItem("item")]
         public List<Node_List> Node_List { get; set; }

         protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
         {
             // A null or empty node list throws before any file is touched.
             if(this.Node_List==null||this.Node_List.Count==0)
             {
                 throw new System.Exception("错误信息：exfc文件中图片路径或名称或宽高属性值异常!");
             }

             string Image_Directory = this.Node_List[0].Image_Directory;
             // "a.png,b.png" gives ["a.png","b.png"], and only "a.png" is used; a name without
             // commas yields itself.
             string[] Image_Name = this.Node_List[0].Image_Name.Split(',');

             // The directory and name are joined with a backslash, but JournalPath is prepended
             // directly.
             string imagePath = JournalPath + Image_Directory + "\\" + Image_Name[0];
             if (!IsInsideFolder(JournalPath, imagePath))
             {
                 throw new System.Exception("错误信息：exfc文件中图片路径或名称或宽高属性值异常!");
             }
             EnDecode.ResoDecode(imagePath, fxxml.EncryptedPluginRes);

             BitmapImage image=new BitmapImage();
             // The file is re-encrypted in finally even when decoding throws; the bytes are read
             // into memory first.
             try
             {
                 image.BeginInit();
                 image.StreamSource = new MemoryStream(File.ReadAllBytes(imagePath));
                 image.EndInit();
                 // Freezing makes the bitmap read-only and usable from other threads.
                 image.Freeze();
             }
             finally
             {
                 EnDecode.ResoEncode(imagePath, fxxml.EncryptedPluginRes);
             }

             Rect rect = ServiceFun.BoundBox2PixelRect(this.Bound_Box, fxxml.MainDpi);
             ImageProcess.DrawImageSource(dc, image, rect, Stretch.Uniform);
         }

         private static bool IsInsideFolder(string baseFolder, string path)
         {
             string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder.Replace("/", "\\")).TrimEnd('\\') + "\\";
             return Path.GetFullPath(path.Replace("/", "\\")).StartsWith(root, StringComparison.OrdinalIgnoreCase);
         }

    }

    /// <summary>
    /// Only Image_Directory and Image_Name are read when rendering.
    /// </summary>
    [XmlRoot("Node_List")]
    public class Node_List
    {
        public string Node_Name { get; set; }
        public string Node_Value { get; set; }
        public string Image_Directory { get; set; }
        public string Image_Name { get; set; }
        public string Audio_Path { get; set; }
    }
}
