/*
 * Plain settings classes grouped under INIModel, which has one property per task section. Each
 * section is a small class of auto-properties with no logic or validation. Reference members,
 * including the int and double arrays, stay null until a loader assigns them. Value members
 * default to zero or false, so readers must check for sections and values that were never
 * supplied.
 */
using System;

namespace Model.GeneralModel
{
    /// <summary>
    /// Every section property is null unless it is set, because nothing in this class creates them.
    /// </summary>
    public class INIModel
    {
        public AppType AppType { get; set; }
        public PackDataPath PackDataPath { get; set; }
        public ThumbModel ThumbModel { get; set; }
        public PreviewModel PreviewModel { get; set; }
        public CoverModel CoverModel { get; set; }
        public TitleModel TitleModel { get; set; }
        public CebxWebModel CebxWebModel { get; set; }
        public Mp4ImageModel Mp4ImageModel { get; set; }
        public WebImageHModel WebImageHModel { get; set; }
        public WebImageVModel WebImageVModel { get; set; }
        public SingleImageModel SingleImageModel { get; set; }
        public SingleTitleImageModel SingleTitleImageModel { get; set; }
        public Optimize3DModel Optimize3DModel { get; set; }
        public EvriVia EvriVia { get; set; }
        public EmptyCebxModel EmptyCebxModel { get; set; }
        public RenderCebxModel RenderCebxModel { get; set; }
    }

    public class AppType
    {
        public string APPNAME { get; set; }
    }

    public class PackDataPath
    {
        public string PackPath { get; set; }
    }

    public class ThumbModel
    {
        public string ThumbImgPath { get; set; }
        /// <summary>
        /// The H and V ID lists are separate arrays, and nothing here relates their lengths.
        /// </summary>
        public int[] ThumbHIDList { get; set; }
        public int[] ThumbVIDList { get; set; }
        public double ThumbScale { get; set; }
    }

    public class PreviewModel
    {
        public string PreviewImgPath { get; set; }
        public int[] PreviewHIDList { get; set; }
        public int[] PreviewVIDList { get; set; }
        public double PreviewScale { get; set; }
    }

    public class CoverModel
    {
        public string[] CoverImgPathName { get; set; }
        public int CoverHID { get; set; }
        public int CoverVID { get; set; }
        /// <summary>
        /// CoverScale is an array, while the other image sections each use a single double scale.
        /// </summary>
        public Double[] CoverScale { get; set; }
    }

    public class TitleModel
    {
        public string TitleImgPath { get; set; }
        public int[] TitleHIDList { get; set; }
        public int[] TitleVIDList { get; set; }
        public double TitleWidth { get; set; }
        public double TitleHeight { get; set; }
        /// <summary>
        /// The four Rect arrays are independent properties, and nothing here keeps their lengths
        /// equal.
        /// </summary>
        public int[] RectXpos { get; set; }
        public int[] RectYpos { get; set; }
        public int[] RectWidth { get; set; }
        public int[] RectHeight { get; set; }
    }

    public class CebxWebModel
    {
        public string CebxPath { get; set; }
        /// <summary>
        /// Rect is a struct, so an unset WebRect is the zero rectangle at (0, 0) with zero size,
        /// not Rect.Empty.
        /// </summary>
        public System.Windows.Rect WebRect { get; set; }
        public string URL { get; set; }
        public bool ScaleToFit { get; set; }
        public bool NeedNavBar { get; set; }
        public int waittime { get; set; }
        public double scaletimes { get; set; }
        public string ImagePath { get; set; }
        public int dpi { get; set; }
    }

    public class Mp4ImageModel
    {
        public string SavePath { get; set; }
        public string VideoPath { get; set; }
    }

    /// <summary>
    /// WebImageHModel and WebImageVModel declare identical members but are distinct, unrelated
    /// types, so a method that takes one cannot be passed the other.
    /// </summary>
    public class WebImageHModel
    {
        public string URL { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool ScaleToFit { get; set; }
        public int waittime { get; set; }
        public string ImagePath { get; set; }
    }

    public class WebImageVModel
    {
        public string URL { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool ScaleToFit { get; set; }
        public int waittime { get; set; }
        public string ImagePath { get; set; }
    }

    public class SingleImageModel
    {
        public string JournalPath { get; set; }
        public string CebxPath { get; set; }
        public string ImagePath { get; set; }
        public double Scale { get; set; }
        public bool EncryptedExfc { get; set; }
        public bool EncryptedPluginRes { get; set; }
        public bool AbsolutePluginResPath { get; set; }
        public int dpi { get; set; }
    }

    /// <summary>
    /// Repeats every SingleImageModel member and adds the title rectangle and output size. There is
    /// no inheritance between the two classes, so the shared members are declared twice.
    /// </summary>
    public class SingleTitleImageModel
    {
        public string JournalPath { get; set; }
        public string CebxPath { get; set; }
        public string ImagePath { get; set; }
        public double Scale { get; set; }
        public bool EncryptedExfc { get; set; }
        public bool EncryptedPluginRes { get; set; }
        public bool AbsolutePluginResPath { get; set; }
        public int dpi { get; set; }

        /// <summary>
        /// An unset TitleRect is the zero rectangle, because Rect is a struct.
        /// </summary>
        public System.Windows.Rect TitleRect { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
    }

    public class Optimize3DModel
    {
        public string ObjFilePath { get; set; }
    }

    public class EvriVia
    {
        public string FilePath { get; set; }
    }

    /// <summary>
    /// Pixel sizes are ints, and dpi is 0 when it is not set.
    /// </summary>
    public class EmptyCebxModel
    {
        public int CebxPixelWidth { get; set; }
        public int CebxPixelHeight { get; set; }
        public int dpi { get; set; }
        public string ExfcPath { get; set; }
        public string CebxPath { get; set; }
    }

    public class RenderCebxModel
    {
        public int dpi { get; set; }
        public string JpgPath { get; set; }
        public string CebxPath { get; set; }
    }
}
