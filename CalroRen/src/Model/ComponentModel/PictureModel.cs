/*
 * Holds the picture component renderer and small XML packet types. PictureModel resolves Image_Loc
 * against the journal path, decodes the file, draws it scaled to fit inside the bound box, and
 * re-encodes it in a finally block. ItemData, StatGraphItemModel and ImageModel only carry
 * deserialized values and contain no logic.
 */
using CalroRen.Service;
using Model.GeneralModel;
using Service;
using System;
using System.Collections.Generic;
using System.Media;

namespace Model.ComponentModel
{
    /// <summary>图片组件
    /// 
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("Model")]
    [ModelName("PICTURE")]
    public class PictureModel : CommonBaseModel
    {
        public String Image_Loc { get; set; }

        protected override void RenderComponentCore(System.Windows.Media.DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, String JournalPath, FXModel fxxml)
        {
            String ImagePath = ClickPlayModel.ResolveResourcePath(JournalPath, Image_Loc);
            System.Windows.Rect rect = ServiceFun.BoundBox2PixelRect(Bound_Box, fxxml.MainDpi);
            // ResoDecode runs before the try block, so the ResoEncode in finally is paired only
            // with a decode call that returned normally.
            EnDecode.ResoDecode(ImagePath, fxxml.EncryptedPluginRes);
            try
            {
                ImageProcess.DrawImageFile(dc, ImagePath, rect, System.Windows.Media.Stretch.Uniform);
            }
            catch
            {
                throw new System.ArgumentException("绘制组件图片失败，请检查图片文件！");
            }
            finally {
                EnDecode.ResoEncode(ImagePath, fxxml.EncryptedPluginRes);
            }
        }
    }


    //统计图元素packet
    #region Stat_graph_item Packet
    [System.Xml.Serialization.XmlRootAttribute("Data")]
    public class ItemData
    {
        public string DataKey { get; set; }
        public double DataVal { get; set; }
    }
    /// <summary>统计图元素Packet class
    /// 
    /// </summary>
    public class StatGraphItemModel
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public string ItemColor { get; set; }
        public String Note { get; set; }
        /// <summary>
        /// In XML this list is a Data element with one item child per ItemData.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        [System.Xml.Serialization.XmlArray("Data")]
        public List<ItemData> ItemDatas { get; set; }
    }
    #endregion

    //动画图元素packet
    #region Image packet
    [System.Xml.Serialization.XmlRootAttribute("Animation_Array")]
    public class ImageModel
    {
        public String Animation_Event { get; set; }
        public String Animation_Action_Type { get; set; }
        public int Animation_ID { get; set; }
    }
    #endregion

}
