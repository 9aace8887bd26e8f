using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Model.GeneralModel;
using Model.ComponentModel.EnumConstants;
using Service.PlistParser;

namespace Service
{
    /// <summary>
    /// Reads the package files of a whole issue (FX.XML, Main.xml, StructInfo, PageInfo, AdInfo)
    /// and lists its pages with the images the INI file asks for. Each method returns 0 on
    /// success and -1 when a file it needs is missing or cannot be read.
    /// </summary>
    public static class MainInfoParser
    {
        /// <summary>
        /// FX.XML is optional; without it the package is read as the viewer reads it then, with
        /// encrypted exfc files and resources.
        /// </summary>
        public static int ParseFXXml(string PackPath, out FXModel fxxml)
        {
            if (!File.Exists(Path.Combine(PackPath, "FX.XML")))
            {
                fxxml = new FXModel();
                fxxml.EncryptedExfc = true;
                fxxml.EncryptedPluginRes = true;
                return 0;
            }
            return ReadModel(out fxxml, PackPath, "FX.XML");
        }

        /// <summary>
        /// A Resolution of 0 becomes 72 when the view size holds "768", otherwise 144.
        /// </summary>
        public static int ParseMainXml(string PackPath, out MainModel mainxml)
        {
            int iReturn = ReadModel(out mainxml, PackPath, "Main.xml");
            if (iReturn == 0 && mainxml.Resolution == 0)
            {
                string viewSize = (mainxml.VerticalViewSize == null) ? mainxml.HorizontalViewSize : mainxml.VerticalViewSize;
                mainxml.Resolution = (viewSize.IndexOf("768") != -1) ? 72 : 144;
            }
            return iReturn;
        }

        public static int ParseStructInfo(string PackPath, MainModel mainxml, out StructInfoModel Struct)
        {
            return ReadModel(out Struct, PackPath, "JournalData", mainxml.DocBaseLoc, mainxml.DocInfoName);
        }

        /// <summary>
        /// PageType "Page" reads the page list, "Ad" the optional ad list. The outputs are full
        /// path formats of the page files and of their images, each with two '#': the page ID and
        /// H or V. Without an ad list both are null.
        /// </summary>
        public static int ParsePageAdInfo(string PackPath, MainModel mainxml, string PageType, out string PagePath, out string ImagePath)
        {
            int iReturn = 0;
            PagePath = null;
            ImagePath = null;
            if (PageType == "Ad")
            {
                AdInfoModel ad = null;
                if (mainxml.AdPageInfoName != null)
                {
                    iReturn = ReadModel(out ad, PackPath, "JournalData", mainxml.AdBaseLoc, mainxml.AdPageInfoName);
                }
                if (ad != null)
                {
                    PagePath = FullPathFormat(PackPath, mainxml.AdBaseLoc, (ad.AdPagePathName == null) ? ad.AdPageXMLPathName : ad.AdPagePathName);
                    ImagePath = FullPathFormat(PackPath, mainxml.AdBaseLoc, ad.AdImagePathName);
                }
            }
            else
            {
                PageInfoModel page;
                iReturn = ReadModel(out page, PackPath, "JournalData", mainxml.PageBaseLoc, mainxml.PageInfoName);
                if (page != null)
                {
                    PagePath = FullPathFormat(PackPath, mainxml.PageBaseLoc, (page.PagePathName == null) ? page.PageXMLPathName : page.PagePathName);
                    ImagePath = FullPathFormat(PackPath, mainxml.PageBaseLoc, page.ImagePathName);
                }
            }
            return iReturn;
        }

