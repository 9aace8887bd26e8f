/*
 * Renders the components of a page into a WPF DrawingContext and exposes native helpers for PNG
 * and video-frame output. RenderComponentsinPage works through the page's component files one at a
 * time. Each file is decoded to a temporary ".bak" copy. The Cebx parser is initialized around
 * that copy when the page's package path ends in "cebx". RenderSingleComponent then parses the
 * copy into a model and lets the model draw itself, unless the model's deciding animation has
 * action type "IN". The temporary copy is deleted once its component is done.
 */
using System;
using System.IO;
using System.Linq;
using Model.ComponentModel;
using Model.GeneralModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using Model.ComponentModel.EnumConstants;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Service;


namespace MainFrame
{
    ///备注，这块的代码需要重复用到，为了减少工作量，这块的代码现在直接拷贝过来用。

    public static class ComponentParser
    {
        /// <summary>
        /// The source is stretched to exactly w by h with no regard for aspect ratio, so 200×100
        /// scaled to 50×50 shrinks the width by 4 and the height by 2. The source is not changed
        /// and the returned bitmap is a new object, so the caller disposes both.
        /// </summary>
        public static Bitmap Scale(this Bitmap bmp, int w, int h)
        {
            var newBmp = new Bitmap(w, h);
            using (var g = Graphics.FromImage(newBmp))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.DrawImage(bmp, 0, 0, w, h);
            }
            return newBmp;
        }
        /// <summary>
        /// Buffers and sizes go straight through to the native PNG writer; CharSet.Unicode marshals
        /// the path as UTF-16.
        /// </summary>
        [DllImport("GenPNG.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int generatePNGFile(Byte[] pImageBuffer, Byte[] pMaskBuffer, int nWidth, int nHeight, string szPngPath);

        /// <summary>
        /// Bound by its decorated stdcall export name, so EntryPoint must match the DLL's export
        /// exactly; GenPrePostImages treats a return of 0 as success.
        /// </summary>
        [DllImport("FFmpegWrapper.dll", EntryPoint = "_GenMp4Image@8", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GenMp4Image(string infilename, string outfilename);
        
        //返回值为0表示成功，其他表示失败
        /// <summary>
        /// 渲染单页缩略图
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="cebxPageModel"></param>
        /// <param name="szJournalPath"></param>
        /// <param name="fxxml"></param>
        /// <returns></returns>
        public static int RenderComponentsinPage(DrawingContext dc, PageModel cebxPageModel, string szJournalPath, FXModel fxxml)
        {
            // Stays 0 unless some component throws while rendering, then becomes -1; a later
            // success does not reset it.
            int iRes = 0;
            for (int j = 0; j < cebxPageModel.ExfcPath.Count(); j++)
            {
                // The decoded copy sits beside the source with ".bak" appended, e.g. "p1.exfc"
                // becomes "p1.exfc.bak", and is removed at the end of this iteration.
                string decodeExfcPath = cebxPageModel.ExfcPath[j] + ".bak";
                EnDecode.ExfcDecode(cebxPageModel.ExfcPath[j], decodeExfcPath, fxxml.EncryptedExfc);
                // The test compares the last four characters case-sensitively, so "a.CEBX" skips
                // initialization; init and destroy run once per component and are paired by the
                // same test below.
                if (cebxPageModel.CebxPath.Substring(cebxPageModel.CebxPath.Length - 4, 4) == "cebx")
                {
                    CebxParser.CebxInitial(cebxPageModel.CebxPath);
                }
                // Only rendering failures are caught here; an exception from decoding or parser
                // initialization goes to the caller.
                try
                {
                    // frompopup is false here, so RenderSingleComponent appends "\\JournalData\\"
                    // to the journal path.
                    RenderSingleComponent(dc, decodeExfcPath, cebxPageModel.AnimationIDList, szJournalPath, fxxml, cebxPageModel.HV, false);
                }
                catch (System.Exception rderrorEx)
                {
                    System.Diagnostics.Trace.WriteLine("错误信息：" + rderrorEx.Message + " 出错页面：" + cebxPageModel.PageID.ToString() + cebxPageModel.HV.ToString());
                    iRes = -1;
                }

                if (cebxPageModel.CebxPath.Substring(cebxPageModel.CebxPath.Length - 4, 4) == "cebx")
                {
                    CebxParser.CebxDestroy();
                }
                // Runs for every component, whether rendering threw or not.
                File.Delete(decodeExfcPath);
            }
            return iRes;
        }
        /// <summary>
        /// PCSDK专细化单个组件渲染
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="ExfcPath"></param>
        /// <param name="szJournalPath"></param>
        /// <param name="fxxml"></param>
        /// <param name="HV"></param>
        public static void RenderSingleComponent(DrawingContext dc, string ExfcPath, string sAnimationIDList, string szJournalPath, FXModel fxxml, enumPageOrientation HV, Boolean frompopup)
        {
            //和新盘对应
            string FullJournalpath = szJournalPath + "\\JournalData\\";
            // Example: szJournalPath "D:\\J" normally becomes "D:\\J\\JournalData\\", but stays
            // "D:\\J" for a popup.
            if (frompopup == true)
            {
                FullJournalpath = szJournalPath;
            }
            // This check runs last, so an absolute plugin resource path overrides both cases above
            // and the model receives null.
            if (fxxml.AbsolutePluginResPath == true)
            {
                FullJournalpath = null;
            }

            XMLParser xmlpaser = new XMLParser();

            if (!File.Exists(ExfcPath)) throw new ArgumentException("exfc文件不存在或路径有误!");//如果文件不存在，返回

            CommonBaseModel modelObj = null;
            try
            {
                modelObj = xmlpaser.GenerateModelObj(ExfcPath);
            }
            catch (Exception ex)
            {
                // Only the message is kept; the parser's exception type and stack trace are
                // replaced by an ArgumentException.
                throw new ArgumentException(ex.Message);
            }
            int AnimationArrayNum = modelObj.Animation_Array.Count;

            // With no animations the component is always drawn.
            if (AnimationArrayNum != 0)
            {
                // The animation whose ID appears first in sAnimationIDList decides. IDs are found
                // by substring search, so ID 1 also matches inside "12". An ID not in the list is
                // passed over; if none is found, the first animation decides.
                if (sAnimationIDList != null)
                {
                    int[] AnimationIDIndex = new int[AnimationArrayNum];
                    // 10000 is a sentinel: a match at a string position of 10000 or more never
                    // counts as the earliest.
                    int minnum = 10000;
                    int minIndex = 0;
                    // Example: with the list "5,12" and animations whose IDs are [12, 5], the
                    // positions are [2, 0], so minIndex becomes 1 and the animation with ID 5
                    // decides.
                    for (int i = 0; i < AnimationArrayNum; i++)
                    {
                        int AnimationID = modelObj.Animation_Array[i].Animation_ID;
                        AnimationIDIndex[i] = sAnimationIDList.IndexOf(AnimationID.ToString());
                        if (AnimationIDIndex[i] >= 0 && AnimationIDIndex[i] < minnum)
                        {
                            minnum = AnimationIDIndex[i];
                            minIndex = i;
                        }
                    }
                    // When the deciding animation's action type is "IN", nothing is drawn.
                    if (modelObj.Animation_Array[minIndex].Animation_Action_Type == "IN")
                    {
                        return;
                    }
                }
                else
                {
                    if (modelObj.Animation_Array[0].Animation_Action_Type == "IN")
                    {
                        return;
                    }
                }
            }
            modelObj.RenderComponent(dc, ExfcPath, HV, FullJournalpath, fxxml);

        }

    }
}
