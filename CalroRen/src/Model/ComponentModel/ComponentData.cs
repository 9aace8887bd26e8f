using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;

namespace Model.ComponentModel
{
    #region 全景画面组件
    /// <summary>
    /// 全景画面组件
    /// </summary>
    [XmlRoot("Model")]
    [ModelName("PANOR")]
    public class PanorModel : CommonBaseModel
    {
        /// <summary>
        /// 图片宽度
        /// 1024
        /// </summary>
        public int Image_Width { get; set; }
        /// <summary>
        /// 图片高度
        /// 168
        /// </summary>
        public int Image_Height { get; set; }

        /// <summary>
        /// 图片路径
        /// CN2013-44/pages/001/001-002/Components/IDE_00012.bmp
        /// </summary>
        public string Image_Direction { get; set; }
        /// <summary>
        /// 文件路径
        /// CN2013-44/pages/001/001-002/Components/IDE_00012.bmp
        /// </summary>
        public string Image_Loc { get; set; }
        /// <summary>
        /// 上限攻略值
        /// 0.5
        /// </summary>
        public string Top_Limit { get; set; }
        /// <summary>
        /// 下限攻略
        /// -0.5
        /// </summary>
        public string Bottom_Limit { get; set; }
        /// <summary>
        /// 左限攻略
        /// -5000
        /// </summary>
        public string Left_Limit { get; set; }
        /// <summary>
        /// 右限
        /// 5000
        /// </summary>
        public string Right_Limit { get; set; }

        /// <summary>
        /// 图片参数集合
        /// </summary>
        [XmlArrayItem("item")]
        [XmlArray("Image_List")]
        public List<Image_List> Image_List { get; set; }
        /// <summary>
        /// 海报地址
        /// 新增场景
        /// </summary>
        public string Poster_Loc { get; set; }
        /// <summary>
        /// 绘制核心方法
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="Exfcfilepath"></param>
        /// <param name="HV"></param>
        /// <param name="JournalPath"></param>
        protected override void RenderComponentCore(System.Windows.Media.DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
        {
            // Poster_Loc wins when present. Otherwise Image_List must hold at least one entry, or
            // the indexing throws.
            string szPath = null;
            if (Poster_Loc != null)
            {
                szPath = Poster_Loc;
            }
            else
            {
                szPath = Image_List[0].Image_Loc;
            }
            // Paths are concatenated with no separator added, so JournalPath or the stored path
            // must supply it.
            szPath = ClickPlayModel.ResolveResourcePath(JournalPath, szPath);
            System.Windows.Rect r = new System.Windows.Rect();

            // The box is converted at the main DPI, the same unit as the page background, so the
            // caller's scale transform applies to both.
            r = Service.ServiceFun.BoundBox2PixelRect(Bound_Box, fxxml.MainDpi);
            // Decoding works on the file in place. The finally block re-encodes it even if drawing
            // fails, and it must stay after drawing.
            Service.EnDecode.ResoDecode(szPath,fxxml.EncryptedPluginRes);
            try
            {
                try
                {
                    Service.ImageProcess.DrawImageFile(dc, szPath, r, System.Windows.Media.Stretch.Uniform);
                }
                catch (Exception)
                {
                    // The original exception's details are dropped; only this message reaches the
                    // caller.
                    throw new ArgumentException("绘制组件图片失败，请检查图片文件！");
                }
            }
            finally
            {
                Service.EnDecode.ResoEncode(szPath, fxxml.EncryptedPluginRes);
            }
        }
    }

    #endregion

    #region 三维View组件
    /// <summary>
    /// XmlRoot applies only when this type is the document root. Inside Image_List, the element
    /// name comes from XmlArrayItem, so entries are read from "item" elements.
    /// </summary>
    [XmlRoot("Image_List")]
    public class Image_List
    {
        /// <summary>
        /// 图片方向
        /// </summary>
        public string Image_Direction { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string Image_Loc { get; set; }
    }
    #endregion


    #region ICO模型
    /// <summary>
    /// ICOarray模型
    /// </summary>
    [XmlRoot("ICO_Array")]
    public class ICOModel
    {
        /// <summary>
        /// 矩阵框
        /// 矩形大小
        /// </summary>
        public string ICO_Box { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        public int ICO_Width { get; set; }
        /// <summary>
        /// 高度
        /// </summary>
        public int ICO_Height { get; set; }
        /// <summary>
        /// ICO写真路径
        /// </summary>
        public string ICO_Path { get; set; }
        /// <summary>
        /// ICO高亮写真路径
        /// 添加
        /// </summary>
        public string Highlight_ICO_Path { get; set; }
        /// <summary>
        /// ICO操作路径
        /// </summary>
        public int Action_Pos_Index { get; set; }
    }
    #endregion

    #region 状态切换模型
    /// <summary>
    /// 状态切换模型
    /// </summary>
    public class MultiStatusModel
    {
        /// <summary>
        /// 状态是否互斥；Y或N
        /// </summary>
        public string Is_Mutex { get; set; }

        /// <summary>
        /// 过滤窗口是否有关闭按钮；true或false
        /// </summary>
        public bool Close_By_Button { get; set; }
        /// <summary>
        /// 状态切换组件初始状态是否为第一个状态；true或false
        /// </summary>
        public bool Show_First_Status { get; set; }
        /// <summary>
        /// 状态数量；数值
        /// </summary>
        public int Status_Num { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [XmlArrayItem("item")]
        [XmlArray("Status_Array")]
        public List<StatusModel> Status_Array { get; set; }
    }

    /// <summary>
    /// As with Image_List, entries are read from "item" elements under Status_Array.
    /// </summary>
    [XmlRoot("Status_Array")]
    public class StatusModel
    {
        /// <summary>
        /// 状态中指定的对象数；数值
        /// </summary>
        public int Object_Num { get; set; }

        /// <summary>
        /// 对象
        /// </summary>
        [XmlArray("Object_Array")]
        [XmlArrayItem("item")]
        public List<ObjectModel> Object_Array { get; set; }
    }
    /// <summary>
    /// Entries are read from "item" elements under Object_Array; XmlRoot matters only at the
    /// document root.
    /// </summary>
    [XmlRoot("Object_Array")]
    public class ObjectModel
    {
        /// <summary>
        /// 指定的对象类型；图片或文字
        /// </summary>
        public enumObjectType Object_Type { get; set; }

        /// <summary>
        /// 图片或文字路径（图片路径归一化到url）
        /// </summary>
        public string Object_Path { get; set; }

        /// <summary>
        /// 对象大小和相对广告页的位置；归一化到Bound_Box
        /// </summary>
        public string Object_Box { get; set; }
    }
    #endregion
}