        /// <summary>
        /// One entry per page ID (StructInfo.PageList, else 1 to MagPage) and orientation
        /// (PageDirection 0: V, 1: H, 2: both). Pages from AdPageStartID on use the ad format. The
        /// flags come from the INI ID lists of the orientation; the title rect is the RECTARRAY
        /// entry at the page's index in the title list.
        /// </summary>
        public static int GetImgInfoCebxhas(string PackPath, MainModel mainxml, string PagePath, string AdPagePath, StructInfoModel Struct, INIModel IniModel, out List<CebxPageModel> CebxIndexList)
        {
            CebxIndexList = new List<CebxPageModel>();
            List<int> PageIDList = new List<int>();
            if (!string.IsNullOrEmpty(Struct.PageList))
            {
                foreach (string id in Struct.PageList.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    PageIDList.Add(Convert.ToInt32(id));
                }
            }
            else
            {
                for (int i = 1; i <= mainxml.MagPage; i++)
                {
                    PageIDList.Add(i);
                }
            }
            foreach (int PageID in PageIDList)
            {
                string PathFormat = (Struct.AdPageStartID > 0 && PageID >= Struct.AdPageStartID) ? AdPagePath : PagePath;
                if (mainxml.PageDirection != 0)
                {
                    CebxIndexList.Add(NewCebxPage(PageID, enumPageOrientation.H, PathFormat, IniModel));
                }
                if (mainxml.PageDirection != 1)
                {
                    CebxIndexList.Add(NewCebxPage(PageID, enumPageOrientation.V, PathFormat, IniModel));
                }
            }
            return 0;
        }

        private static CebxPageModel NewCebxPage(int PageID, enumPageOrientation HV, string PathFormat, INIModel IniModel)
        {
            bool H = (HV == enumPageOrientation.H);
            CebxPageModel cebx = new CebxPageModel();
            cebx.Pagemodel = new PageModel();
            cebx.Pagemodel.PageID = PageID;
            cebx.Pagemodel.HV = HV;
            // The first '#' is the page ID, the second the orientation.
            int index = PathFormat.IndexOf('#');
            string path = PathFormat.Remove(index, 1).Insert(index, PageID.ToString());
            index = path.IndexOf('#', index);
            cebx.Pagemodel.CebxPath = path.Remove(index, 1).Insert(index, HV.ToString());

            if (IniModel.PreviewModel != null)
            {
                cebx.HavePreviewImg = IndexOf(H ? IniModel.PreviewModel.PreviewHIDList : IniModel.PreviewModel.PreviewVIDList, PageID) >= 0;
            }
            if (IniModel.CoverModel != null)
            {
                cebx.HaveCoverImg = (H ? IniModel.CoverModel.CoverHID : IniModel.CoverModel.CoverVID) == PageID;
            }
            if (IniModel.ThumbModel != null)
            {
                cebx.HaveThumbImg = IndexOf(H ? IniModel.ThumbModel.ThumbHIDList : IniModel.ThumbModel.ThumbVIDList, PageID) >= 0;
            }
            TitleModel title = IniModel.TitleModel;
            if (title != null)
            {
                index = IndexOf(H ? title.TitleHIDList : title.TitleVIDList, PageID);
                if (index >= 0)
                {
                    cebx.HaveTitleImg = true;
                    cebx.TitleImgRect = new Rect(title.RectXpos[index], title.RectYpos[index], title.RectWidth[index], title.RectHeight[index]);
                }
            }
            return cebx;
        }

        private static int IndexOf(int[] IDList, int PageID)
        {
            return (IDList == null) ? -1 : Array.IndexOf(IDList, PageID);
        }

        // '/' in a format becomes the path separator.
        private static string FullPathFormat(string PackPath, string BaseLoc, string Format)
        {
            if (Format == null)
            {
                return null;
            }
            return Path.Combine(PackPath, "JournalData", BaseLoc, Format.Replace('/', Path.DirectorySeparatorChar));
        }

        private static int ReadModel<T>(out T model, params string[] PathParts) where T : class
        {
            model = null;
            string path = string.Join("\\", PathParts);
            try
            {
                path = Path.Combine(PathParts);
                model = (T)new PlistSerializer().Deserialize(path, typeof(T));
                if (model == null)
                {
                    Trace.WriteLine("错误信息：文件不存在！文件：" + path);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("错误信息：" + e.Message + " 文件：" + path);
            }
            return (model == null) ? -1 : 0;
        }
    }
}
