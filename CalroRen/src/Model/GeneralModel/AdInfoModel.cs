/*
 * Holds three path strings that XmlSerializer reads or writes under root element Model.
 */
namespace Model.GeneralModel
{
    [System.Xml.Serialization.XmlRoot("Model")]
    public class AdInfoModel
    {
        public string AdPagePathName { get; set; }

        public string AdPageXMLPathName { get; set; }

        public string AdImagePathName { get; set; }
    }
}
