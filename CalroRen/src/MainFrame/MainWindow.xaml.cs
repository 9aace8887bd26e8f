/*
 * Runs as a helper process. It reads an INI file whose path must be placed in MainIniFilePath
 * before the window loads, then produces thumbnails and other images according to the file's
 * APPNAME. "FIMPT" and "VIDEOFIRSTFRAME" do all their work in one pass on load and then close the
 * window. "FEIXIANGEXPORT" and "FEIXIANGPREVIEW" keep running: a window hook queues page requests
 * into HandleList, and a 100 ms timer renders one queued page per tick. Two threads wait on named
 * kernel events and set the ready and close flags that the tick reads. The process ends through
 * Environment.Exit, and Trace writes everything to a log that is recreated at startup.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using CalroRen;
using CalroRen.Service;
using Model.GeneralModel;
using Model.ComponentModel.EnumConstants;
using Service;
using System.IO;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Threading;

namespace MainFrame
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        // INI文件
        public string MainIniFilePath;
        public string For3DIniFilePath;
        /// <summary>
        /// Overwritten in the load handler by the model that GenImagesParseIni builds.
        /// </summary>
        INIModel IniModel = new INIModel();
        INIModel For3DIniModel = new INIModel();

        //飞翔缩略图通用
        FXModel fxxml = new FXModel();
        List<CebxPageModel> CebxIndexList = new List<CebxPageModel>();
        /// <summary>
        /// Holds HandlePageMsg entries, which WndProc appends and the timer tick consumes in order.
        /// Entries are never removed, only marked handled. Access goes through SyncRoot locks.
        /// </summary>
        ArrayList HandleList = new ArrayList();
        /// <summary>
        /// Each tick stops this timer while it works and restarts it at the end, so ticks never
        /// overlap; a tick that ends the process does not restart it.
        /// </summary>
        System.Windows.Forms.Timer genimages = new System.Windows.Forms.Timer();
        private IntPtr hwnd;

        [DllImport("Convertor.dll", CharSet = CharSet.Unicode,
                 CallingConvention = CallingConvention.StdCall)]

        public static extern bool GetDataFromCOPYDATASTRUCT(IntPtr pCopyData, byte[] buffer, ref uint length);

        [DllImport("ConvertPostMsg.dll", EntryPoint = "_PostMsgConvert@16", CharSet = CharSet.Unicode,
                 CallingConvention = CallingConvention.StdCall)]
        public static extern int PostMsgConvert(string szWindowName, int MsgNum, int dParam, string sParam);

        /// <summary>
        /// The standard Win32 full access mask for event objects, which OpenEvent needs so that
        /// SetEvent can follow.
        /// </summary>
        public const int EVENT_ALL_ACCESS = 0x001F0003;  //2031619
        public const int WM_USER = 0x400;
        /// <summary>
        /// Private message numbers offset from WM_USER, e.g. WM_BEGIN is 0x400 + 65552 = 66576; the
        /// sending process must use the same values.
        /// </summary>
        public const int WM_BEGIN = WM_USER + 65552;
        public const int WM_PAGEINFO = WM_USER + 65554;
        public const int WM_END = WM_USER + 65553;
        public const int WM_READY = WM_USER + 65561;
        public const int WM_MYCLOSE = WM_USER + 65568;
        /// <summary>
        /// Sequential layout matching the Win32 copy-data structure, with lpData marshaled as an
        /// ANSI string pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int     cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        /// <summary>
        /// Read once when the type is initialized, so the running Application must already be an
        /// App instance when this window type is first used.
        /// </summary>
        static string strDir = (System.Windows.Application.Current as App).FPCImgMainPath;//应用程序启动目录
        static string logname = (System.Windows.Application.Current as App).LogFileName;
        /// <summary>
        /// Set by WndProc on WM_END. The tick exits only when this flag is set and every entry in
        /// HandleList is handled.
        /// </summary>
        bool ReceivedEndMsg = false;
        /// <summary>
        /// Holds the most recent non-zero page result; a later success does not clear it.
        /// </summary>
        int resbypage = 0;
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        static extern bool PostMessage(IntPtr hWnd, uint Msg, Int32 wParam, ref COPYDATASTRUCT lParam);
        /// <summary>
        /// Set by the ready-waiting thread and read by the tick and by PostmsgtoPreview. In preview
        /// mode no page is rendered until this flag is true.
        /// </summary>
        bool ReceivedReadyMsg = false;
        bool ReceivedCloseMsg = false;
        /// <summary>
        /// Guards ReceivedCloseMsg between the close-waiting thread, which sets it, and the final
        /// check in the tick.
        /// </summary>
        readonly object CloseMsgLock = new object();

        ThreadStart readyThreadStart;
        Thread readyThread;
        ThreadStart closeThreadStart;
        Thread closeThread;
        /// <summary>
        /// The previous log is deleted, with any failure ignored, and a new one is created, so each
        /// run starts with an empty log. The added listener sends every Trace call in this window
        /// to that file until logfile is closed.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            genimages.Tick += new EventHandler(genimages_Tick);

            try
            {
                if (File.Exists(strDir + logname))
                {
                    File.Delete(strDir + logname);
                }
            }
            catch
            { 
            }

            logfile = File.Create(strDir + logname);
            System.Diagnostics.Trace.Listeners.Add(new TextWriterTraceListener(logfile));
        }
        /// <summary>
        /// GenImagesByPage passes this flag into each short-lived GenThumbImg and reads it back, so
        /// setup done for one page is known to later pages.
        /// </summary>
        bool mRipEnvInitialed = false;
        public Stream logfile;
        /// <summary>
        /// res_total keeps the last non-zero result across stages. Any exception is logged, the log
        /// is closed and the process exits with code 0.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            int res = 0;
            int res_total = 0;
            DateTime starttime=new DateTime();
            DateTime endtime = new DateTime();
            starttime = DateTime.Now;

            // A null or missing INI path returns silently and leaves the window open.
            try
            {
                //判断MainIniFilePath是否为null或者指向文件是否存在
                if (MainIniFilePath == null) return;
                if (File.Exists(MainIniFilePath) == false) return;

                //开始解析Ini文件
                GenImagesParseIni(MainIniFilePath, out IniModel);
                // The return value of GenImagesParseIni is not checked. If the INI has no AppType,
                // this line throws NullReferenceException, and the catch below logs it and exits.
                APPNAME = IniModel.AppType.APPNAME;
                if (IniModel.AppType.APPNAME == "FIMPT")
                {
                    //新增，如果有packdatapath节点，那么输出整个期的缩略图
                    ArrayList IniContents = Service.IniParser.ReadSections(MainIniFilePath);
                    // Matches section names exactly and case-sensitively. When the section is
                    // found, thumbnails for the whole issue are generated before the single-page
                    // ones.
                    int packdataindex = IniContents.IndexOf("PACKDATAPATH");
                    if (packdataindex != -1)
                    {
                        GenThumbImg genpic = new GenThumbImg();
                        res = genpic.GenAllImge(IniModel);
                        if (res != 0)
                        {
                            res_total = res;
                        }
                    }
                    //输入单个页面缩略图
                    res = GenPrePostImages(IniModel);
                    if (fxxml.PageCotentType == Model.GeneralModel.MainModel.enumPageCotentType.PDF)
                    {
                        PDFParser.RipPdfEnvDestroy();
                    }

                    // The log is flushed and closed before the message box appears, so it is
                    // complete when the box points the user to it.
                    Trace.Flush();
                    logfile.Close();

                    if (res != 0)
                    {
                        res_total = res;
                    }
                    // A failure in either stage is enough to show the warning; the window closes
                    // afterwards in both cases.
                    if (res_total != 0)
                    {
                        System.Windows.Forms.MessageBox.Show("输出完成。\r\n\r\n输出过程中出现异常，具体信息请查看日志记录 ：" + strDir + logname, "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    endtime = DateTime.Now;
                    TimeSpan span = endtime - starttime;
                    this.Close();
                }
                else if (IniModel.AppType.APPNAME == "VIDEOFIRSTFRAME")
                {
                    res = GenPrePostImages(IniModel);
                    Trace.Flush();
                    logfile.Close();

                    endtime = DateTime.Now;
                    TimeSpan span = endtime - starttime;
                    this.Close();
                }
                else if ((IniModel.AppType.APPNAME == "FEIXIANGEXPORT") || (IniModel.AppType.APPNAME == "FEIXIANGPREVIEW"))
                {
                    //新增，解析期数据，生成缩略图相对应变量，进行页面缓存
                    GenImagesParseXML(IniModel, out fxxml);
                    // The hook needs the window's native handle, which exists once the window is
                    // loaded; WndProc receives the page messages from here on.
                    hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    System.Windows.Interop.HwndSource.FromHwnd(hwnd).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));

                   // From now on, page requests queued by WndProc are picked up on timer ticks.
                   genimages.Start();
                   genimages.Interval = 100;
                   // Both threads can block for hours on named events. They are not marked as
                   // background threads, but Environment.Exit ends the process without waiting for
                   // them.
                   closeThreadStart = new ThreadStart(waitclosepro);
                   closeThread = new Thread(closeThreadStart);
                   closeThread.Priority = ThreadPriority.AboveNormal;
                   
                   closeThread.Start();
                   readyThreadStart = new ThreadStart(waitreadypro);
                   readyThread = new Thread(readyThreadStart);
                   readyThread.Priority = ThreadPriority.AboveNormal;
                   readyThread.Start();

                }
                else
                {
                    // Nothing closes the window after this message.
                    System.Windows.MessageBox.Show("ini文件APPNAME描述异常,缩略图输出失败!");
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is logged before the process exits with code 0.
                Trace.WriteLine(ex.Message);
                Trace.Flush();
                logfile.Close();
                System.Environment.Exit(0);
            }
        }
        const uint WAIT_OBJECT_0 = 0x00000000;
        /// <summary>
        /// Signals the already existing named event "Global\\ExportDPSThread" to whichever process
        /// created it. In preview mode it then creates an auto-reset event and waits up to 3600 ×
        /// 1000 = 3,600,000 ms, one hour, for it. Only a signalled wait sets ReceivedReadyMsg. A
        /// timeout leaves the flag false, and preview ticks then never render.
        /// </summary>
        void waitreadypro()
        {
            IntPtr hevent = OpenEvent(EVENT_ALL_ACCESS, false, "Global\\ExportDPSThread");
            SetEvent(hevent);
            if (IniModel.AppType.APPNAME == "FEIXIANGPREVIEW")
            {
                IntPtr hevent2 = CreateEvent(IntPtr.Zero, false, false, "Global\\PCThumbImages");
                uint waitResult = WaitForSingleObject(hevent2, 3600 * 1000);
                System.Diagnostics.Trace.WriteLine("waitres=" + waitResult.ToString());
                if (waitResult == WAIT_OBJECT_0)
                {
                    ReceivedReadyMsg = true;
                    System.Diagnostics.Trace.WriteLine("ready消息收到了！");
                }
            }
        }
        /// <summary>
        /// In preview mode this waits up to 3600 × 24 × 1000 = 86,400,000 ms, 24 hours, on an
        /// auto-reset event. It then sets ReceivedCloseMsg whatever the wait returned, so a timeout
        /// also counts as a close. In other modes the thread returns at once.
        /// </summary>
        void waitclosepro()
        {
            if (IniModel.AppType.APPNAME == "FEIXIANGPREVIEW")
                {
            IntPtr hevent = CreateEvent(IntPtr.Zero, false, false, "Global\\PCThumbImagesForClose");
            uint waitResult = WaitForSingleObject(hevent, 3600 * 24 * 1000);
            lock (CloseMsgLock)
            {
                ReceivedCloseMsg = true;
            }
            System.Diagnostics.Trace.WriteLine("close消息收到了！");
                }
        }

        #region WndProc 重载
        /// <summary>
        /// Runs on the window's thread for every message but reacts only to the custom ones; none
        /// is marked handled here.
        /// </summary>
        public virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_BEGIN:
                    System.Diagnostics.Trace.WriteLine("APPNAME ："+APPNAME);
                    break;
                case WM_PAGEINFO://解释期/*生成这一页的缩略图*/
                    // wParam carries the page ID and lParam the orientation: 0 gives V, 1 gives H,
                    // and any other value is logged and the request dropped.
                    int pageid = wParam.ToInt32();

                    enumPageOrientation hv = enumPageOrientation.H;
                    int hvParam = lParam.ToInt32();//1为横向，0为纵向
                    if (hvParam == 0)
                        hv = enumPageOrientation.V;
                    else if (hvParam == 1)
                        hv = enumPageOrientation.H;
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("飞翔逐页消息参数错误！接收到消息为 ：PageID:" + pageid + "HV:" + hvParam);
                        break;
                    }

                    System.Diagnostics.Trace.WriteLine("接收消息 ：PageID:" + pageid + "HV:" + hv);

                    // Requests are not merged, so a second request for the same page is queued as
                    // a separate entry.
                    HandlePageMsg pageMsg = new HandlePageMsg();
                    pageMsg.PageID = pageid;
                    pageMsg.HV = hv;
                    lock (HandleList.SyncRoot)
                    {
                        HandleList.Add(pageMsg);
                    }
                    break;
                case WM_END:
                    ReceivedEndMsg = true;
                    System.Diagnostics.Trace.WriteLine("end消息收到了！");
                    break;
                case WM_READY:
                    break;
                case WM_MYCLOSE:
                    break;
            }

            // This method never sets handled, so the result is non-zero only when an earlier hook
            // has already set it.
            IntPtr rtInptr = System.IntPtr.Zero;
            if (handled == true)
                rtInptr = new System.IntPtr(1);

            return rtInptr;
        }
        #endregion
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr OpenEvent(int desiredAccess, bool inheritHandle, string name);

        [DllImport("kernel32.dll")]
        private static extern bool SetEvent(IntPtr hEvent);
        [DllImport("kernel32.dll")]
        private static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);
        /*
         *	生成单页图片
         * 
         * */
        private void genimages_Tick(object sender, EventArgs e)
        {
            // Each tick keeps a fixed order. First come the preview checks. Then at most one
            // queued page is rendered, marked handled and, in preview mode, announced. Last, the
            // end and close checks either exit the process or restart the timer.
            int res = 0;
            // If the close signal comes before the ready signal in preview mode, the close event
            // is signalled for the other side and the process exits without rendering.
            if ((ReceivedReadyMsg == false) && (ReceivedCloseMsg == true) && (APPNAME == "FEIXIANGPREVIEW"))
            {
                IntPtr hevent2 = OpenEvent(EVENT_ALL_ACCESS, false, "Global\\ExportDPSThreadClosePreviewWnd");
                SetEvent(hevent2);
                System.Environment.Exit(0);
                return;
            }
            // Returns with the timer still running, so in preview mode this check repeats every
            // 100 ms until the ready signal comes.
            if ((ReceivedReadyMsg == false) && (APPNAME == "FEIXIANGPREVIEW"))
            {
                return;
            }
            // Stopped before the slow rendering work so that no other tick can start while this
            // one runs.
            genimages.Stop();
            Thread.Sleep(50);
            HandlePageMsg p = null;
            lock (HandleList.SyncRoot)
            {
                // Entries are appended in arrival order, so this picks the oldest request that is
                // still open.
                foreach (HandlePageMsg h in HandleList)
                {
                    if ((h.handled == false) && (h.handling == false))
                    {
                        p = h;
                        break;
                    }
                }
            }
            // With no entry waiting, nothing is generated and the tick only runs the checks below.
            if (p != null)
            lock (p)
            {
                try
                {
                    // An exception here ends the process at once, and any pages still queued are
                    // not rendered.
                    res = GenImagesByPage(p.PageID, p.HV, IniModel, fxxml);
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLine(ex.Message + "PageID:" + p.PageID + "HV:" + p.HV);
                    Trace.Flush();
                    logfile.Close();
                    System.Environment.Exit(0);
                }
                if (res != 0)
                {
                    resbypage = res;
                }
            }
            lock (HandleList.SyncRoot)
            {
                foreach (HandlePageMsg h in HandleList)
                {
                    // Only the entry taken above is marked as handled; a repeated request for the
                    // same page and orientation stays queued for its own tick.
                    if (h == p)
                    {
                        h.handling = false;
                        h.handled = true;
                        System.Diagnostics.Trace.WriteLine("处理消息 ：PageID:" + h.PageID.ToString() + "HV:" + h.HV);
                        // The preview side is notified only while no close has been seen.
                        if ((APPNAME == "FEIXIANGPREVIEW") && (ReceivedCloseMsg ==false))
                        {
                            lock (HandleList.SyncRoot)
                            {
                                PostmsgtoPreview(h);
                            }
                        }
                        break;
                    }
                }
            }
            // Example: pages 3 and 4 are queued, then WM_END arrives. The tick that renders page 3
            // still finds page 4 unhandled and restarts the timer; the tick that renders page 4
            // exits.
            if (ReceivedEndMsg == true)
            {
                bool isfound = false;
                foreach (HandlePageMsg h in HandleList)
                {
                    if (h.handled == false)
                    {
                        isfound = true;
                        break;
                    }
                }
                if (isfound == false)
                {
                    // The same teardown as the one-pass FIMPT path: the PDF environment is
                    // destroyed only for PDF content, and the log is closed before the exit.
                    if (fxxml.PageCotentType == Model.GeneralModel.MainModel.enumPageCotentType.PDF)
                    {
                        PDFParser.RipPdfEnvDestroy();
                    }

                    Trace.Flush();
                    logfile.Close();

                    this.genimages.Stop();
                    Environment.Exit(0);
                    return;
                }
            }
            lock (CloseMsgLock)
            {
                // A close seen after a page is processed also ends the process, once the named
                // close event is signalled.
                if (true == ReceivedCloseMsg)
                {
                    IntPtr hevent2 = OpenEvent(EVENT_ALL_ACCESS, false, "Global\\ExportDPSThreadClosePreviewWnd");
                    SetEvent(hevent2);
                    System.Environment.Exit(0);
                    return;
                }
                else
                {
                    // Reached only when neither the end path nor the close path has exited.
                    this.genimages.Start();

                }
            }
        }
        private void PostmsgtoPreview(HandlePageMsg h)
        {
            // The standard WM_COPYDATA message number, passed to PostMsgConvert together with the
            // page ID and the path.
            const int WM_COPYDATA = 0x004A;
            System.Diagnostics.Trace.WriteLine("进入PostmsgtoPreview");

            IntPtr hwnd = FindWindow(null, "方正阅读");
            if (ReceivedReadyMsg == true)
            {
                // Example: PackPath "D:\\pack\\" with HV H gives "D:\\pack\\H", because the enum
                // prints its name.
                string mainpath = IniModel.PackDataPath.PackPath;
                string path = mainpath + h.HV;
                Int32 ret = -1;

                ret = PostMsgConvert("方正阅读", WM_COPYDATA, h.PageID, path);
                // Set whatever PostMsgConvert returns; the value is only logged.
                h.postmsged = true;
                System.Diagnostics.Trace.WriteLine(h.PageID.ToString() + h.HV + "消息返回值（1成功）：" + ret.ToString());
            }
        }

        string APPNAME;
        #region 从ini读取解析信息
        /// <summary>
        /// 从ini文件读取解析参数
        /// </summary>
        /// <param name="IniFilePath"></param>
        /// <param name="IniModel"></param>
        /// <returns></returns>
        private int GenImagesParseIni(string IniFilePath, out INIModel IniModel)
        {
            // Returns -1 when the INI gives no AppType and 0 otherwise; the load handler ignores
            // the result.
            int res = 0;
            IniModel = new INIModel();
            IniParser.PraserIniFile(IniFilePath, out IniModel);
            if (IniModel.AppType == null)
            {
                res = -1;
            }
            return res;
        }
        /// <summary>
        /// 使用xml文件解析参数
        /// </summary>
        /// <param name="IniModel"></param>
        /// <param name="fxxml"></param>
        /// <returns></returns>
        private int GenImagesParseXML(INIModel IniModel, out FXModel fxxml)
        {

            int res = 0;

            fxxml = new FXModel();
            if (res == 0)
            {
                GenThumbImg genpic = new GenThumbImg();
                // Fills fxxml and the CebxIndexList field in one call; its result code is
                // returned, but the load handler does not check it.
                res = genpic.ParseJournalData(IniModel, out fxxml, out CebxIndexList);
            }

            return res;
        }
        #endregion

        /// <summary>
        /// 生成某一页的缩略图
        /// </summary>
        /// <param name="PageID"></param>
        /// <param name="HV"></param>
        /// <param name="IniModel"></param>
        /// <param name="fxxml"></param>
        /// <returns></returns>
        private int GenImagesByPage(int PageID, enumPageOrientation HV,INIModel IniModel, FXModel fxxml)
        {
            int res = 0;
            GenThumbImg genpic = new GenThumbImg();

                // Passes the initialization flag into the new GenThumbImg and copies it back
                // afterwards, so the next page sees any change.
                genpic.mRipEnvInitialed = mRipEnvInitialed;
                res = genpic.GenSingleCebxIDImgs(PageID, HV, CebxIndexList, IniModel, fxxml);
                mRipEnvInitialed = genpic.mRipEnvInitialed;
            return res;
        }

        /// <summary>
        /// 生成其他所有预、后置缩略图
        /// </summary>
        /// <param name="IniModel"></param>
        /// <returns></returns>
        /// 
        private int GenPrePostImages(INIModel IniModel)
        {
            // Each section present in the INI runs in the fixed order below, and a failure is
            // logged without stopping the later ones. res_total ends as the last non-zero result:
            // if the web image returns -1 and the title image then succeeds, the method returns
            // -1.
            int res = 0;
            int res_total = 0;
            GenPrePostImg genpic = new GenPrePostImg();
            //生成空cebx文件
            EmptyCebxModel EmptyCebxModel = IniModel.EmptyCebxModel;
            if (EmptyCebxModel != null)
            {
                res = genpic.GenEmptyCebx(EmptyCebxModel.CebxPixelWidth,
                        EmptyCebxModel.CebxPixelHeight,
                        EmptyCebxModel.dpi,
                        EmptyCebxModel.ExfcPath,
                        EmptyCebxModel.CebxPath);
                if(res !=0)
                {
                    res_total = res;
                    Trace.WriteLine("generate empty cebx with exfc失败！");
                }

            }
            //生成渲染cebx文件（单文件）
            RenderCebxModel Render = IniModel.RenderCebxModel;
            if (Render != null)
            {
                //填入"生成渲染cebx文件"函数
                res = genpic.RenderCebxtoJpg(Render.CebxPath, Render.dpi, Render.JpgPath);
                if (res != 0)
                {
                    res_total = res;
                    Trace.WriteLine("render cebx to jpg失败！");
                }
            }


            //生成网站图片
            CebxWebModel Web = IniModel.CebxWebModel;
            // The result of this call is not captured, so it has no effect on res_total.
            if (Web != null)
            {
                //填入"生成网站图片"函数
                genpic.GenCebxWebImage(Web.CebxPath, Web.WebRect, Web.URL, Web.ScaleToFit, Web.NeedNavBar,Web.waittime,Web.scaletimes, Web.ImagePath, Web.dpi);
            }

            //-----------------------------------------组件图片-----------------------------------
            //生成视频缩略图
            Mp4ImageModel mp4 = IniModel.Mp4ImageModel;
            // The native frame grabber returns 0 on success; any other value counts as a failure.
            if (mp4 != null)
            {
                //填入"生成视频缩略图"函数
                res = ComponentParser.GenMp4Image(mp4.VideoPath, mp4.SavePath);
                if (res != 0)
                {
                    res_total = res;
                    Trace.WriteLine("视频抓帧失败，请检查视频文件是否存在，且为H264编码的.mp4格式视频文件！");
                }
            }
            //生成3D组件优化文件
            Optimize3DModel opt3d = IniModel.Optimize3DModel;
            if (opt3d != null)
            {
                res = genpic.GenOptimize3DFiles(opt3d.ObjFilePath);
                if (res != 0)
                {
                    res_total = res;
                    Trace.WriteLine("生成3D组件优化数据失败！");
                }
            }
            //生成网页视图竖版(网页转图片)
            WebImageHModel web_H = IniModel.WebImageHModel;
            // The capture rectangle starts at 0,0 and matches the page size, so the whole page is
            // captured.
            if (web_H != null)
            {
                //填入"网页转图片"函数
                res = genpic.GenWebImage(web_H.URL, web_H.Width, web_H.Height, 0, 0, web_H.Width, web_H.Height, web_H.ScaleToFit, web_H.waittime, web_H.ImagePath);
                if (res != 0)
                {
                    res_total = res;
                    Trace.WriteLine("生成网页视图失败！请检查参数以及网络是否正常！");
                }
            }
            //生成网页视图横版(网页转图片)
            WebImageVModel web_V = IniModel.WebImageVModel;
            if (web_V != null)
            {
                //填入"网页转图片"函数
                res = genpic.GenWebImage(web_V.URL, web_V.Width, web_V.Height, 0, 0, web_V.Width, web_V.Height, web_V.ScaleToFit, web_V.waittime, web_V.ImagePath);
                if (res != 0)
                {
                    res_total = res;
                    Trace.WriteLine("生成网页视图失败！请检查参数以及网络是否正常！");
                }
            }
            //生成试读图（从期中抠）
            SingleImageModel si = IniModel.SingleImageModel;

            if (si != null)
            {
                //填入"生成试读图"函数
                res = genpic.GenSingleImage(si.JournalPath,
                    si.CebxPath, si.ImagePath, si.Scale, si.EncryptedExfc,
                    si.EncryptedPluginRes, si.AbsolutePluginResPath, si.dpi);
                if (res != 0)
                {
                    res_total = res;
                    Trace.WriteLine("生成试读图片失败！");
                }
            }

            //生成题图（从cebx页面组件中）
            SingleTitleImageModel stim = IniModel.SingleTitleImageModel;
            if (stim != null)
            {
                //填入"生成题图"函数
                res = genpic.GenSingleTitleImage(stim.JournalPath,
                    stim.CebxPath, stim.ImagePath, stim.Scale, stim.EncryptedExfc,
                    stim.EncryptedPluginRes, stim.AbsolutePluginResPath, stim.dpi,
                    stim.TitleRect, stim.ImageWidth, stim.ImageHeight);
                if (res != 0)
                {
                    res_total = res;
                    Trace.WriteLine("生成题图失败！");
                }
            }
            return (res_total);
        }
    }

    /// <summary>
    /// One record per page request. WndProc creates it, the tick sets handled, and PostmsgtoPreview
    /// sets postmsged.
    /// </summary>
    public class HandlePageMsg
    {
        public bool handled
        {
            get;
            set;
        }
        public bool handling
        {
            get;
            set;
        }
        public bool postmsged
        {
            get;
            set;
        }
        public int PageID
        {
            get;
            set;
        }
        public enumPageOrientation HV
        {
            get;
            set;
        }
    }

}
