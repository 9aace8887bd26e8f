/*
 * Holds one page's XML data: its size, animation ID list, a list of exfc names and a list of
 * hot-area links.
 */
using System;
using System.Collections.Generic;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    [XmlRoot("Model")]
    public class PageXmlModel : BaseModel
    {
        public  string  PageSize { get; set; }
        public  string  AnimationIDList { get; set; }
        
        /// <summary>
        /// XmlArray names the wrapper element and XmlArrayItem names each child, so the strings
        /// appear as ExfcArray containing item elements.
        /// </summary>
        [XmlArray("ExfcArray")]
        [XmlArrayItem("item")]
        public List<string> ExfcArray { get; set; }

        /// <summary>
        /// Each item element here holds LinkModel's properties; LinkModel's own root name is not
        /// used.
        /// </summary>
        [XmlArray("LinkArray")]
        [XmlArrayItem("item")]
        public List<LinkModel> LinkArray { get; set; }
       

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
    }
}
