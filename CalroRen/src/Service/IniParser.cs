/*
 * Reads a Windows INI file through the kernel32 profile-string functions and turns each recognised
 * section into a typed settings object on one shared INIModel. PraserIniFile is the entry point:
 * it lists the section names with ReadSections, then, in a fixed order, calls the matching
 * PraserIni method for each known name it finds. Each of those methods reads its keys with
 * GetIniKeyValue, parses numbers, lists and flags, and either stores its model on the INIModel or
 * leaves it unset. Every parser reports 0 for success or -1 for failure, and number and list parse
 * errors are caught and folded into that code. A missing key reads as an empty string, so an
 * absent numeric key fails its parse and rejects its section.
 */
using System;
using System.Linq;
using System.Text;

using System.Runtime.InteropServices;
using System.IO;

using System.Collections;
using System.Windows;

namespace Service
{
    /// <summary>
    /// ini文件解析
    /// </summary>
    public static class IniParser
    {
        //写
        [DllImport("kernel32")]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// With no CharSet given, strings are marshalled as ANSI. The call returns the number of
        /// characters copied, without the terminating zero. When the value does not fit, it is cut
        /// off and the return is size minus 1, which GetIniKeyValue uses to detect truncation.
        /// Passing null as the default makes a missing key read as an empty string.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32.dll")]
        public static extern int GetPrivateProfileSection(string segName, StringBuilder buffer, int nSize, string fileName);
        /// <summary>
        /// Fills the byte buffer with every section name of the file, each ended by a zero byte.
        /// ReadSections splits the buffer on those zeros, using the returned length as the end.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetPrivateProfileSectionNamesA(byte[] buffer, int iLen, string fileName);

        /// <summary>
        /// 按关键词查找配置文件信息
        /// </summary>
        public static int GetIniKeyValue(string IniFilePath, string SectionName, string KeyName, out string KeyValue)
        {
            // Starts at 0, meaning success; only the not-found branch below changes it to -1.
            int iResult = 0;
            KeyValue = null;

            // The first try uses a 512-character buffer, which is doubled until the value fits.
            int size = 512;
            StringBuilder temp = new StringBuilder(size);
            int i = GetPrivateProfileString(SectionName, KeyName, null, temp, size, IniFilePath);
            // A return of exactly size - 1 means the value may have been cut off, so the read is
            // repeated with twice the buffer. Example: a 700-character value read into 512 returns
            // 511; the retry with 1024 returns 700, and the loop ends. A value of exactly 511
            // characters also costs one extra read, which returns the same text.
            while (i == size - 1)
            {
                size *= 2;
                // A new StringBuilder with the larger capacity is needed because the native call
                // writes at most size characters into it.
                temp = new StringBuilder(size);
                i = GetPrivateProfileString(SectionName, KeyName, null, temp, size, IniFilePath);
            }
            // A -2 return is treated as a failed lookup: the result becomes -1, KeyValue stays
            // null and a message box is shown.
            if (i == -2)
            {
                iResult = -1;
                System.Windows.MessageBox.Show("错误信息：ini文件中找不到GENERATECUTPICTURE--PATH_PREVIEWIMAGE节点！");
            }
            else
            {
                // A key absent from the section also lands here. With a null default, the native
                // call returns 0 and leaves the buffer empty, so callers get an empty string, not
                // null.
                KeyValue = temp.ToString();
            }
            return iResult;
        }

        /// <summary>
        /// 读取所有的节点
        /// </summary>
        public static ArrayList ReadSections(string IniFilePath)
        {
            // 65535 bytes holds the zero-separated list of all section names; names beyond that
            // space are cut off by the native call.
            byte[] buf = new byte[65535];
            // GetUpperBound(0) is 65534, so the size offered to the native call is one byte less
            // than the array.
            int nLength = GetPrivateProfileSectionNamesA(buf, buf.GetUpperBound(0), IniFilePath);

            ArrayList arrayList = new ArrayList();
            if (nLength > 0)
            {
                int intPos = 0;
                int iStringStartPos = 0;
                // Walks only the bytes the call reported. Each zero byte ends one name: the bytes
                // from iStringStartPos up to it are decoded with the system ANSI code page and
                // trimmed. Example: with the buffer starting "AB\0CDE\0" and nLength 7, the zeros
                // at 2 and 6 give "AB" and then "CDE".
                for (intPos = 0; intPos < nLength; intPos++)
                {
                    if (buf[intPos] == 0)
                    {
                        String strString = Encoding.Default.GetString(buf, iStringStartPos, (intPos - iStringStartPos)).Trim();
                        // The next name starts just past this zero.
                        iStringStartPos = intPos + 1;
                        // Two zeros in a row, or a name made only of spaces, yield an empty
                        // string, which is not added.
                        if (strString != "")
                        {
                            arrayList.Add(strString);
                        }
                    }
                }
            }
            // The list is empty when the call returns no bytes, and then PraserIniFile parses
            // nothing.
            return arrayList;
        }

