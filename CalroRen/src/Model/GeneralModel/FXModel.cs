/*
 * Carries run-wide settings to component renderers, namely encryption and path flags, the DPI used
 * for bound-box-to-pixel conversion, and page content type, serialized under root element Model.
 */
namespace Model.GeneralModel
{
    [System.Xml.Serialization.XmlRoot("Model")]
    public class FXModel
    {
        public string APPName { get; set; }

        public bool EncryptedExfc { get; set; }

        public bool EncryptedPluginRes { get; set; }

        public bool AbsolutePluginResPath { get; set; }

        public bool EncryptedLogo { get; set; }

        public int MainDpi { get; set; }

        public MainModel.enumPageCotentType PageCotentType { get; set; }
    }
}
