/*
 * Lists the file paths that make up one page: the page file, its XML, image, content files and the
 * two endorse layers, kept as strings for XML serialization.
 */
using System;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    [XmlRoot("Model")] 
    public class PageInfoModel : BaseModel
    {
        public string PagePathName { get; set; }
        public string PageXMLPathName { get; set; }
        public string ImagePathName { get; set; }
        public string PageContentFilesPathName { get; set; }

        public string ImageEndorsePathName { get; set; }
        public string ShapesEndorsePathName { get; set; }

        protected override string[] ValidatedProperties()
        {
            return new string[] 
            {
                
            };
        }

        protected override string GetValidationError(string propertyName)
        {
            // The property list is empty, so IndexOf is -1 for any name and the method returns
            // null.
            if (Array.IndexOf(ValidatedProperties(), propertyName) < 0)
                return null;
            
            string error = null;
            return error;
        }
    }
}
