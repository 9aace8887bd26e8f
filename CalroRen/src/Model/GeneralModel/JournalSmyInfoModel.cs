/*
 * Holds a journal's preview page name, its directory and its cover file name, read from an XML
 * root named Model.
 */
using System;
using System.Xml.Serialization;

namespace Model.GeneralModel
{
    [XmlRoot("Model")]
    public class JournalSmyInfoModel
    {

        public String PreviewPageName { get; set; }
        public String PreviewPageDirectory { get; set; }
        public string CoverFileName { get; set; }
    }
}
