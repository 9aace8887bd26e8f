/*
 * Gathers a publication's structure: page lists and maps as strings, the main page direction, base
 * locations for thumbnails, title images and music, and three item lists for background music,
 * channels and articles with ads.
 */
using System;
using System.Collections.Generic;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    [XmlRoot("Model")] 
    public class StructInfoModel : BaseModel
    {
        public string AdPageStartID { get; set; }
        public string PageList { get; set; }
        public string PageMapList { get; set; }
        /// <summary>
        /// Stored by enum member name, so the XML text is PORTRAIT or LANDSCAPE.
        /// </summary>
        public EnumPageMainDirection PageMainDirection { get; set; }


        public string ThumbImgBaseLoc { get; set; }
        public string TitleImgBaseLoc { get; set; }
        public string BGMusicBaseLoc { get; set; }

        #region 背景音乐数据列表 BGMusicList
        [XmlArray("BGMusicList")]
        [XmlArrayItem("item")]
        public List<BGMusicModel> BGMusicList { get; set; }
        #endregion

        #region 报纸频道列表 ChannelList
        /// <summary>
        /// The order of the two attributes does not matter; this still gives a ChannelList wrapper
        /// with item children, like the other two lists.
        /// </summary>
        [XmlArrayItem("item")]
        [XmlArray("ChannelList")]
        public List<ChannelModel> ChannelList { get; set; }
        #endregion

        #region 文章和广告集合 StructInfo
        [XmlArray("StructInfo")]
        [XmlArrayItem("item")]
        public List<ArticleModel> ArticleList { get; set; }
        #endregion
        public string EndorsePageList { get; set; }
        public string EndorsePageMapList { get; set; }
        
        protected override string[] ValidatedProperties()
        {
            return new string[] 
            {
                
            };
        }

        protected override string GetValidationError(string propertyName)
        {
            // IndexOf on the empty list is -1, so null is returned for every name.
            if (Array.IndexOf(ValidatedProperties(), propertyName) < 0)
                return null;
            
            string error = null;
            return error;
        }
    }
}