        /// <summary>
        /// The INIModel is always created new, so sections absent from the file leave their
        /// properties unassigned. IndexOf uses case-sensitive string equality, so a section is
        /// parsed only when the file spells its name in exactly the same case as here, even though
        /// the later key reads ignore case. With no recognised section the result is 0.
        /// </summary>
        public static int PraserIniFile(string IniFilePath, out Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;
            IniModel = new Model.GeneralModel.INIModel();
            // The section names are read once, up front; each parser below then reads its own keys
            // directly from the file.
            ArrayList arrayList = ReadSections(IniFilePath);
            //app节点
            if (arrayList.IndexOf("APPLICATIONTYPE") != -1)
            {
                // Each parser writes only its own property of IniModel, so the fixed order of
                // these checks affects only which status ends up in iResult.
                iResult = Service.IniParser.PraserIniApp(IniFilePath, ref IniModel);
            }
            //pack路径节点
            if (arrayList.IndexOf("PACKDATAPATH") != -1)
            {
                iResult = Service.IniParser.PraserIniPackPath(IniFilePath, ref IniModel);
            }
            //生成缩略图节点
            if (arrayList.IndexOf("GENERATEIMAGE") != -1)
            {
                iResult = Service.IniParser.PraserIniThumb(IniFilePath, ref IniModel);
            }
            //生成预览图节点
            if (arrayList.IndexOf("GENERATECUTPICTURE") != -1)
            {
                iResult = Service.IniParser.PraserIniPreview(IniFilePath, ref IniModel);
            }

            //生成封面图节点
            if (arrayList.IndexOf("GENERATECUTPICTURE_COVER") != -1)
            {
                iResult = Service.IniParser.PraserIniCover(IniFilePath, ref IniModel);
            }
            //生成栏目页眉节点
            if (arrayList.IndexOf("GENERATECUTPICTURE_TITLEIMAGE") != -1)
            {
                iResult = Service.IniParser.PraserIniTitle(IniFilePath, ref IniModel);
            }
            //web生成cebx图片节点
            if (arrayList.IndexOf("GENERATEWEBCEBXIMAGE") != -1)
            {
                iResult = Service.IniParser.PraserIniCebxWeb(IniFilePath, ref IniModel);
            }
            //生成MP4图片节点
            if (arrayList.IndexOf("GENMP4IMAGE") != -1)
            {
                iResult = Service.IniParser.PraserIniMp4Image(IniFilePath, ref IniModel);
            }
            //生成网页横屏节点
            if (arrayList.IndexOf("GENERATEWEBIMAGE_H") != -1)
            {
                iResult = Service.IniParser.PraserIniWebImageH(IniFilePath, ref IniModel);
            }
            //生成网页竖屏节点
            if (arrayList.IndexOf("GENERATEWEBIMAGE_V") != -1)
            {
                iResult = Service.IniParser.PraserIniWebImageV(IniFilePath, ref IniModel);
            }
            //生成单个图片节点
            if (arrayList.IndexOf("GENERATESINGLEIMAGE") != -1)
            {
                iResult = Service.IniParser.PraserIniSingleImage(IniFilePath, ref IniModel);
            }
            //生成单个标题图片节点
            if (arrayList.IndexOf("GENERATESINGLETITLEIMAGE") != -1)
            {
                iResult = Service.IniParser.PraserIniSingleTitleImage(IniFilePath, ref IniModel);
            }
            //生成单个3D数据节点
            if (arrayList.IndexOf("OPTIMIZE3DDATA") != -1)
            {
                iResult = Service.IniParser.PraserIniOptimize3D(IniFilePath, ref IniModel);
            }
            //生成方正导出ini节点
            if (arrayList.IndexOf("BELDEVOEXPORTFILENAME") != -1)
            {
                iResult = Service.IniParser.PraserIniBeldevoExportIni(IniFilePath, ref IniModel);
            }
            //生成empty cebx节点
            if (arrayList.IndexOf("GENEMPTYCEBX") != -1)
            {
                iResult = Service.IniParser.PraserIniGenEmptyCebx(IniFilePath, ref IniModel);
            }
            //render cebx to jpg节点
            if (arrayList.IndexOf("RENDERCEBXTOJPG") != -1)
            {
                iResult = Service.IniParser.PraserIniRenderCebx(IniFilePath, ref IniModel);
            }
            // Each parser overwrites iResult, so the returned value is that of the last section
            // parsed. Example: a failing GENERATEIMAGE followed by a good RENDERCEBXTOJPG returns
            // 0.
            return iResult;
        }

        /// <summary>
        /// 解析应用类型节点
        /// </summary>
        public static int PraserIniApp(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string KeyValue = null;
            //应用节点
            section = "APPLICATIONTYPE";
            // The key name is passed exactly as written, including its trailing space. This single
            // read's status is the method's result.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "APPNAME ", out KeyValue);
            Model.GeneralModel.AppType AppBase = new Model.GeneralModel.AppType();
            AppBase.APPNAME = KeyValue;

            // AppType is assigned even when the read returned -1, in which case APPNAME is null; a
            // missing key gives an empty APPNAME with status 0.
            IniModel.AppType = AppBase;

            return iResult;
        }

        /// <summary>
        /// 解析pack路径节点
        /// </summary>
        public static int PraserIniPackPath(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string KeyValue = null;
            //pack路径节点
            section = "PACKDATAPATH";
            // As in PraserIniApp, the key includes a trailing space, and the model is stored
            // whatever the read returned.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "PackPath ", out KeyValue);
            Model.GeneralModel.PackDataPath PackPathBase = new Model.GeneralModel.PackDataPath();
            PackPathBase.PackPath = KeyValue;

            IniModel.PackDataPath = PackPathBase;

            return iResult;
        }

