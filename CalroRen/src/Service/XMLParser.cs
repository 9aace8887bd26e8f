/*
 * Turns plist files into model objects. A static constructor scans the executing assembly once for
 * concrete CommonBaseModel subclasses that carry a ModelName attribute and a public parameterless
 * constructor, and maps each name to its type. GenerateModelObj reads the Function_Type value from
 * an exfc plist, looks up the matching type and deserializes the file into it with
 * PlistSerializer. GenerateGeneralModel instead builds the target type name from an
 * EnumGeneralModelType value. Failures to find the type or parse the file surface as
 * ArgumentException messages that name the file.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml;
using Model.ComponentModel;
using Model.GeneralModel;
using System.Linq;
using Service.PlistParser;
namespace Service
{
    /// <summary>
    /// XML文件解析类。
    /// </summary>
    public class XMLParser
    {
        #region field
        // 组件类型枚举/生成的组件模型属性名 映射表。
        private static readonly IDictionary<string, Type> _comptToModel;
        #endregion //field

        #region construction&destruction
        static XMLParser()
        {
            // Two types with the same ModelName make ToDictionary throw, and since this runs in a
            // static constructor the failure surfaces as a TypeInitializationException on first
            // use of XMLParser. For example, ClickPlayModel registers under CLICKPLAY.
            _comptToModel = (from t in Assembly.GetExecutingAssembly().GetTypes()
                             let a = t.GetCustomAttributes( typeof( ModelNameAttribute ), false ).FirstOrDefault() //关键
                             where a != null && !t.IsAbstract && t.IsSubclassOf( typeof( CommonBaseModel ) ) &&
                                    t.GetConstructor( Type.EmptyTypes ) != null
                             select new
                             {
                                 Name = ((ModelNameAttribute)a).Name,
                                 Type = t
                             })
                             .ToDictionary( i => i.Name, i => i.Type );
        }
        #endregion //construction&destruction

        // 根据exfc文件生成 指定组件模型属性
        public CommonBaseModel GenerateModelObj( string plistFilePath)
        {
            // 创建文档对象
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            xmldoc.XmlResolver = null;
            // 加载文件
            xmldoc.Load( plistFilePath );
            // 获取Function_Type节点中的值
            XmlNode node = xmldoc.SelectSingleNode( "/plist/dict/key[text()=\"Function_Type\"]/following::string/text()" );
            string comptType = null;
            // The XPath finds the key element whose text is Function_Type and takes the first
            // string element after it in document order; that text is the component type name.
            if ( node != null )
            {
                comptType = node.Value;
            }
            else
            {
                string info = "exfc文件组件类型信息缺失。文件:" + plistFilePath;
                throw new ArgumentException( info );
            }

            Type t;
            // The lookup is case-sensitive, so the value must equal a ModelName exactly, such as
            // CLICKPLAY.
            if ( _comptToModel.TryGetValue( comptType, out t ) )
            {
                PlistSerializer ser = new PlistSerializer();
                CommonBaseModel baseModel=null;
                try
                {
                   baseModel = (CommonBaseModel)ser.Deserialize( plistFilePath, t );
                }
                catch
                {
                    // Any deserialization error is replaced by this message, and the original
                    // exception is not attached.
                    string info = "解析exfc文件失败。文件:" + plistFilePath;
                    throw new ArgumentException( info );
                }
                return baseModel;
            }
            else
            {
                string info = "生成" + comptType + "组件模型失败。文件:" + plistFilePath;
                throw new ArgumentException( info );
            }
        }

        // 根据plist文件生成 模型属性
        public static object GenerateGeneralModel( string XMLFilePath,EnumGeneralModelType modeltype )
        {
            // Enum member names must match class names in Model.GeneralModel: PageXmlModel gives
            // Model.GeneralModel.PageXmlModel.
            string typeStr = "Model.GeneralModel." + modeltype.ToString();
            PlistSerializer ser = new PlistSerializer();
            return ser.Deserialize( XMLFilePath, typeStr );
        }

        /// <summary>
        /// 模型类型
        /// </summary>
        public enum EnumGeneralModelType
        {
            // <summary>
            /// 总书riceXml.plist
            /// </summary>
            MainModel=0,
            // <summary>
            /// 单书riceXml.plist
            /// </summary>
            FXModel=1,
            // <summary>
            /// 书籍结构信息StructInfo.plist
            /// </summary>
            StructInfoModel=2,
            // <summary>
            /// 期刊内容摘要信息JournalSmyInfo.plist
            /// </summary>
            JournalSmyInfoModel=3,
            // <summary>
            /// 页面信息PageInfo.plist
            /// </summary>
            PageInfoModel=4,
            // <summary>
            /// 广告栏配置 AdInfo.plist
            /// </summary>
            AdInfoModel=5,
            // <summary>
            /// Page.xml.plist
            /// </summary>
            PageXmlModel =6
        }
    }
}
