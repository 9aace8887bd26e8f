/*
 * Renders a video component as a still image in its pixel rectangle. When FPO_Content_Image is
 * set, that image is decrypted, drawn and re-encrypted, and the video is not read. Otherwise the
 * .mp4 at Video_Path is decrypted, its first frame is written to a temporary JPEG through the
 * native GenMp4Image, the video is re-encrypted and the JPEG is drawn. Both paths are checked to
 * stay under the journal folder. The temporary names are created before either branch runs.
 */
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using MainFrame;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

using Service;

namespace Model.ComponentModel
{
     [XmlRoot("Model"), ModelName("VIDEO")]
     public class VideoModel : CommonBaseModel
     {
         /// <summary>
         /// The stdcall decorated entry "_GenMp4Image@8" reflects two 4-byte pointer arguments;
         /// strings are marshalled as UTF-16.
         /// </summary>
         [DllImport("FFmpegWrapper.dll", EntryPoint = "_GenMp4Image@8", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
         public static extern int GenMp4Image(string infilename, string outfilename);
         public bool Local_File { get; set; }

         public string Video_Path { get; set; }

         public string FPO_Content_Image { get; set; }

         public string Play_ICO_Path { get; set; }

         public bool Show_Panel { get; set; }

         public bool Auto_Play { get; set; }

         public bool Play_Loop { get; set; }

         public bool Full_Screen { get; set; }

         protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
         {
             // Video_Path must be set even when an FPO image will be drawn instead.
             if (Video_Path == null)
             {
                 throw new System.ArgumentException("组件属性值异常！");
             }
             Rect rect = ServiceFun.BoundBox2PixelRect(this.Bound_Box, fxxml.MainDpi);
             string fpoFilename = null;
             string videoFilename = null;
             // Creates an empty .tmp file now; X.tmp pairs with the JPEG name X.jpg.
             string tmpName = Path.GetTempFileName();
             string tmpFilename = Path.ChangeExtension(tmpName, ".jpg");
             if (FPO_Content_Image != null)
             {
                 fpoFilename = JournalPath + FPO_Content_Image;
                 // Checked before decryption, so no file outside the journal folder is decoded.
                 if (!IsInsideFolder(JournalPath, fpoFilename))
                 {
                     throw new System.ArgumentException("组件属性值异常！");
                 }
                 EnDecode.ResoDecode(fpoFilename, fxxml.EncryptedPluginRes);
                 try
                 {
                     ImageProcess.DrawImageFile(dc, fpoFilename, rect, Stretch.Uniform);
                 }
                 catch (System.Exception)
                 {
                     throw new System.ArgumentException("绘制组件图片失败，请检查图片文件！");
                 }
                 finally
                 {
                     EnDecode.ResoEncode(fpoFilename, fxxml.EncryptedPluginRes);
                     // In this branch only the .tmp file is removed, since no JPEG is written.
                     File.Delete(tmpName);
                 }
             }
             else
             {
                 videoFilename = JournalPath + Video_Path;
                 // Containment and existence are both checked before decryption.
                 if (!IsInsideFolder(JournalPath, videoFilename) || !File.Exists(videoFilename))
                 {
                     throw new System.ArgumentException("组件属性值异常！");
                 }
                 // Takes the last four characters: "a/clip.MP4" gives ".MP4", which passes the
                 // case-insensitive test.
                 string Extension = videoFilename.Substring(videoFilename.Length - 4, 4);
                 if (!Extension.Equals(".mp4", StringComparison.OrdinalIgnoreCase))
                 {
                     throw new FileFormatException("视频文件格式异常!只支持H264编码的mp4视频文件！");
                 }
                 EnDecode.ResoDecode(videoFilename, fxxml.EncryptedPluginRes);
                 // Writes the first frame to tmpFilename, which is drawn below.
                 VideoModel.GenMp4Image(videoFilename, tmpFilename);    
                 EnDecode.ResoEncode(videoFilename, fxxml.EncryptedPluginRes);
                 try
                 {
                     ImageProcess.DrawImageFile(dc, tmpFilename, rect, Stretch.Uniform);
                 }
                 catch (System.Exception)
                 {
                     throw new System.ArgumentException("视频文件格式异常，第一帧绘图失败!");
                 }
                 finally
                 {
                     // The temporary image and the .tmp file behind its name are removed whether
                     // drawing succeeds or fails.
                     File.Delete(tmpFilename);
                     File.Delete(tmpName);
                 }
             }

         }

         /// <summary>
         /// Full-path prefix check with a trailing backslash on the root, so sibling folders that
         /// share the base name are rejected.
         /// </summary>
         private static bool IsInsideFolder(string baseFolder, string path)
         {
             string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder.Replace("/", "\\")).TrimEnd('\\') + "\\";
             return Path.GetFullPath(path.Replace("/", "\\")).StartsWith(root, StringComparison.OrdinalIgnoreCase);
         }

     }
}
