/*
 * Holds an audio component's icon paths, read under root element Model and tagged AUDIO. Its page
 * render draws only the play icon into the component's pixel box.
 */
using System;
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using Service;
using System.Windows;
using System.Windows.Media;

namespace Model.ComponentModel
{
    /// <summary>
    /// 声音controlmodel类
    /// </summary>
    [ModelName("AUDIO")]
    [System.Xml.Serialization.XmlRoot("Model")]
    public class AudioModel : CommonBaseModel
    {
        /// <summary>
        /// 点击播放时的交互图标
        /// </summary>
        public string Play_Icon { get; set; }

        /// <summary>
        /// 暂停时的交互图标
        /// </summary>
        public string Pause_Icon { get; set; }

        /// <summary>
        /// 呈递组件图片
        /// </summary>
        /// <param name="dc">对象页DrawingContext</param>
        /// <param name="Exfcfilepath">模板文件路径</param>
        /// <param name="HV">当前页的竖横版ENVM</param>
        /// <param name="JournalPath">期刊临时目录</param>
        /// <param name="fxxml">生成参数</param>
        protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
        {
            //画出Play图标图片
            string jpgpath = null;
            // Only Play_Icon is drawn. Pause_Icon is never read here, and a null Play_Icon draws
            // nothing.
            if (Play_Icon != null)
            {
                jpgpath = Play_Icon;
            }
            if (jpgpath != null)
            {
                // The stored icon path is resolved against the journal folder before use.
                jpgpath = ClickPlayModel.ResolveResourcePath(JournalPath, jpgpath);
                // The bound box is converted to pixels at the run's main DPI.
                Rect boundboxrect = ServiceFun.BoundBox2PixelRect(this.Bound_Box, fxxml.MainDpi);
                //解密组件资源文件，完成后注销 
                EnDecode.ResoDecode(jpgpath, fxxml.EncryptedPluginRes);
                // ResoEncode in finally puts the resource file back in its stored form even when
                // drawing fails.
                try
                {
                    ImageProcess.DrawImageFile(dc, jpgpath, boundboxrect, Stretch.Uniform);
                }
                catch (System.Exception)
                {
                    // Any drawing error is replaced by an ArgumentException, and the first
                    // exception's details are not passed on.
                    throw new ArgumentException("绘制组件图片失败，请检查图片文件！");
                }
                finally
                {
                    //解密组件资源文件，完成后注销 
                    EnDecode.ResoEncode(jpgpath, fxxml.EncryptedPluginRes);
                }
            }
        }
    }
}
