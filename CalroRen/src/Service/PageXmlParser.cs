using System;
using System.Collections.Generic;
using System.Windows;
using Model.GeneralModel;
using Service.PlistParser;

namespace Service
{
    /// <summary>
    /// Reads page XML files (plists): a page's exfc files, its animation list and its size.
    /// </summary>
    public static class PageXmlParser
    {
        /// <summary>
        /// The page XML counterpart of CebxParser.ParseExfc: ExfcPath and AnimationIDList of the
        /// page file in pageModel.CebxPath. A missing file leaves the model as it is.
        /// </summary>
        public static PageModel ParseExfc(PageModel pageModel)
        {
            PageXmlModel xml = ReadPageXml(pageModel.CebxPath);
            if (xml != null)
            {
                pageModel.ExfcPath = GetExfcPaths(pageModel.CebxPath, xml);
                pageModel.AnimationIDList = xml.AnimationIDList;
            }
            return pageModel;
        }

        /// <summary>
        /// PageSize holds width and height in millimetres, e.g. "210 297". A missing file gives
        /// 0 by 0.
        /// </summary>
        public static Size GetPageSize(string pageXml)
        {
            PageXmlModel xml = ReadPageXml(pageXml);
            if (xml == null)
            {
                return new Size();
            }
            string[] strsize = xml.PageSize.Split(new char[] { ' ', ',' });
            return new Size(Convert.ToDouble(strsize[0]), Convert.ToDouble(strsize[1]));
        }

        /// <summary>
        /// The full paths of the page's exfc files; null for a missing file.
        /// </summary>
        public static List<string> GetPageExFuncOptionsURI(string pageXml)
        {
            return GetExfcPaths(pageXml, ReadPageXml(pageXml));
        }

        private static PageXmlModel ReadPageXml(string pageXml)
        {
            return (PageXmlModel)new PlistSerializer().Deserialize(pageXml, typeof(PageXmlModel));
        }

        // ExfcArray entries are relative to the page file's folder. They are joined to it and
        // '/' becomes '\', as CebxParser.ParseExfc does for cebx pages.
        private static List<string> GetExfcPaths(string pageXml, PageXmlModel xml)
        {
            if (xml == null || xml.ExfcArray == null)
            {
                return null;
            }
            string exfcDirectory = pageXml.Substring(0, pageXml.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            List<string> paths = new List<string>();
            foreach (string exfc in xml.ExfcArray)
            {
                paths.Add((exfcDirectory + exfc).Replace("/", @"\"));
            }
            return paths;
        }
    }
}
