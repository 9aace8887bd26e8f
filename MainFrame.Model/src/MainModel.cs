/*
 * Holds the top-level settings of a publication: its identifier, resolution, view sizes and page
 * direction, base locations and file names for document, page and ad info, and which file and
 * content type the pages use.
 */
using System;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    [XmlRoot("Model")]
    public class MainModel : BaseModel
    {
        public string MagGUID { get; set; }
        public int Resolution { get; set; }
        public string MagPage { get; set; }
         public string PagesLayout { get; set; }

        public string VerticalViewSize { get; set; }
        public string HorizontalViewSize { get; set; }
        public string PageDirection { get; set; }
        public string DocBaseLoc { get; set; }
        public string DocInfoName { get; set; }
        public string PageBaseLoc { get; set; }
        public string PageInfoName { get; set; }
        public string AdBaseLoc { get; set; }
        public string AdPageInfoName { get; set; }
        public string PluginResBaseLoc { get; set; }
        /// <summary>
        /// XmlSerializer writes enum values by member name, so this element reads CEBX or XML, and
        /// any other text fails deserialization.
        /// </summary>
        public enumPageFileType PageFileType { get; set; }
        public enumPageCotentType PageCotentType { get; set; }
       

        protected override string[] ValidatedProperties()
        {
            return new string[] 
            {
                
            };
        }

        protected override string GetValidationError(string propertyName)
        {
            if (Array.IndexOf(ValidatedProperties(), propertyName) < 0)
                return null;
            
            string error = null;
            return error;
        }
        /// <summary>
        /// The enums are nested, so outside code names them as MainModel.enumPageFileType and
        /// MainModel.enumPageCotentType.
        /// </summary>
        public enum enumPageFileType
        {
            CEBX ,
            XML ,
        }
        public enum enumPageCotentType
        {
           JPG ,//  图片
           PDF ,//  PDF文档
        
        }
    }
}
