/*
 * Holds application-level flags for encryption and plugin resource paths, with defaults set in the
 * constructor.
 */
using System;
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    [XmlRoot("Model")] 
    public class FXModel : BaseModel
    {
        /// <summary>
        /// XmlSerializer runs this constructor first and then assigns only elements present in the
        /// XML, so absent elements keep these defaults: encryption on for exfc and plugin
        /// resources, off for the logo, relative plugin paths.
        /// </summary>
        public FXModel()
        { 
            AppName="";
            EncryptedExfc = true;
            EncryptedPluginRes = true ;
            AbsolutePluginResPath = false ;
            EncryptedLogo = false;
        }
        public string  AppName{get;set;}
        public bool EncryptedExfc { get; set; }
        public bool EncryptedPluginRes { get; set; }
        public bool EncryptedLogo { get; set; }
        public bool AbsolutePluginResPath { get; set; }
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
