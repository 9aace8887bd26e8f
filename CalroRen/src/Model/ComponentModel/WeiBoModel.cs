/*
 * Draws a WEIBO component's share image. Only when the type is WEIBO_TALK and both the box string
 * and the image path are set, it converts the box to a pixel rectangle at the main DPI, resolves
 * the image path against the journal path and draws the file uniformly fitted into that rectangle.
 * Any other type, or a missing value, draws nothing.
 */
using Model.GeneralModel;
using Service;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Model.ComponentModel.EnumConstants;

namespace Model.ComponentModel
{
    [XmlRoot("Model")]
    [ModelName("WEIBO")]
    public class WeiBoModel:CommonBaseModel
    {
        public string WeiBo_Type { get; set; }

        public string WeiBo_Info { get; set; }

        public string Share_Func_Box { get; set; }

        public string Share_Func_Img_Path { get; set; }

        public string Share_Default_Message { get; set; }

        protected override void RenderComponentCore(DrawingContext dc,string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
        {
            if (Share_Func_Img_Path != null && Share_Func_Box != null && WeiBo_Type == "WEIBO_TALK")
            {
                Rect rect = ServiceFun.BoundBox2PixelRect(Share_Func_Box, fxxml.MainDpi);
                string imagefilepath = ClickPlayModel.ResolveResourcePath(JournalPath, Share_Func_Img_Path);
                // ResoDecode runs on the file before drawing and ResoEncode runs in the finally
                // block, so the encode step happens whether drawing succeeds or throws.
                EnDecode.ResoDecode(imagefilepath, fxxml.EncryptedPluginRes);
                try
                {
                    dc.DrawImageFile(imagefilepath, rect, Stretch.Uniform);
                }
                catch (System.Exception ex)
                {
                    throw new System.ArgumentException("绘制组件图片失败，请检查图片文件！");
                }
                finally
                {
                    EnDecode.ResoEncode(imagefilepath, fxxml.EncryptedPluginRes);
                }
            }
        }
    }
}
