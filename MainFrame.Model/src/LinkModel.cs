/*
 * Describes one hot area on a page, its bounding box, type and info, as strings filled by XML
 * serialization.
 */
using System;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    /// <summary>
    /// Inside PageXmlModel.LinkArray each entry is an item element, so this root name applies only
    /// when serialized alone.
    /// </summary>
    [XmlRoot("LinkArray")] 
    public class LinkModel : BaseModel
    {
        public string HotAreaBoundBox { get; set; }
        public string HotAreaType { get; set; }
       
        public string HotAreaInfo { get; set; }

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
