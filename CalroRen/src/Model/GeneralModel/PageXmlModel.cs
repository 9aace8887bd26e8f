/*
 * Data models for a page's plist: page size, an animation ID list, the exfc files on the page and
 * its link hot areas. The array properties carry XmlArray and XmlArrayItem attributes, so
 * XmlSerializer writes each as a named wrapper element with one item child per entry. Both classes
 * have validation helpers whose property list is empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Model.GeneralModel
{
    [XmlRoot( "Model" )]
    public class PageXmlModel
    {
        /// <summary>
        /// pageSize
        /// </summary>
        public String PageSize
        {
            get;
            set;
        }
        /// <summary>
        /// 动画ID列表
        /// </summary>
        public string AnimationIDList
        {
            get;
            set;
        }
        /// <summary>
        /// Exfc列表
        /// </summary>
        [XmlArray( "ExfcArray" )]
        [XmlArrayItem( "item" )] 
        public List<string> ExfcArray
        {
            get;
            set;
        }
        /// <summary>
        /// 链接组件
        /// </summary>
        [XmlArray( "LinkArray" )]
        [XmlArrayItem( "item" )] 
        public List<LinkModel> LinkArray
        {
            get;
            set;
        }

        #region IDataErrorInfo Members
        /// <summary>
        /// Returns a new empty array on each call, so the Array.IndexOf check in GetValidationError
        /// always gives -1.
        /// </summary>
        protected string[] ValidatedProperties()
        {
            return new string[0];
        }

        /// <summary>
        /// Both return paths give null, so the result is null for any property name, listed or not.
        /// </summary>
        protected string GetValidationError( string propertyName )
        {
            // 限制propertyName在列表中
            if ( Array.IndexOf( ValidatedProperties(), propertyName ) < 0 )
                return null;

            return null;

        }

        #endregion // IDataErrorInfo Members
    }
    /// <summary>
    /// XmlRoot names the element only when a LinkModel is the document root; inside
    /// PageXmlModel.LinkArray each entry is written as an item element.
    /// </summary>
    [XmlRoot( "LinkArray" )]
    public class LinkModel
    {
        /// <summary>
        /// 热区范围
        /// </summary>
        public String HotAreaBoundBox
        {
            get;
            set;
        }
        /// <summary>
        /// 热区类型
        /// </summary>
        public string HotAreaType
        {
            get;
            set;
        }
        /// <summary>
        /// 热区信息
        /// </summary>
        public string HotAreaInfo
        {
            get;
            set;
        }

        #region IDataErrorInfo Members
        protected string[] ValidatedProperties()
        {
            return new string[0];
        }

        /// <summary>
        /// Returns null for every name, as in PageXmlModel.
        /// </summary>
        protected string GetValidationError( string propertyName )
        {
            // 限制propertyName在列表中
            if ( Array.IndexOf( ValidatedProperties(), propertyName ) < 0 )
                return null;

            return null;

        }

        #endregion // IDataErrorInfo Members
    }
}
