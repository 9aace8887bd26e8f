/*
 * Data classes for a document's structure list and its page records. StructInfoModel and
 * ArticleModel are read from XML. PageModel is a separate record of one page's orientation, file
 * paths, ID and initialisation flag. None of these classes contain logic.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Model.GeneralModel
{
    [XmlRootAttribute("Model")]
    public class StructInfoModel
    {
        public int AdPageStartID { get; set; }
        public string PageList { get; set; }
        public string ThumbImgBaseLoc { get; set; }
        public string PageMainDirection { get; set; }
        public string PageMapList { get; set; }
        public string TitleImgBaseLoc { get; set; }
        /// <summary>
        /// In XML this list is a StructInfo element with one item child per ArticleModel.
        /// </summary>
        [XmlArrayItemAttribute("item")]
        [XmlArray("StructInfo")]
        public List<ArticleModel> ArticleList { get; set; }
    }

    [XmlRootAttribute("StructInfo")]
    public class ArticleModel
    {
        /// <summary>
        /// The ad flag and the page number lists are kept as raw strings, and any parsing is left
        /// to the code that reads them.
        /// </summary>
        public String IsAd { get; set; }
        public String AdUID { get; set; }
        public String AdMaster { get; set; }
        public String AdTitle { get; set; }
        public String AdPageNumList { get; set; }
        public String AdTitleImage { get; set; }
        public String AdChannel { get; set; }
        public String AdNote { get; set; }
        public String ArticleChannel { get; set; }
        public String ArticleTitle { get; set; }
        public String ArticlePageNumList { get; set; }
        public String TitleImage { get; set; }
    }

    public class PageModel
    {
        public Model.ComponentModel.EnumConstants.enumPageOrientation HV { get; set; }
        public string CebxPath { get; set; }
        public string BackImgPath { get; set; }
        public List<string> ExfcPath { get; set; }
        public bool cebxinitialed { get; set; }
        public int PageID { get; set; }
        public string AnimationIDList { get; set; }
    }
}
