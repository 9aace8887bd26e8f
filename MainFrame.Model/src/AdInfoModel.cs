/*
 * Holds the file path strings for one ad page, its XML, its image and its two endorse layers, as
 * plain properties for XML serialization; validation checks no property.
 */
using System;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    [XmlRoot("Model")] 
    public class AdInfoModel : BaseModel
    {
        public string AdPagePathName { get; set; }
        public string AdPageXMLPathName { get; set; }
        public string AdImagePathName { get; set; }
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
            // The list is empty, so IndexOf gives -1 and null comes back for every name.
            if (Array.IndexOf(ValidatedProperties(), propertyName) < 0)
                return null;
            
            string error = null;
            return error;
        }
    }

}
