/*
 * Describes one node of a parsed plist: its id, name, value type and text, linked to its parent
 * and children by id.
 */
using System;
using System.Collections.Generic;

enum EnumValueType { DICT, ARRAY, NUMBER, STRING, DTAE, BOOLEAN, DATA };

namespace Service.PlistParser
{
    class DataType
    {
        public int ID { get; set; }
        public string DataName { get; set; }
        public EnumValueType ValueType { get; set; }
        public string Value { get; set; }
        public int parentID {get; set;}
        public List <int> childrenID {get; set;}// children data id
}
}
