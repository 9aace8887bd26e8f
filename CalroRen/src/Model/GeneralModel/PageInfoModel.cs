/*
 * Holds four string properties, serialized under a Model root element, that name paths for a page
 * and its XML, image and content files.
 */
using System.Xml.Serialization;
using Model.ComponentModel;

namespace Model.GeneralModel
{
    [XmlRoot("Model")]
    public class PageInfoModel
    {
        public string PagePathName
        { get; set; }

        public string PageXMLPathName
        { get; set; }

        public string ImagePathName
        { get; set; }

        public string PageContentFilesPathName
        { get; set; }
    }
}
