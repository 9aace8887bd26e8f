/*
 * Pairs a channel title with its page number as strings for XML serialization; validation accepts
 * every property.
 */
using System;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    [XmlRoot("ChannelList")] 
    public class ChannelModel : BaseModel
    {
        public  string ChannelTitle { get; set; }
        public string PageNum { get; set; }
        protected override string[] ValidatedProperties()
        {
            return new string[] 
            {
        
            };
        }

        protected override string GetValidationError(string propertyName)
        {
            // With the empty list, IndexOf returns -1, so every name yields null.
            if (Array.IndexOf(ValidatedProperties(), propertyName) < 0)
                return null;
            
            string error = null;
            return error;
        }
    }
}
