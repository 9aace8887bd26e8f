using System.Collections.Generic;
using System.Xml.Serialization;

namespace Model.ComponentModel
{
    /// <summary>
    /// The data file a statistics chart names in Data_Path: a plist whose Items array holds one
    /// dict per chart item (Name, Value, ItemColor, Note and the Data points of a line).
    /// </summary>
    [XmlRoot("Model")]
    public class StatGraphDataModel
    {
        [XmlArrayItem("item")]
        [XmlArray("Items")]
        public List<StatGraphItemModel> Items { get; set; }
    }
}
