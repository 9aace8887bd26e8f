/*
 * Wraps a native library that opens a cebx file, reports its exfc files and renders pages to PNG.
 * The native calls take no document argument, so reading and rendering depend on an earlier
 * CebxInitial, and CebxDestroy resets that state. ParseExfc runs the whole sequence for one page.
 * It opens the file, reads the comma-separated exfc list into a buffer that grows on demand, and
 * turns each entry into an absolute path beside the cebx file before destroying. The other methods
 * expose open and destroy separately, or derive a page size or exfc list from a path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.IO;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Linq;


namespace Service
{
    public static class CebxParser
    {
        [DllImport("CebxtoPngDllImg.dll", EntryPoint = "CebxInitial", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CebxInitial(string inFilename);

        [DllImport("CebxtoPngDllImg.dll", EntryPoint = "CebxRender", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CebxRender(int pageindex, int outdpi, string outFilename);

        [DllImport("CebxtoPngDllImg.dll", EntryPoint = "CebxDocUnit2Pixel", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CebxDocUnit2Pixel(double sizein, int dpi, double scale, StringBuilder sizeout);

        [DllImport("CebxtoPngDllImg.dll", EntryPoint = "CebxGetExfc", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CebxGetExfc(StringBuilder outExfcFilename, int nLength);

        [DllImport("CebxtoPngDllImg.dll", EntryPoint = "CebxDestroy", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CebxDestroy();

        /// <summary>
        /// Replaces each element in place with the result of ParseExfc and returns the same list
        /// instance.
        /// </summary>
        public static List<Model.GeneralModel.PageModel> ParseExfcList(List<Model.GeneralModel.PageModel> PageModelList)
        {
            int pageCount = PageModelList.Count();
            int i = 0;
            for (; i < pageCount; i++)
            {
                PageModelList[i] = ParseExfc(PageModelList[i]);
            }
            return PageModelList;
        }
        //解析cebx,解析出exfc，赋值到pageModel的ExfcPath
        public static Model.GeneralModel.PageModel ParseExfc(Model.GeneralModel.PageModel pageModel)
        {
            // 0 means success so far; -13 marks a missing or unopenable file, and -15 marks a
            // failed exfc read.
            int nResult = 0;
            int nlength = 1024;
            StringBuilder outFilename = new StringBuilder(nlength);//exfc的路径
            // This sentinel text still being present afterwards means the native call wrote no
            // file list.
            outFilename.Append(@"no exfc");
            if (nResult == 0 && File.Exists(pageModel.CebxPath))
            {
                int initResult = CebxInitial(pageModel.CebxPath);
                // Only -1 is treated as failure; any other return value lets parsing continue.
                if (initResult == -1)
                {
                    nResult = -13;
                    System.Windows.Forms.MessageBox.Show("错误信息：cebx初始化失败，文件内容异常!" + "出错页面：" + pageModel.CebxPath);
                }
            }
            else
            {
                // A missing file is never initialised, so nothing is read from it or destroyed.
                nResult = -13;
            }
            if (nResult == 0)
            {
                //用于设置标记指针，cebxinitialed指示SimpleViewerWPF已经执行cebxinitial方法，为下面的cebxdestory提供条件（与SimpleViewWPF类似）
                pageModel.cebxinitialed = true;
                nResult = CebxGetExfc(outFilename, outFilename.Capacity);
                // -2 means the buffer was too small. Capacity doubles from 1024 to 2048 to 4096
                // and so on, and the call repeats until another code comes back.
                while (nResult == -2)
                {
                    nlength *= 2;
                    outFilename = new StringBuilder(nlength);
                    nResult = CebxGetExfc(outFilename, outFilename.Capacity);
                }
                if (nResult == -1)
                {
                    nResult = -15;
                    System.Windows.Forms.MessageBox.Show("错误信息：解析exfc路径出错!" + "出错页面：" + pageModel.CebxPath);
                }
            }
            if (outFilename.ToString() != "no exfc" || nResult != 0) //刚打开内容展示区时只执行了openfilec方法，nResult为0,cebxinitialed为false.
            {
                // Paths are built only when the native side wrote a list and no error occurred;
                // otherwise ExfcPath is left as it was.
                if (outFilename.ToString() != "no exfc" && nResult == 0)
                {
                    // The element after the last comma is never used. For a list like
                    // "a/x.exfc,b/y.exfc," the empty tail is dropped and two paths are kept.
                    string[] exfcPaths = outFilename.ToString().Split(',');//字符串分割成数组
                    pageModel.ExfcPath = new List<string>();
                    for (int j = 0; j < exfcPaths.Length - 1; j++)
                    {
                        //去除尾部的exfc,为了添加exfc.XML文件名
                        string exfcDirectory = pageModel.CebxPath.Substring(0, pageModel.CebxPath.LastIndexOf("\\") + 1);
                        exfcPaths[j] = exfcDirectory + exfcPaths[j];//加上拼出的字符串是文件在计算机上唯一的路径名
                        exfcPaths[j] = exfcPaths[j].Replace("/", @"\");//替换字符串中的指定字符为另一指定字符

                        pageModel.ExfcPath.Add(exfcPaths[j]);
                    }
                }
            }

            // Destroy runs only after a successful open, keyed on the flag set above.
            if (pageModel.cebxinitialed)
            {
                CebxDestroy();//清空内容，复位
            }

            return pageModel;
        }

        //看图程序：选中页面时打开其cebx，选下一页时关闭
        public static int CreateCEBXFile(string cebxPath)
        {
            // Returns the native CebxInitial code. The caller must later call DestroyCEBXFile to
            // reset the native state.
            return CebxInitial(cebxPath);
        }

        public static int DestroyCEBXFile()
        {
            return CebxDestroy();
        }

        //页面大小（毫米）：第1页按72dpi光栅化后的像素大小换算
        public static Size GetCEBXSize(string cebxPath)
        {
            Size pageSize = new Size();
            string imgPath = Path.GetTempPath() + Path.GetRandomFileName() + ".png";
            // If opening or rendering returns nonzero, the zero-sized default is returned and no
            // file is read.
            if (CebxInitial(cebxPath) == 0 && CebxRender(1, 72, imgPath) == 0)
            {
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(imgPath))
                {
                    // Converts pixels at 72 dpi to millimetres: 595 px gives 595 * 25.4 / 72 ≈
                    // 209.9 mm.
                    pageSize = new Size(img.Width * 25.4 / 72, img.Height * 25.4 / 72);
                }
                File.Delete(imgPath);
            }
            return pageSize;
        }

        //页面的exfc路径列表，无exfc时为null
        public static List<string> GetPageExFuncOptionsURI(string cebxPath)
        {
            // A fresh PageModel is used, so ExfcPath keeps its default unless ParseExfc fills it.
            Model.GeneralModel.PageModel pageModel = new Model.GeneralModel.PageModel();
            pageModel.CebxPath = cebxPath;
            return ParseExfc(pageModel).ExfcPath;
        }
    }
}
