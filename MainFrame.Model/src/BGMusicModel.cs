/*
 * Describes background music for a range of pages: which pages, which music name, whether it loops
 * and a subdue style, all filled by XML serialization.
 */
using System;
using System.Collections.Generic;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    [XmlRoot("BGMusicList")]
    public class BGMusicModel : BaseModel
    {
        public string PageNumRange { get; set; }
        /// <summary>
        /// With no array attributes, XmlSerializer writes this as a PageNumList element holding one
        /// int element per page number.
        /// </summary>
        public List<int> PageNumList { get; set; }
        public string BGMusicNameInPages { get; set; }
        public bool  PlayLoop { get; set; }
        public string SubdueStyle { get; set; }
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
