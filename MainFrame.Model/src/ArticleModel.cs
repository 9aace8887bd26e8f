/*
 * Carries one entry of the article and ad list, with ad fields and article fields side by side as
 * strings, read and written by XML serialization.
 */
using System;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    /// <summary>
    /// Read as an item of StructInfoModel.ArticleList, the element name comes from XmlArrayItem
    /// there, so this root name applies only when serialized alone.
    /// </summary>
    [XmlRoot("StructInfo")] 
    public class ArticleModel : BaseModel
    {
        #region 广告信息
        public string IsAd { get; set; }
        public string AdUID { get; set; }
        public string AdMaster { get; set; }
        public string AdTitle { get; set; }
        public string AdPageNumList { get; set; }
        public string AdTitleImage { get; set; }
        public string AdChannel { get; set; }
        
        public string AdNote { get; set; }
        #endregion

        #region 文章信息
        public string ArticleChannel { get; set; }
        public string ArticleTitle { get; set; }
        public string ArticlePageNumList { get; set; }
        public string TitleImage { get; set; }
        #endregion

        protected override string[] ValidatedProperties()
        {
            return new string[] 
            {
        
            };
        }

        protected override string GetValidationError(string propertyName)
        {
            // IndexOf on the empty list is -1 for every name, so this returns null.
            if (Array.IndexOf(ValidatedProperties(), propertyName) < 0)
                return null;
            
            string error = null;
            return error;
        }
    }

}
