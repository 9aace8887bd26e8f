using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace Service.PlistParser
{
    /// <summary>
    /// Reads an Apple XML plist (plist/dict/key...) into flat DataType nodes, writes them as the
    /// XML that XmlSerializer reads for the asked type (dict key → element, array entry → item,
    /// true/false → "true"/"false", numbers and strings as their text) and deserializes that.
    /// </summary>
    public class PlistSerializer
    {
        private List<DataType> nodes = new List<DataType>();

        /// <summary>
        /// The type is looked up by its full name in this assembly. A missing file gives null.
        /// </summary>
        public object Deserialize(string path, string typeName)
        {
            Type t = Assembly.GetExecutingAssembly().GetType(typeName);
            return Deserialize(path, t);
        }

        /// <summary>
        /// A missing file gives null; a file that is no plist, or whose values do not fit the type,
        /// throws.
        /// </summary>
        public object Deserialize(string path, Type t)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            XmlDocument plist = new XmlDocument();
            // The plist DTD named in the DOCTYPE is not fetched.
            plist.XmlResolver = null;
            plist.Load(path);
            XmlNode root = plist.SelectSingleNode("/plist/dict");
            if (root == null)
            {
                throw new XmlException("plist文件缺少dict根节点。文件:" + path);
            }
            nodes.Clear();
            ReadNode(root, null, -1);

            // The root element carries the name XmlSerializer expects for the type ("Model").
            XmlTypeMapping mapping = new XmlReflectionImporter().ImportTypeMapping(t);
            XmlDocument model = new XmlDocument();
            model.AppendChild(WriteNode(model, nodes[0], mapping.ElementName));
            XmlSerializer ser = new XmlSerializer(t);
            using (XmlNodeReader reader = new XmlNodeReader(model))
            {
                return ser.Deserialize(reader);
            }
        }

        // Adds the node and its children to the flat list and returns its ID.
        private int ReadNode(XmlNode node, string name, int parentID)
        {
            DataType data = new DataType();
            data.ID = nodes.Count;
            data.DataName = name;
            data.parentID = parentID;
            data.childrenID = new List<int>();
            nodes.Add(data);
            switch (node.Name)
            {
                case "dict":
                    data.ValueType = EnumValueType.DICT;
                    string key = null;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.NodeType != XmlNodeType.Element)
                        {
                            continue;
                        }
                        if (child.Name == "key")
                        {
                            key = child.InnerText;
                        }
                        else
                        {
                            data.childrenID.Add(ReadNode(child, key, data.ID));
                        }
                    }
                    break;
                case "array":
                    data.ValueType = EnumValueType.ARRAY;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.NodeType == XmlNodeType.Element)
                        {
                            data.childrenID.Add(ReadNode(child, "item", data.ID));
                        }
                    }
                    break;
                case "true":
                case "false":
                    data.ValueType = EnumValueType.BOOLEAN;
                    data.Value = node.Name;
                    break;
                case "integer":
                case "real":
                    data.ValueType = EnumValueType.NUMBER;
                    data.Value = node.InnerText;
                    break;
                case "date":
                    data.ValueType = EnumValueType.DTAE;
                    data.Value = node.InnerText;
                    break;
                case "data":
                    data.ValueType = EnumValueType.DATA;
                    data.Value = node.InnerText;
                    break;
                default:
                    data.ValueType = EnumValueType.STRING;
                    data.Value = node.InnerText;
                    break;
            }
            return data.ID;
        }

        private XmlElement WriteNode(XmlDocument doc, DataType data, string elementName)
        {
            XmlElement element = doc.CreateElement(elementName);
            if (data.ValueType == EnumValueType.DICT || data.ValueType == EnumValueType.ARRAY)
            {
                foreach (int id in data.childrenID)
                {
                    element.AppendChild(WriteNode(doc, nodes[id], ElementName(nodes[id].DataName)));
                }
            }
            else
            {
                element.InnerText = data.Value;
            }
            return element;
        }

        // A key that cannot start an element name, such as "3D", is the property "_3D".
        private static string ElementName(string key)
        {
            if (XmlConvert.IsStartNCNameChar(key[0]))
            {
                return key;
            }
            return "_" + key;
        }
    }
}
