using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using MainFrame;
using System.IO;
using System.Xml.Serialization;
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using Service;
using System.Windows.Threading;

namespace Model.ComponentModel
{
    [ModelName("REPEATER")]
    [XmlRoot("Model")]
    public class RepeaterModel : CommonBaseModel
    {
        public string File_Type
        { get; set; }

        public string Main_File_Loc
        { get; set; }

        public string Alternate_File_Loc
        { get; set; }

        protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
        {
            Bitmap icon = null;
            Rect rect = ServiceFun.BoundBox2PixelRect(this.Bound_Box, fxxml.MainDpi);
            // string.Equals is ordinal and case-sensitive here, so "audio" reaches the final else
            // and throws.
            if (string.Equals(File_Type, "AUDIO"))
            {
                // A set Alternate_File_Loc selects the Repeater icon; null selects
                // RepeaterWithoutSwitch.
                icon = (this.Alternate_File_Loc != null)
                    ? CalroRen.Resource1.Repeater
                    : CalroRen.Resource1.RepeaterWithoutSwitch;
                // The GDI bitmap handle is released with DeleteObject once the BitmapSource has
                // been built from it.
                IntPtr hBitmap = icon.GetHbitmap();
                var source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                new Int32Rect(0, 0, icon.Width, icon.Height),
                BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
                ImageProcess.DrawImageSource(dc, source, rect, Stretch.Uniform);
            }
            else if (string.Equals(File_Type, "VIDEO"))
            {
                // Path.Combine with one argument returns it unchanged, so this is JournalPath +
                // Main_File_Loc with slashes turned into backslashes.
                string videoPath = Path.Combine(JournalPath + this.Main_File_Loc).Replace("/", "\\");
                // Checked before decryption, so nothing outside the journal folder is decoded.
                if (!IsInsideFolder(JournalPath, videoPath))
                {
                    throw new System.Exception("错误信息：找不到视频资源!");
                }
                EnDecode.ResoDecode(videoPath, fxxml.EncryptedPluginRes);
                // Encrypted again in finally, even when a check, the extraction or drawing throws.
                try
                {
                    if (!File.Exists(videoPath))
                    {
                        throw new System.Exception("错误信息：找不到视频资源!");
                    }
                    // Compared case-insensitively: "clip.MP4" passes, "clip.mov" throws.
                    if (!Path.GetExtension(videoPath).Equals(".mp4", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new System.Exception("错误信息：视频文件格式异常!只支持H264编码的mp4视频文件！");
                    }
                    // GetTempFileName creates an empty .tmp file; the JPEG uses the same name with
                    // .jpg, so X.tmp pairs with X.jpg.
                    string tmpName = Path.GetTempFileName();
                    string tmpFilename = Path.ChangeExtension(tmpName, ".jpg");
                    // A nonzero result code means no frame was extracted.
                    int ResultCode = ComponentParser.GenMp4Image(videoPath, tmpFilename);
                    if (ResultCode != 0)
                    {
                        throw new System.Exception("错误信息：视频文件格式异常，提取第一帧图像失败!");
                    }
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
                        // The temporary image and the .tmp file behind its name are deleted
                        // whether drawing succeeds or fails.
                        File.Delete(tmpFilename);
                        File.Delete(tmpName);
                    }
                }
                finally
                {
                    // Runs after the inner finally, so the temporary files are already gone when
                    // the video is re-encrypted.
                    EnDecode.ResoEncode(videoPath, fxxml.EncryptedPluginRes);
                }
            }
            else 
            {
                throw new System.Exception("错误信息：录音类型属性值异常!");
            }
        }

        /// <summary>
        /// Same full-path prefix check as the other component models, with a trailing backslash on
        /// the root.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder.Replace("/", "\\")).TrimEnd('\\') + "\\";
            return Path.GetFullPath(path.Replace("/", "\\")).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