        /// <summary>
        /// 解析缩略图节点
        /// </summary>
        public static int PraserIniThumb(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string PackPath = null;
            string ThumbPath = null;
            // The default 0.5 never reaches the model: a failed SCALE parse sets -1, and the model
            // is discarded below.
            double ThumbScale = 0.5;
            string scalestring = null;
            string HIDstring = null;
            string[] HIDlist = null;
            int[] HIDArray = null;
            string VIDstring = null;
            string[] VIDlist = null;
            int[] VIDArray = null;
            //缩略图节点
            section = "GENERATEIMAGE";
            // PACKPATH is read only so that the existence check at the end can test it; it is not
            // copied into ThumbModel.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "PACKPATH", out PackPath);
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "THUMBPATH", out ThumbPath);
            // These first reads use plain assignment, so only the SCALE read's status survives;
            // the two before it are overwritten.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALE", out scalestring);
            try
            {
                // Parsed with the current culture; an empty string from a missing key throws and
                // sets -1.
                ThumbScale = Convert.ToDouble(scalestring);
            }
            catch
            {
                iResult = -1;
            }
            // Reads after a parse use |= so that a -1 from a failed parse is kept to the end.
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "PAGEHIDLIST", out HIDstring);
            // An empty or missing PAGEHIDLIST leaves HIDArray null, which this section accepts.
            if (HIDstring != "")
            {
                try
                {
                    // Entries are comma-separated integers. Convert.ToInt32 accepts spaces around
                    // a number, so "1, 2,3" gives [1,2,3], while "1,,2" fails on the empty entry.
                    HIDlist = HIDstring.Split(new char[] { ',' });
                    // The array is assigned before the loop, so if an entry fails to parse, the
                    // array stays non-null and holds zeros from the failed entry onward; the -1
                    // set below then rejects the section.
                    HIDArray = new int[HIDlist.Count()];
                    for (int i = 0; i < HIDlist.Count(); i++)
                    {
                        HIDArray[i] = Convert.ToInt32(HIDlist[i]);
                    }
                }
                catch
                {
                    iResult = -1;
                }
            }
            // The vertical list is parsed the same way, and both lists may be set at once.
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "PAGEVIDLIST", out VIDstring);
            if (VIDstring != "")
            {
                try
                {
                    VIDlist = VIDstring.Split(new char[] { ',' });
                    VIDArray = new int[VIDlist.Count()];
                    for (int i = 0; i < VIDlist.Count(); i++)
                    {
                        VIDArray[i] = Convert.ToInt32(VIDlist[i]);
                    }
                }
                catch
                {
                    iResult = -1;
                }
            }

            Model.GeneralModel.ThumbModel ThumbBase = new Model.GeneralModel.ThumbModel();
            ThumbBase.ThumbImgPath = ThumbPath;
            ThumbBase.ThumbScale = ThumbScale;
            ThumbBase.ThumbHIDList = HIDArray;
            ThumbBase.ThumbVIDList = VIDArray;
            IniModel.ThumbModel = ThumbBase;
            // Directory.Exists returns false for an empty string, so a missing PACKPATH or
            // THUMBPATH key rejects the section, just as a folder that does not exist does. The
            // model was assigned just above, so on failure it is set back to null rather than left
            // partly filled.
            if (!Directory.Exists(PackPath) || !Directory.Exists(ThumbPath) || iResult == -1)
            {
                IniModel.ThumbModel = null;
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// 解析预览图节点
        /// </summary>
        public static int PraserIniPreview(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string PreviewPath = null;
            double PreviewScale = 1;
            string scalestring = null;
            string PreviewIDstring = null;
            string[] Previewlist = null;
            int[] PreviewArray = null;
            string HVstring = null;
            //预览图节点
            section = "GENERATECUTPICTURE";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "PATH_PREVIEWIMAGE", out PreviewPath);
            // This read overwrites the PATH_PREVIEWIMAGE status; a missing path is still caught by
            // the Directory.Exists check at the end.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALE_PREVIEW", out scalestring);
            try
            {
                // An empty or non-numeric SCALE_PREVIEW rejects the section.
                PreviewScale = Convert.ToDouble(scalestring);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "PAGEINDEXARRAY_PREVIEWIMAGE", out PreviewIDstring);
            try
            {
                // Unlike the thumbnail lists, an empty PAGEINDEXARRAY_PREVIEWIMAGE leaves
                // PreviewArray null, and that rejects the section at the end. A bad entry such as
                // "3,x" sets -1 instead.
                if (PreviewIDstring != "")
                {
                    Previewlist = PreviewIDstring.Split(new char[] { ',' });
                    PreviewArray = new int[Previewlist.Count()];
                    for (int i = 0; i < Previewlist.Count(); i++)
                    {
                        PreviewArray[i] = Convert.ToInt32(Previewlist[i]);
                    }
                }
            }
            catch
            {
                iResult = -1;
            }

            // PAGEHV chooses which list receives the page indexes.
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "PAGEHV", out HVstring);


            Model.GeneralModel.PreviewModel PreviewBase = new Model.GeneralModel.PreviewModel();
            PreviewBase.PreviewImgPath = PreviewPath;
            PreviewBase.PreviewScale = PreviewScale;

            // The comparison is exact and case-sensitive. "H" fills the horizontal list and "V"
            // the vertical one. Any other value, including "h" or an empty string, fills neither,
            // yet the model is still kept if the other checks pass.
            if (HVstring == "H")
            {
                PreviewBase.PreviewHIDList = PreviewArray;
            }
            else if (HVstring == "V")
            {
                PreviewBase.PreviewVIDList = PreviewArray;
            }
            IniModel.PreviewModel = PreviewBase;
            // Three things reject the section: the image folder does not exist, no page indexes
            // were given, or any read or parse failed.
            if (!Directory.Exists(PreviewPath) || PreviewArray == null || iResult == -1)
            {
                IniModel.PreviewModel = null;
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// 解析生成封面图节点
        /// </summary>
        public static int PraserIniCover(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string CoverPath = null;
            string[] PathnameList = null;
            double[] CoverScale = null;
            string scalestring = null;
            string[] ScaleList = null;
            string CoverIDstring = null;
            // The default 1 never reaches the model, because a failed parse sets -1 and discards
            // it.
            int CoverIndex = 1;
            string HVstring = null;
            section = "GENERATECUTPICTURE_COVER";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "PATHNAME_COVER", out CoverPath);
            // Split never returns an empty array, so a missing PATHNAME_COVER gives a single empty
            // name rather than null. "a.jpg,b.jpg" gives two names; no folder or file check is
            // made.
            PathnameList = CoverPath.Split(new char[] { ',' });
            // Plain assignment drops the PATHNAME_COVER status.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALE_COVER", out scalestring);
            // An empty SCALE_COVER leaves CoverScale null, which is accepted. Otherwise each
            // comma-separated entry must parse as a double under the current culture; "1,2" gives
            // [1.0, 2.0].
            if (scalestring != "")
            {
                try
                {
                    ScaleList = scalestring.Split(new char[] { ',' });
                    CoverScale = new double[ScaleList.Count()];
                    for (int i = 0; i < ScaleList.Count(); i++)
                    {
                        CoverScale[i] = Convert.ToDouble(ScaleList[i]);
                    }
                }
                catch
                {
                    iResult = -1;
                }
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "COVERIDLIST", out CoverIDstring);
            try
            {
                // COVERIDLIST is read as a single integer, so "3,4" does not parse. An empty or
                // unparsed value rejects the section.
                CoverIndex = Convert.ToInt32(CoverIDstring);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "PAGEHV", out HVstring);

            Model.GeneralModel.CoverModel CoverBase = new Model.GeneralModel.CoverModel();
            CoverBase.CoverImgPathName = PathnameList;
            CoverBase.CoverScale = CoverScale;
            // As in the preview section, only an exact "H" or "V" stores the index; any other
            // value sets neither CoverHID nor CoverVID.
            if (HVstring == "H")
            {
                CoverBase.CoverHID = CoverIndex;
            }
            else if (HVstring == "V")
            {
                CoverBase.CoverVID = CoverIndex;
            }
            IniModel.CoverModel = CoverBase;
            // A COVERIDLIST of 0 rejects the section just as a parse failure does; negative values
            // are accepted.
            if (CoverIndex == 0 || iResult == -1)
            {
                IniModel.CoverModel = null;
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// 解析生成栏目页眉节点
        /// </summary>
        public static int PraserIniTitle(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string TitlePath = null;
            // These defaults of 64 never reach the model, since a failed parse rejects it.
            double TitleWidth = 64.0;
            double TitleHeight = 64.0;
            string widthstring = null;
            string heightstring = null;
            string PageNumstring = null;
            string[] PageNumList = null;
            int[] PageNum = null;
            string HVstring = null;
            string Rectstring = null;
            string[] TitlePosList = null;
            int[] xpos = null;
            int[] ypos = null;
            int[] width = null;
            int[] height = null;
            section = "GENERATECUTPICTURE_TITLEIMAGE";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "SAVEPATH", out TitlePath);
            // Plain assignment overwrites the SAVEPATH status; a missing path is caught by the
            // Directory.Exists check at the end.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "TITLE_WIDTH", out widthstring);
            try
            {
                TitleWidth = Convert.ToDouble(widthstring);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "TITLE_HEIGHT", out heightstring);
            try
            {
                TitleHeight = Convert.ToDouble(heightstring);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "PAGENUMARRAY", out PageNumstring);
            // An empty PAGENUMARRAY leaves PageNum null, which rejects the section at the end.
            if (PageNumstring != "")
            {
                try
                {
                    PageNumList = PageNumstring.Split(new char[] { ',' });
                    PageNum = new int[PageNumList.Count()];
                    for (int i = 0; i < PageNumList.Count(); i++)
                    {
                        PageNum[i] = Convert.ToInt32(PageNumList[i]);
                    }
                }
                catch
                {
                    iResult = -1;
                }
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "PAGEHV", out HVstring);
            // RECTARRAY holds one rectangle per comma-separated entry, each written as four
            // space-separated integers: x, y, width and height.
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "RECTARRAY", out Rectstring);

            try
            {
                // Example: "10 20 100 50,0 0 30 30" gives xpos [10,0], ypos [20,0], width [100,30]
                // and height [50,30]. An empty RECTARRAY splits into one empty entry, which has a
                // single part and so rejects the section.
                TitlePosList = Rectstring.Split(new char[] { ',' });
                xpos = new int[TitlePosList.Count()];
                ypos = new int[TitlePosList.Count()];
                width = new int[TitlePosList.Count()];
                height = new int[TitlePosList.Count()];
                for (int i = 0; i < TitlePosList.Count(); i++)
                {
                    // Splitting on single spaces keeps empty parts. A space after a comma, as in
                    // "10 20 100 50, 0 0 30 30", or two spaces in a row give five parts and fail
                    // the count check.
                    string[] RectValues = TitlePosList[i].Split(new char[] { ' ' });
                    // A wrong count marks failure and moves on, leaving zeros in that slot. Later
                    // entries are still parsed, but the section is rejected.
                    if (RectValues.Count() != 4)
                    {
                        iResult = -1;
                        continue;
                    }
                    xpos[i] = Convert.ToInt32(RectValues[0]);
                    ypos[i] = Convert.ToInt32(RectValues[1]);
                    width[i] = Convert.ToInt32(RectValues[2]);
                    height[i] = Convert.ToInt32(RectValues[3]);
                }
            }
            catch
            {
                iResult = -1;
            }

            Model.GeneralModel.TitleModel TitleBase = new Model.GeneralModel.TitleModel();
            TitleBase.TitleImgPath = TitlePath;
            TitleBase.TitleWidth = TitleWidth;
            TitleBase.TitleHeight = TitleHeight;
            // Only an exact "H" or "V" stores the page list, in the horizontal or the vertical
            // property.
            if (HVstring == "H")
            {
                TitleBase.TitleHIDList = PageNum;
            }
            else if (HVstring == "V")
            {
                TitleBase.TitleVIDList = PageNum;
            }
            TitleBase.RectXpos = xpos;
            TitleBase.RectYpos = ypos;
            TitleBase.RectWidth = width;
            TitleBase.RectHeight = height;

            IniModel.TitleModel = TitleBase;
            // The section is rejected when the save folder does not exist, when no page numbers
            // were given, or when any read or parse failed; the rectangles arrays are dropped with
            // it.
            if (!Directory.Exists(TitlePath) || PageNum == null || iResult == -1)
            {
                IniModel.TitleModel = null;
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// web生成cebx图片节点
        /// </summary>
        public static int PraserIniCebxWeb(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            //参数
            string section = null;
            string CebxPath = null;
            string WebRectstring = null;
            Rect WebRect = new Rect();
            string URL = null;
            string ScaleToFit = null;
            bool ScaleToFitbool = false;
            string NeedNavBar = null;
            bool NeedNavBarbool = false;
            string waittimestring = null;
            // These defaults never reach the model: it is built only when every read and parse
            // succeeded.
            int waittime = 5;
            string scalestring = null;
            double scaletimes = 1;
            string imagepath = null;
            string dpistring = null;
            int dpi = 144;

            section = "GENERATEWEBCEBXIMAGE";

            // This status is overwritten by the next read, and CEBXPATH is not checked for
            // existence.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "CEBXPATH", out CebxPath);

            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "CONTENTRECT", out WebRectstring);
            try
            {
                System.Windows.RectConverter RectConverter = new System.Windows.RectConverter();
                // RectConverter parses with the invariant culture. It expects four numbers
                // separated by commas or spaces, as x, y, width, height, for example
                // "0,0,1024,768"; "Empty" gives Rect.Empty. An empty or malformed value throws, is
                // caught here, and the section is rejected.
                WebRect = (Rect)RectConverter.ConvertFrom(null, null, WebRectstring);
            }
            catch
            {
                iResult = -1;
            }

            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "URL", out URL);

            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALETOFIT", out ScaleToFit);
            // Only a value equal to TRUE, ignoring case, sets the flag; "1", "yes" or an empty
            // value leave it false without failing the section.
            if (ScaleToFit.ToUpper() == "TRUE")
            {
                ScaleToFitbool = true;
            }

            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "NEEDNAVBAR", out NeedNavBar);
            if (NeedNavBar.ToUpper() == "TRUE")
            {
                NeedNavBarbool = true;
            }
            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "WAITTIME", out waittimestring);
            try
            {
                // An empty or non-numeric WAITTIME, SCALE or DPI rejects the section.
                waittime = Convert.ToInt32(waittimestring);
            }
            catch
            {
                iResult = -1;
            }

            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALE", out scalestring);
            try
            {
                scaletimes = Convert.ToDouble(scalestring);
            }
            catch
            {
                iResult = -1;
            }

            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "IMAGEPATH", out imagepath);
            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "DPI", out dpistring);
            try
            {
                dpi = Convert.ToInt32(dpistring);
            }
            catch
            {
                iResult = -1;
            }

            // The model is assigned only on full success; on failure CebxWebModel is not touched,
            // and -1 is returned.
            if (iResult == 0)
            {
                Model.GeneralModel.CebxWebModel webmodel = new Model.GeneralModel.CebxWebModel();
                webmodel.CebxPath = CebxPath;
                webmodel.WebRect = WebRect;
                webmodel.URL = URL;
                webmodel.ScaleToFit = ScaleToFitbool;
                webmodel.NeedNavBar = NeedNavBarbool;
                webmodel.waittime = waittime;
                webmodel.scaletimes = scaletimes;
                webmodel.ImagePath = imagepath;
                webmodel.dpi = dpi;
                IniModel.CebxWebModel = webmodel;
            }
            return iResult;
        }

        /// <summary>
        /// 解析生成MP4图片节点
        /// </summary>
        public static int PraserIniMp4Image(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string SavePath = null;
            string VideoPath = null;
            section = "GENMP4IMAGE";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "SAVEPATH", out SavePath);
            // With plain assignment, the method's result is only the VIDEOPATH read status.
            // Neither path is checked, and the model is stored whatever the result.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "VIDEOPATH", out VideoPath);

            Model.GeneralModel.Mp4ImageModel MP4Model = new Model.GeneralModel.Mp4ImageModel();
            MP4Model.SavePath = SavePath;
            MP4Model.VideoPath = VideoPath;

            IniModel.Mp4ImageModel = MP4Model;

            return iResult;
        }

        /// <summary>
        /// 生成网页横屏节点
        /// </summary>
        public static int PraserIniWebImageH(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            //参数
            string section = null;
            string URL = null;
            string width = null;
            string height = null;
            string ScaleToFit = null;
            string waittimestring = null;
            string imagepath = null;

            // The defaults of 64 and 5 never reach the model, because any parse failure keeps it
            // from being built.
            int Width = 64;
            int Height = 64;
            bool ScaleToFitbool = false;
            int waittime = 5;


            section = "GENERATEWEBIMAGE_H";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "URL", out URL);
            // This read overwrites the URL status; the URL itself is not validated.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "WIDTH", out width);
            try
            {
                // An empty or non-numeric WIDTH, HEIGHT or WAITTIME rejects the section.
                Width = Convert.ToInt32(width);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "HEIGHT", out height);

            try
            {
                Height = Convert.ToInt32(height);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALETOFIT", out ScaleToFit);
            // The same TRUE-ignoring-case rule as elsewhere: any other text means false.
            if (ScaleToFit.ToUpper() == "TRUE")
            {
                ScaleToFitbool = true;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "WAITTIME", out waittimestring);
            try
            {
                waittime = Convert.ToInt32(waittimestring);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "IMAGEPATH", out imagepath);

            // The model is built only when every read and parse succeeded; otherwise
            // WebImageHModel is left untouched.
            if (iResult == 0)
            {
                Model.GeneralModel.WebImageHModel webmodel = new Model.GeneralModel.WebImageHModel();
                webmodel.URL = URL;
                webmodel.Width = Width;
                webmodel.Height = Height;
                webmodel.ScaleToFit = ScaleToFitbool;
                webmodel.waittime = waittime;
                webmodel.ImagePath = imagepath;
                IniModel.WebImageHModel = webmodel;
            }
            return iResult;
        }

        /// <summary>
        /// 生成网页竖屏节点
        /// </summary>
        public static int PraserIniWebImageV(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            //参数
            string section = null;
            string URL = null;
            string width = null;
            string height = null;
            string ScaleToFit = null;
            string waittimestring = null;
            string imagepath = null;

            // As in the horizontal section, these defaults are overwritten or the model is not
            // built.
            int Width = 64;
            int Height = 64;
            bool ScaleToFitbool = false;
            int waittime = 5;


            section = "GENERATEWEBIMAGE_V";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "URL", out URL);
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "WIDTH", out width);
            try
            {
                // This is the same parsing as the horizontal section; empty or bad input rejects
                // the section.
                Width = Convert.ToInt32(width);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "HEIGHT", out height);

            try
            {
                Height = Convert.ToInt32(height);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALETOFIT", out ScaleToFit);
            // Only a case-insensitive TRUE sets the flag.
            if (ScaleToFit.ToUpper() == "TRUE")
            {
                ScaleToFitbool = true;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "WAITTIME", out waittimestring);
            try
            {
                waittime = Convert.ToInt32(waittimestring);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "IMAGEPATH", out imagepath);

            if (iResult == 0)
            {
                Model.GeneralModel.WebImageVModel webmodel = new Model.GeneralModel.WebImageVModel();
                webmodel.URL = URL;
                webmodel.Width = Width;
                webmodel.Height = Height;
                webmodel.ScaleToFit = ScaleToFitbool;
                webmodel.waittime = waittime;
                webmodel.ImagePath = imagepath;
                // The vertical settings go to their own property, so a file can define both
                // orientations at once.
                IniModel.WebImageVModel = webmodel;
            }
            return iResult;
        }

        /// <summary>
        /// 生成单个cebx预览图节点
        /// </summary>
        public static int PraserIniSingleImage(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            //参数
            string section = null;
            string JournalPath = null;
            string CebxPath = null;
            string ImagePath = null;
            string ScaleString = null;
            double scaletimes = 1;
            string EncryptedExfc = null;
            bool EncryptedExfcbool = false;
            string EncryptedPluginRes = null;
            bool EncryptedPluginResbool = false;
            string AbsolutePluginResPath = null;
            bool AbsolutePluginResPathbool = false;
            string DPI = null;
            // The defaults never reach the model, because a failed parse blocks its creation.
            int dpi = 144;

            section = "GENERATESINGLEIMAGE";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "JOURNALPATH", out JournalPath);
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "CEBXPATH", out CebxPath);
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "PREVIEWIMAGENAME", out ImagePath);
            // Plain assignments: the JOURNALPATH, CEBXPATH and PREVIEWIMAGENAME statuses are
            // overwritten by this SCALE read.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALE", out ScaleString);
            try
            {
                scaletimes = Convert.ToDouble(ScaleString);
            }
            catch
            {
                iResult = -1;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "ENCRYPTEDEXFC", out EncryptedExfc);
            // This flag and the two below are true only for a case-insensitive TRUE; anything
            // else, even an empty value, gives false without failing.
            if (EncryptedExfc.ToUpper() == "TRUE")
            {
                EncryptedExfcbool = true;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "ENCRYPTEDPLUGINRES", out EncryptedPluginRes);
            if (EncryptedPluginRes.ToUpper() == "TRUE")
            {
                EncryptedPluginResbool = true;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "ABSOLUTEPLUGINRESPATH", out AbsolutePluginResPath);
            if (AbsolutePluginResPath.ToUpper() == "TRUE")
            {
                AbsolutePluginResPathbool = true;
            }
            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "DPI", out DPI);
            try
            {
                dpi = Convert.ToInt32(DPI);
            }
            catch
            {
                iResult = -1;
            }

            // Only JOURNALPATH must name an existing folder, and an empty value fails this check.
            // CEBXPATH and PREVIEWIMAGENAME are passed through unchecked.
            if (!Directory.Exists(JournalPath))
            {
                iResult = -1;
            }

            // The model is stored only when every step succeeded.
            if (iResult == 0)
            {
                Model.GeneralModel.SingleImageModel SImgmodel = new Model.GeneralModel.SingleImageModel();
                SImgmodel.JournalPath = JournalPath;
                SImgmodel.CebxPath = CebxPath;
                SImgmodel.ImagePath = ImagePath;
                SImgmodel.Scale = scaletimes;
                SImgmodel.EncryptedExfc = EncryptedExfcbool;
                SImgmodel.EncryptedPluginRes = EncryptedPluginResbool;
                SImgmodel.AbsolutePluginResPath = AbsolutePluginResPathbool;
                SImgmodel.dpi = dpi;
                IniModel.SingleImageModel = SImgmodel;
            }
            return iResult;
        }

        /// <summary>
        /// 生成单个cebx的标题预览图节点
        /// </summary>
        public static int PraserIniSingleTitleImage(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            //参数
            string section = null;
            string JournalPath = null;
            string CebxPath = null;
            string ImagePath = null;
            string ScaleString = null;
            double Scale = 1;
            string EncryptedExfc = null;
            bool EncryptedExfcbool = false;
            string EncryptedPluginRes = null;
            bool EncryptedPluginResbool = false;
            string AbsolutePluginResPath = null;
            bool AbsolutePluginResPathbool = false;
            string DPI = null;
            int dpi = 144;
            // The initial strings and numbers here are overwritten by the reads and parses below
            // and never reach the model, since any parse failure rejects it.
            string XPOS = "0";
            int xpos = 0;
            string YPOS = "0";
            int ypos = 0;
            string WIDTH = "0";
            int width = 5;
            string HEIGHT = "0";
            int height = 5;
            string TITLEWIDTH = "0";
            int titlewidth = 5;
            string TITILEHEIGHT = "0";
            int titleheight = 5;


            section = "GENERATESINGLETITLEIMAGE";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "JOURNALPATH", out JournalPath);
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "CEBXPATH", out CebxPath);
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "PREVIEWIMAGENAME", out ImagePath);
            // Plain assignment: only this SCALE read's status carries on from the first four
            // reads.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "SCALE", out ScaleString);
            try
            {
                Scale = Convert.ToDouble(ScaleString);
            }
            catch
            {
                iResult = -1;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "ENCRYPTEDEXFC", out EncryptedExfc);
            if (EncryptedExfc.ToUpper() == "TRUE")
            {
                EncryptedExfcbool = true;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "ENCRYPTEDPLUGINRES", out EncryptedPluginRes);
            if (EncryptedPluginRes.ToUpper() == "TRUE")
            {
                EncryptedPluginResbool = true;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "ABSOLUTEPLUGINRESPATH", out AbsolutePluginResPath);
            if (AbsolutePluginResPath.ToUpper() == "TRUE")
            {
                AbsolutePluginResPathbool = true;
            }
            //参数
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "DPI", out DPI);
            try
            {
                dpi = Convert.ToInt32(DPI);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "XPOS", out XPOS);
            try
            {
                // Empty or non-numeric SCALE, DPI, XPOS, YPOS, WIDTH, HEIGHT or title sizes
                // reject the section.
                xpos = Convert.ToInt32(XPOS);
            }
            catch
            {
                iResult = -1;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "YPOS", out YPOS);
            try
            {
                ypos = Convert.ToInt32(YPOS);
            }
            catch
            {
                iResult = -1;
            }


            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "WIDTH", out WIDTH);
            try
            {
                width = Convert.ToInt32(WIDTH);
            }
            catch
            {
                iResult = -1;
            }

            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "HEIGHT", out HEIGHT);
            try
            {
                height = Convert.ToInt32(HEIGHT);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "TITLEWIDTH", out TITLEWIDTH);
            try
            {
                titlewidth = Convert.ToInt32(TITLEWIDTH);
            }
            catch
            {
                iResult = -1;
            }

            // The key looked up is TITILEHEIGHT, spelled exactly so. A file that names it
            // otherwise yields an empty value, and the section is rejected.
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "TITILEHEIGHT", out TITILEHEIGHT);
            try
            {
                titleheight = Convert.ToInt32(TITILEHEIGHT);
            }
            catch
            {
                iResult = -1;
            }

            // JOURNALPATH must be an existing folder, as in the single-image section.
            if (!Directory.Exists(JournalPath))
            {
                iResult = -1;
            }

            if (iResult == 0)
            {
                Model.GeneralModel.SingleTitleImageModel SImgmodel = new Model.GeneralModel.SingleTitleImageModel();
                SImgmodel.JournalPath = JournalPath;
                SImgmodel.CebxPath = CebxPath;
                SImgmodel.ImagePath = ImagePath;
                SImgmodel.Scale = Scale;
                SImgmodel.EncryptedExfc = EncryptedExfcbool;
                SImgmodel.EncryptedPluginRes = EncryptedPluginResbool;
                SImgmodel.AbsolutePluginResPath = AbsolutePluginResPathbool;
                SImgmodel.dpi = dpi;
                // System.Windows.Rect throws ArgumentException for a negative width or height.
                // This call is outside any try, so a negative WIDTH or HEIGHT leaves the parser as
                // an exception rather than a -1 result. Example: XPOS 10, YPOS 20, WIDTH 300 and
                // HEIGHT 40 give a rectangle at (10,20) sized 300 by 40.
                SImgmodel.TitleRect = new Rect(xpos, ypos, width, height);
                SImgmodel.ImageWidth = titlewidth;
                SImgmodel.ImageHeight = titleheight;
                IniModel.SingleTitleImageModel = SImgmodel;
            }
            return iResult;
        }

        /// <summary>
        /// 生成单个3D数据节点
        /// </summary>
        public static int PraserIniOptimize3D(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string ObjFilePath = null;
            section = "OPTIMIZE3DDATA";
            // This is the only read, so its status is the result. The path is not checked, and the
            // model is stored whatever the result.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "OBJPATHFILENAME", out ObjFilePath);

            Model.GeneralModel.Optimize3DModel Optimize3DBase = new Model.GeneralModel.Optimize3DModel();
            Optimize3DBase.ObjFilePath = ObjFilePath;

            IniModel.Optimize3DModel = Optimize3DBase;

            return iResult;
        }

        /// <summary>
        /// 生成方正导出Ini节点
        /// </summary>
        public static int PraserIniBeldevoExportIni(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string FilePath = null;
            section = "BELDEVOEXPORTFILENAME";
            // The single read's status is the result, and the model is stored even when it is -1.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "FILEPATH", out FilePath);

            Model.GeneralModel.EvriVia ExportBase = new Model.GeneralModel.EvriVia();
            ExportBase.FilePath = FilePath;

            IniModel.EvriVia = ExportBase;

            return iResult;
        }


        /// <summary>
        /// 生成empty cebx节点
        /// </summary>
        public static int PraserIniGenEmptyCebx(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string EmptyCebxPath = null;
            string EmptyExfcPath = null;
            string CebxPixelWidth = "0";
            int cebxPixelWidth = 0;
            string CebxPixelHeight = "0";
            int cebxPixelHeight = 0;
            // The defaults never reach the model, because a failed parse blocks its creation.
            string DPI = "72";
            int dpi = 72;

            section = "GENEMPTYCEBX";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "EXFCPATH", out EmptyExfcPath);
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "CEBXPATH", out EmptyCebxPath);

            // Plain assignment overwrites the EXFCPATH and CEBXPATH statuses; neither path is
            // checked.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "CEBXPIXELWIDTH", out CebxPixelWidth);
            try
            {
                // An empty or non-numeric pixel size or DPI rejects the section.
                cebxPixelWidth = Convert.ToInt32(CebxPixelWidth);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "CEBXPIXELHEIGHT", out CebxPixelHeight);
            try
            {
                cebxPixelHeight = Convert.ToInt32(CebxPixelHeight);
            }
            catch
            {
                iResult = -1;
            }
            iResult |= Service.IniParser.GetIniKeyValue(IniFilePath, section, "DPI", out DPI);
            try
            {
                dpi = Convert.ToInt32(DPI);
            }
            catch
            {
                iResult = -1;
            }
            // The model is stored only when the size and DPI values all parsed.
            if (iResult == 0)
            {
                Model.GeneralModel.EmptyCebxModel EmptyCebxBase = new Model.GeneralModel.EmptyCebxModel();
                EmptyCebxBase.CebxPath = EmptyCebxPath;
                EmptyCebxBase.ExfcPath = EmptyExfcPath;
                EmptyCebxBase.CebxPixelWidth = cebxPixelWidth;
                EmptyCebxBase.CebxPixelHeight = cebxPixelHeight;
                EmptyCebxBase.dpi = dpi;
                IniModel.EmptyCebxModel = EmptyCebxBase;
            }
            return iResult;
        }


        /// <summary>
        /// 渲染cebx为jpg节点
        /// </summary>
        public static int PraserIniRenderCebx(string IniFilePath, ref Model.GeneralModel.INIModel IniModel)
        {
            int iResult = 0;

            string section = null;
            string JpgPath = null;
            string CebxPath = null;
            string DPI = "72";
            int dpi = 72;

            section = "RENDERCEBXTOJPG";
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "JPGPATH", out JpgPath);
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "CEBXPATH", out CebxPath);
            
            // Plain assignment overwrites the JPGPATH and CEBXPATH statuses, so the result from
            // here on depends only on the DPI read and parse.
            iResult = Service.IniParser.GetIniKeyValue(IniFilePath, section, "DPI", out DPI);
            try
            {
                dpi = Convert.ToInt32(DPI);
            }
            catch
            {
                iResult = -1;
            }
            // The model is stored only on success; neither path is checked for existence.
            if (iResult == 0)
            {
                Model.GeneralModel.RenderCebxModel RenderCebxBase = new Model.GeneralModel.RenderCebxModel();
                RenderCebxBase.CebxPath = CebxPath;
                RenderCebxBase.JpgPath = JpgPath;
                RenderCebxBase.dpi = dpi;
                IniModel.RenderCebxModel = RenderCebxBase;
            }
            return iResult;
        }
    }
}
