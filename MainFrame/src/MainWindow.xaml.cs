/*
 * Hosts the magazine viewer's main window and wires its view models, child tool windows and
 * page-view control together. On Loaded it hooks the Win32 message loop, gives each child window
 * its owner and view model, subscribes every cross-component event in ConnectEvent, and shows the
 * open-file window first. Page turns run as a cross-fade: the old page is snapshotted into an
 * image, the view model changes page, and a storyboard fades between them. Interactive content is
 * shown in a modal, aspect-fitted ControlHostWindow while the page is moved off screen. Keyboard
 * input from the main and child windows goes to one handler for navigation, zoom, undo/redo and
 * exit.
 */
using CustomControls.Hylnk;
using CustomControls.Map;
using CustomControls.Panor;
using CustomControls.Quiz;
using CustomControls.WeiBo;
using MainFrame.Service;
using MainFrame.ViewModel;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using CustomControls.Common.CustomEventArgs;
using System.Windows.Media.Imaging;
using System.Xml;
using MainFrame.Service.CustomEventArgs;
using System.Windows.Media;
using MainFrame.View;
using MainFrame.Model;

namespace MainFrame
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 定义

        public const int WM_USER = 0x0400;
        /// <summary>
        /// Win32 message number of WM_COPYDATA, which another process uses to report the current
        /// page; WndProc handles only this message.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// Access mask passed to Helper.OpenEvent when OnExitApp signals the named close event.
        /// </summary>
        public const int EVENT_ALL_ACCESS = 0x1F0003;
        private IntPtr hwnd;
        /// <summary>
        /// Replaced with a new ControlHostWindow each time ShowWindowHostingControl runs, so it
        /// refers only to the most recent one.
        /// </summary>
        private ControlHostWindow hostWindow;
        private Storyboard Fade;
        /// <summary>
        /// The child windows are created with the main window and live as long as it does; Show and
        /// Hide toggle them instead of recreating them, which keeps their state and event hooks.
        /// </summary>
        private OpenFileWindow fileWind = new OpenFileWindow();
        private HelpWindow helpWnd = new HelpWindow();
        private SwitchPageWindow switchWindow = new SwitchPageWindow();
        private PreviewWindow previewWindow = new PreviewWindow();



        #endregion

        #region 构造函数

        public MainWindow()
        {

            // Loaded is used instead of the constructor because the window handle and the
            // DataContext that MainWindow_Loaded needs are not ready until then.
            InitializeComponent();
            this.Loaded += this.MainWindow_Loaded;



        }

        /// <summary>
        /// The order matters: child windows and controls get their view models before ConnectEvent
        /// subscribes to those view models, and SetWindowState runs before the open-file window is
        /// shown. Every "as MainViewModel" cast assumes the DataContext is already a MainViewModel;
        /// otherwise the member access throws.
        /// </summary>
        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A real handle exists only after the window is created, so the message hook can only
            // be added here.
            hwnd = new WindowInteropHelper(this).Handle;
            HwndSource source = HwndSource.FromHwnd(hwnd);
            source.AddHook(new HwndSourceHook(WndProc));


            this.fileWind.Owner = this;
            this.helpWnd.Owner = this;
            this.switchWindow.Owner = this;
            this.previewWindow.Owner = this;
            // Tag stores a bool that records whether the user wants the child window shown.
            // OnNavigationUnChecked casts it to bool, so it has to be set before then.
            this.switchWindow.Tag = false;
            this.previewWindow.Tag = false;
            this.helpWnd.Tag = false;


            this.fileWind.DataContext = (this.DataContext as MainViewModel).OpenFileViewModel;
            this.switchWindow.DataContext = (this.DataContext as MainViewModel).NavigationViewModel;
            this.previewWindow.DataContext = (this.DataContext as MainViewModel).WorkSpaceViewModel.PreviewWndViewModel;
            // Closing any of the four child windows shuts down the whole application.
            this.fileWind.Closing += this.ChildWindow_Closing;
            this.helpWnd.Closing += this.ChildWindow_Closing;
            this.switchWindow.Closing += this.ChildWindow_Closing;
            this.previewWindow.Closing += this.ChildWindow_Closing;

            this.sysToolBarControl.DataContext = (this.DataContext as MainViewModel).SysToolViewModel;
            this.navigationControl.DataContext = (this.DataContext as MainViewModel).NavigationViewModel;
            this.pageViewControl.DataContext = (this.DataContext as MainViewModel).WorkSpaceViewModel;
            this.statusBarControl.DataContext = (this.DataContext as MainViewModel).StatuBarViewModel;

            ConnectEvent();

            (this.DataContext as MainViewModel).OpenFileViewModel.SetWindowState();
            this.fileWind.Show();

            // The storyboard comes from the window resources. Completed is subscribed once here
            // and used for every page turn.
            this.Fade = (Storyboard)this.Resources["Fade"];
            this.Fade.Completed += Fade_Completed;
        }

        /// <summary>
        /// Returns 1 when the message was handled and 0 otherwise. Only a WM_COPYDATA message whose
        /// path matches the open magazine sets handled.
        /// </summary>
        public virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            IntPtr Result = IntPtr.Zero;
            switch (msg)
            {


                case WM_COPYDATA:

                    {
                        uint datalen = 0;
                        byte[] byteData = null;
                        // 先调用一次GetDataFromCOPYDATASTRUCT，来获取字符串流的长度
                        int result = Helper.GetDataFromCOPYDATASTRUCT(lParam, byteData, ref datalen);
                        if (result <= 0 && datalen > 0)
                        {
                            // 接收到了WM_COPYDATA消息，经证实用户数据区确实是字符串数据
                            byteData = new byte[datalen];
                            if (Helper.GetDataFromCOPYDATASTRUCT(lParam, byteData, ref datalen) == 0)
                            {
                                // The payload is UTF-16 text. Its last character is the page
                                // direction and everything before it is the magazine path. For
                                // example, a path followed by 'H' gives Horizontal; any other
                                // final character gives Vertical. The page id is carried in
                                // wParam.
                                UnicodeEncoding converter = new UnicodeEncoding();
                                string payload = converter.GetString(byteData);
                                string strFullPath = payload.Substring(0, payload.Length - 1);
                                char cPageDirection = payload[payload.Length - 1];

                                // Messages for a different magazine are ignored and left
                                // unhandled.
                                if (strFullPath == MainViewModel.MagazineFullPath)
                                {
                                    int iPageId = wParam.ToInt32();
                                    EnumDirection enumPageDirection = (cPageDirection == 'H') ? EnumDirection.Horizontal : EnumDirection.Vertical;

                                    (this.DataContext as MainViewModel).NavigationViewModel.UpdatePageInfo(iPageId, enumPageDirection);

                                    Helper.WriteFPCViewerlog("  " + iPageId.ToString() + ":" + cPageDirection + "@WndProc");
                                    handled = true;
                                }
                            }
                        }
                    }
                    break;

            }
            if (handled)
                Result = new IntPtr(1);
            return Result;



        }

        #endregion

        #region 事件处理函数
        //事件处理函数
        public void ConnectEvent()
        {
            //变量赋值
            this.previewWindow.keyEventHandler += this.OnKeyDown;
            this.fileWind.keyEventHandler += this.OnKeyDown;


            this.previewWindow.initRectLocationEvent += this.pageViewControl.OnInitRectLocation;
            this.switchWindow.keyEventHandler += this.OnKeyDown;
            this.helpWnd.keyEventHandler += this.OnKeyDown;
            this.pageViewControl.showControlHostInWindowEvent += new EventHandler<ShowControlHostInWindowEventArgs>(this.ShowWindowHostingControl);

            //添加事件响应函数
            MainViewModel mainVM = this.DataContext as MainViewModel;
            mainVM.openFileWindowEvent += this.OnOpenFileWindow;
            mainVM.closeFileWindowEvent += this.OnCloseFileWindow;
            mainVM.exitAppEvent += this.OnExitApp;
            mainVM.helpEvent += this.OnHelp;
            // View-model-to-view-model links are also made here, so the view models only talk to
            // each other through these subscriptions.
            mainVM.loadPackageCompletedEvent += mainVM.NavigationViewModel.OnLoadPackageCompleted;

            mainVM.OpenFileViewModel.loadMagazineCompletedEvent += mainVM.OnLoadMagazineCompleted;
            mainVM.OpenFileViewModel.navigatorInitDataEvent += mainVM.NavigationViewModel.OnInitData;
            mainVM.OpenFileViewModel.packageFormatErrorEvent += this.fileWind.OnPackageFormatError;
            mainVM.SysToolViewModel.navigationCheckedEvent += this.navigationControl.OnNavigationChecked;
            mainVM.SysToolViewModel.returnToWelcomeEvent += mainVM.OnReturnToWelcomeView;
            mainVM.SysToolViewModel.helpEvent += mainVM.OnHelpView;
            mainVM.SysToolViewModel.undoClickedEvent += mainVM.NavigationViewModel.OnUndoClicked;
            mainVM.SysToolViewModel.redoClickedEvent += mainVM.NavigationViewModel.OnRedoClicked;
            mainVM.SysToolViewModel.reverseScreenClickedEvent += mainVM.NavigationViewModel.OnReverseScreenClicked;

            mainVM.SysToolViewModel.zoomInEvent += mainVM.WorkSpaceViewModel.OnZoomInClicked;
            mainVM.SysToolViewModel.zoomOutEvent += mainVM.WorkSpaceViewModel.OnZoomOutClicked;
            mainVM.SysToolViewModel.exitAppEvent += this.OnExitApp;

            mainVM.NavigationViewModel.BeforePageChanged += NavigationViewModel_BeforePageChanged;
            mainVM.NavigationViewModel.firstPageEvent += this.OnFirstPage;
            mainVM.NavigationViewModel.lastPageEvent += this.OnLastPage;
            mainVM.NavigationViewModel.firstArticleEvent += this.OnFirstArticle;
            mainVM.NavigationViewModel.lastArticleEvent += this.OnLastArticle;
            mainVM.NavigationViewModel.selectedPageEvent += this.NavigationViewModel_selectedPageEvent;
            mainVM.NavigationViewModel.hideNavigatorEvent += mainVM.SysToolViewModel.OnUpdateToolBarState;
            // hideNavigatorEvent has two handlers: the toolbar state update, then the
            // OnNavigationUnchecked storyboard.
            mainVM.NavigationViewModel.hideNavigatorEvent += this.OnHideNavigator;
            mainVM.NavigationViewModel.reverseEvent += this.navigationControl.OnNavigationChecked;

            mainVM.WorkSpaceViewModel.getControlListEvent += pageViewControl.OnGetControlList;
            mainVM.WorkSpaceViewModel.updatePageLocationEvent += pageViewControl.OnUpdatePageLocation;
            mainVM.WorkSpaceViewModel.goToPageEvent += mainVM.NavigationViewModel.OnGoToPage;



        }

        /// <summary>
        /// First step of a page turn. The current page is rendered into a frozen 96-DPI bitmap and
        /// shown over the live control, which is made transparent and ignores the mouse. Freezing
        /// makes the bitmap immutable, so it can stay displayed while the page behind it changes.
        /// NavigationViewModel_selectedPageEvent and Fade_Completed finish the turn.
        /// </summary>
        void NavigationViewModel_BeforePageChanged(object sender, CancelEventArgs e)
        {
            var image = new RenderTargetBitmap((int)pageViewControl.ActualWidth, (int)pageViewControl.ActualHeight, 96d, 96d, PixelFormats.Pbgra32);
            image.Render(pageViewControl);
            image.Freeze();
            this.pageViewImage.Source = image;

            this.pageViewImage.Visibility = Visibility.Visible;
            this.pageViewImage.Opacity = 1;
            this.pageViewControl.Opacity = 0;
            this.pageViewControl.IsHitTestVisible = false;
        }

        /// <summary>
        /// The workspace switches to the selected page before the fade starts, so the fade runs
        /// from the snapshot to the new page.
        /// </summary>
        void NavigationViewModel_selectedPageEvent(object sender, SelectedPageEventArgs e)
        {
            (this.DataContext as MainViewModel).WorkSpaceViewModel.OnSelectedPage(sender, e);
            this.Fade.Begin();
        }

        /// <summary>
        /// Ends a page turn. The snapshot is removed and the live page accepts input again.
        /// </summary>
        void Fade_Completed(object sender, EventArgs e)
        {
            this.pageViewImage.Visibility = Visibility.Collapsed;
            this.pageViewControl.IsHitTestVisible = true;
        }
        private void ChildWindow_Closing(object sender, CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Undoes ShowWindowHostingControl in reverse order: the hosted content is detached, the
        /// window closed, the page moved back on screen, and the mask hidden.
        /// </summary>
        private void ControlHostWindow_Closing(object sender, EventArgs e)
        {

            ControlHostWindow hostWindow = sender as ControlHostWindow;
            hostWindow.ClearContont();

            hostWindow.Close();

            this.pageViewControl.MovePageBackToScreen();

            this.maskGrid.Visibility = Visibility.Collapsed;
        }
        #endregion

        /// <summary>
        /// Fits the host window to the free area, keeping a 1040:768 aspect ratio whose long side
        /// follows the page direction. Example: a 1280x800 main window leaves a 1260x630 area.
        /// Horizontal: 630 is not greater than 1260*768/1040 ≈ 930.5, so Height = 630 and Width =
        /// 630*1040/768 ≈ 853.1. Vertical: Width = 630*768/1040 ≈ 465.2.
        /// </summary>
        private void ShowWindowHostingControl(object sender, ShowControlHostInWindowEventArgs e)
        {

            this.hostWindow = new ControlHostWindow();

            // The close button goes to ControlHostWindow_Closing, which restores the page and the
            // mask.
            this.hostWindow.closeButtonClickEvent += new EventHandler(this.ControlHostWindow_Closing);
            this.hostWindow.Owner = this;
            this.hostWindow.controlBGMusicEvent += this.pageViewControl.OnControlBGMusicByOtherMusic;

            double windowTopMargin = 100;//窗口固定上边距
            double windowBottonMargin = 70;//窗口固定下边距
            double windowLeftMagin = 10;//窗口固定左边距
            double windowRightMagin = 10;//窗口固定右边距

            double hostWidth = this.ActualWidth - windowLeftMagin - windowRightMagin;
            double hostHeight = this.ActualHeight - windowTopMargin - windowBottonMargin;

            //控制窗口大小
            double longSide = 1040.0;
            double shortSide = 768.0;


            if ((this.DataContext as MainViewModel).NavigationViewModel.CurrentDirection == EnumDirection.Vertical)
            {
                if (hostHeight > (hostWidth * longSide / shortSide))
                {
                    this.hostWindow.Width = hostWidth;
                    this.hostWindow.Height = hostWidth * longSide / shortSide;
                }
                else
                {
                    this.hostWindow.Height = hostHeight;
                    this.hostWindow.Width = hostHeight * shortSide / longSide;
                }
            }
            else
            {
                if (hostHeight > (hostWidth * shortSide / longSide))
                {
                    this.hostWindow.Width = hostWidth;
                    this.hostWindow.Height = hostWidth * (shortSide) / (longSide);
                }
                else
                {
                    this.hostWindow.Height = hostHeight;
                    this.hostWindow.Width = hostHeight * (longSide) / (shortSide);
                }
            }



            this.hostWindow.Top = windowTopMargin;
            // Centred on half the main window width minus the left margin. With the horizontal
            // example above: (640 - 10) - 853.1/2 ≈ 203.4.
            this.hostWindow.Left = ((this.ActualWidth / 2) - windowLeftMagin) - this.hostWindow.Width / 2;

            // Each supported view type hands over its own content. The map also receives the
            // window size, with 15 taken off the height. Any other type leaves realContent null,
            // and the method returns before anything is shown.
            object content = e.Content;
            object realContent = null;
            if (content is PanorView)
            {
                PanorView panner = content as PanorView;
                realContent = panner.GetContent;
            }
            if (content is MapView)
            {
                MapView mapView = content as MapView;
                realContent = mapView.GetContent(this.hostWindow.Width, this.hostWindow.Height - 15);
            }

            if (content is HylnkView)
            {
                HylnkView hylnk = content as HylnkView;
                realContent =hylnk.GetContent;
            }

            if (content is QuizView)
            {
                QuizView quiz = content as QuizView;
                realContent = quiz.GetContent();
            }

            if (realContent == null)
                return;


            // The mask and page move happen only after content is found, so an unsupported view
            // leaves the screen unchanged. ShowDialog blocks until the host window closes.
            this.maskGrid.Visibility = Visibility.Visible;
            this.pageViewControl.MovePageOutScreen();
            this.hostWindow.SetContont(realContent);
            this.hostWindow.ShowDialog();

        }
        #region 控件事件处理函数

        /// <summary>
        /// Unloads the page controls before closing. When a particular extension app name is
        /// configured or a magazine path was given to the app, it signals the global named event
        /// first, so a waiting process can react. The last selected folder is then saved to
        /// config.xml under the app's main path.
        /// </summary>
        private void OnExitApp(object sender, EventArgs e)
        {
            this.pageViewControl.UnloadControl();
            if ((MainViewModel.ExtendModel != null && MainViewModel.ExtendModel.AppName.ToLower() == "feixiang") || ((App)Application.Current).MagPath != null)
            {
                IntPtr hHandle = Helper.OpenEvent(EVENT_ALL_ACCESS, false, "Global\\PCThumbImagesForClose");
                Helper.SetEvent(hHandle);
            }


            string xmlPath = ((App)Application.Current).FPCViewerMainPath + "config.xml";

            SavePackagePath(xmlPath);

            this.Close();
        }

        //退出时保存当前路径
        private void SavePackagePath(string xmlPath)
        {
            string magFullPath = fileWind.OpenFileDialog.SelectedPath;
            if (!File.Exists(xmlPath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);//创建声明节点
                xmlDoc.AppendChild(xmldecl);//增加到文档

                XmlElement xmlRoot = xmlDoc.CreateElement("Settings");//创建根节点 
                xmlDoc.AppendChild(xmlRoot);
                XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "LastPackagePath", "");
                node.InnerText = magFullPath;
                xmlRoot.AppendChild(node);


                xmlDoc.Save(xmlPath);
            }
            else
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlPath);

                XmlNode xmlNode = xmlDoc.SelectSingleNode(@"/Settings/LastPackagePath");
                xmlNode.InnerText = magFullPath;
                xmlDoc.Save(xmlPath);
            }

        }
        /// <summary>
        /// Toggles the help window and keeps its Tag in step, so it can be restored after the
        /// navigator closes.
        /// </summary>
        private void OnHelp(object sender, EventArgs e)
        {
            if (!this.helpWnd.IsVisible)
            {
                this.helpWnd.Show();
                this.helpWnd.Tag = true;
            }
            else
            {
                this.helpWnd.Hide();
                this.helpWnd.Tag = false;
            }
        }

        //进入目录，隐藏子窗口
        private void OnNavigationChecked(object sender, RoutedEventArgs e)
        {
            helpWnd.Hide();
            this.switchWindow.Hide();
            this.previewWindow.Hide();
        }

        //退出目录，恢复子窗口
        private void OnNavigationUnChecked(object sender, RoutedEventArgs e)
        {

            if ((bool)this.switchWindow.Tag)
            {
                this.switchWindow.Show();
            }
            if ((bool)this.previewWindow.Tag)
            {
                this.previewWindow.Show();
            }
            if ((bool)this.helpWnd.Tag)
                this.helpWnd.Show();
        }
        private void OnSettingChecked(object sender, RoutedEventArgs e)
        {
            this.popup.IsOpen = true;
        }
        private void OnSettingUnChecked(object sender, RoutedEventArgs e)
        {
            this.popup.IsOpen = false;
        }

        private void MouseLBtn_Down_onHelpPanel(object sender, MouseButtonEventArgs e)
        {
            OnHelp(sender, e);
        }

        private void MouseLBtn_Down_onBGMusicPanel(object sender, MouseButtonEventArgs e)
        {

            if (this.music_on.Visibility == Visibility.Collapsed)
            {
                this.ControlBGMusic.IsChecked = true;
            }
            else
            {
                this.ControlBGMusic.IsChecked = false;
            }
        }

        private void MouseLBtn_Down_onBlogPanel(object sender, RoutedEventArgs e)
        {

            if (this.blog.Content.ToString() == "绑 定 账 号")
            {
                OnControlBlogChecked(sender, e);
                this.blog.Content = "解 除 绑 定";
            }
            else
            {
                OnControlBlogUnChecked(sender, e);

            }
        }

        private void OnControlBlogChecked(object sender, RoutedEventArgs e)
        {
            WeiBoLoginWindow weibownd = new WeiBoLoginWindow();
            weibownd.Owner = this;
            weibownd.Show();
            weibownd.ShowLogin();
        }
        private void OnControlBlogUnChecked(object sender, RoutedEventArgs e)
        {

            // Logout is called on a new, never-shown WeiBoLoginWindow, just to clear the stored
            // account.
            MessageBoxResult r = MessageBox.Show("是否解绑微博账号", "提示", MessageBoxButton.OKCancel);
            if (r == MessageBoxResult.OK)
            {
                WeiBoLoginWindow weibownd = new WeiBoLoginWindow();
                weibownd.Logout();

                MessageBox.Show("解绑微博账号成功", "提示");
                this.blog.Content = "绑 定 账 号";
            }
        }


        private void OnControlBGMusicChecked(object sender, RoutedEventArgs e)
        {
            this.pageViewControl.ControlBGMusic(false);
        }
        private void OnControlBGMusicUnChecked(object sender, RoutedEventArgs e)
        {
            this.pageViewControl.ControlBGMusic(true);
        }
        private void OnEndorseBtnChecked(object sender, RoutedEventArgs e)
        {
            this.pageViewControl.ControlEndorse(false);
        }
        private void OnEndorseBtnUnChecked(object sender, RoutedEventArgs e)
        {
            this.pageViewControl.ControlEndorse(true);
        }
        private void OnHideNavigator(object sender, EventArgs e)
        {
            Storyboard storyboard = (Storyboard)(this.Resources["OnNavigationUnchecked"]);
            storyboard.Begin();
        }

        /// <summary>
        /// The toolbar and status bar are disabled while the question is open. "No" restores them.
        /// "Yes" closes every child window and clears its Tag, unchecks the status-bar toggles,
        /// plays OnHomeClick, unloads the page controls, and shows the open-file window again with
        /// a reset state.
        /// </summary>
        private void OnOpenFileWindow(object sender, EventArgs e)
        {
            MainViewModel mainVM = this.DataContext as MainViewModel;
            mainVM.SysToolViewModel.Enable = false;
            mainVM.StatuBarViewModel.Visibility = Visibility.Collapsed;
            if (MessageBoxResult.Yes == MessageBox.Show(this, "是否重新选择文件夹?", "提示", MessageBoxButton.YesNo))
            {
                this.helpWnd.Hide();
                this.switchWindow.Hide();
                this.previewWindow.Hide();
                this.helpWnd.Tag = false;
                this.switchWindow.Tag = false;
                this.previewWindow.Tag = false;
                mainVM.StatuBarViewModel.MoveBtnChecked = false;
                mainVM.StatuBarViewModel.SwitchBtnChecked = false;
                mainVM.StatuBarViewModel.EndorseBtnChecked = false;


                Storyboard storyboard = (Storyboard)(this.Resources["OnHomeClick"]);
                storyboard.Begin();
                mainVM.StatuBarViewModel.Visibility = Visibility.Collapsed;

                mainVM.OpenFileViewModel.ResetWindowState();
                this.pageViewControl.UnloadControl();
                this.fileWind.DataContext = mainVM.OpenFileViewModel;
                this.fileWind.Show();
            }
            else
            {
                mainVM.SysToolViewModel.Enable = true;
                mainVM.StatuBarViewModel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the open-file window instead of closing it, because closing a child window shuts
        /// down the app through ChildWindow_Closing.
        /// </summary>
        private void OnCloseFileWindow(object sender, EventArgs e)
        {
            this.fileWind.Hide();
            (this.fileWind.DataContext as OpenFileViewModel).ResetWindowState();
        }





        private void MoveBtn_Clicked(object sender, RoutedEventArgs e)
        {
            if (!this.previewWindow.IsVisible)
            {
                // Placed at the right edge, 250 above the bottom edge plus its own height.
                // Example: a 1280x800 window with a 200x150 preview gives Left 1080 and Top 300.
                this.previewWindow.Left = this.ActualWidth - this.previewWindow.Width;
                this.previewWindow.Top = this.ActualHeight - 100 - this.previewWindow.Height - 150;
                this.previewWindow.Show();
                this.previewWindow.Tag = true;

            }
            else
            {
                this.previewWindow.Hide();
                this.previewWindow.Tag = false;
            }

            // Keyboard focus goes back to the main window after the toggle, so its key handling
            // keeps working.
            this.Focus();
        }

        private void SwitchBtn_Clicked(object sender, RoutedEventArgs e)
        {
            // Page mode, meaning no articles or PagesLayout "0", offers two switch buttons;
            // article mode offers four. This is the same test OnKeyDown uses.
            if (MainViewModel.StructInfoModel.ArticleList.Count == 0 || MainViewModel.MainModel.PagesLayout == "0")
            {
                this.switchWindow.Enable2Btn();
            }
            else
            {
                this.switchWindow.Enable4Btn();
            }
            if (!this.switchWindow.IsVisible)
            {
                this.switchWindow.Left = this.ActualWidth - 200;
                this.switchWindow.Top = this.ActualHeight - 250;
                this.switchWindow.Show();
                this.switchWindow.Tag = true;

            }
            else
            {
                this.switchWindow.Hide();
                this.switchWindow.Tag = false;
            }

            this.Focus();
        }
        public void OnFirstPage(object sender, EventArgs e)
        {
            Storyboard storyboard = (Storyboard)(this.Resources["OnFirstPage"]);
            storyboard.Begin();
        }
        public void OnLastPage(object sender, EventArgs e)
        {
            Storyboard storyboard = (Storyboard)(this.Resources["OnLastPage"]);
            storyboard.Begin();
        }
        public void OnFirstArticle(object sender, EventArgs e)
        {
            Storyboard storyboard = (Storyboard)(this.Resources["OnFirstArticle"]);
            storyboard.Begin();
        }
        public void OnLastArticle(object sender, EventArgs e)
        {
            Storyboard storyboard = (Storyboard)(this.Resources["OnLastArticle"]);
            storyboard.Begin();
        }

        #endregion

        #region 方法
        /// <summary>
        /// Keys are ignored while a TextBox has focus, so typing does not move pages. Each key
        /// branch is a separate if statement, and an early return leaves the method. Navigation and
        /// undo/redo need the window to be enabled. Q and E change PageScale by 0.05 even while it
        /// is disabled, and Escape always exits.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            //获得FocusedElement
            if (Keyboard.FocusedElement is TextBox)
            {
                return;
            }
            MainViewModel mainVM = this.DataContext as MainViewModel;
            NavigtionViewModel navigationVM = mainVM.NavigationViewModel;


            // In page mode Left and Right move by page. In article mode they move by article, and
            // Up and Down move by page. With Ctrl, Left and Right only undo and redo (below).
            if (e.Key == Key.Left && (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {

                if (!this.IsEnabled)
                {
                    return;
                }
                if (MainViewModel.StructInfoModel.ArticleList.Count == 0 || MainViewModel.MainModel.PagesLayout == "0")
                {
                    navigationVM.PreviousPage(null, null);
                }
                else
                {
                    navigationVM.PreviousArticle(null, null);
                }
            }

            if (e.Key == Key.Right && (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {
                if (!this.IsEnabled)
                {
                    return;
                }
                if (MainViewModel.StructInfoModel.ArticleList.Count == 0 || MainViewModel.MainModel.PagesLayout == "0")
                {
                    navigationVM.NextPage(null, null);
                }
                else
                {
                    navigationVM.NextArticle(null, null);
                }
            }
            if (e.Key == Key.Up)
            {
                if (!this.IsEnabled)
                {
                    return;
                }
                // Up and Down do nothing in page mode, because there Left and Right already move
                // by page.
                if (MainViewModel.StructInfoModel.ArticleList.Count == 0 || MainViewModel.MainModel.PagesLayout == "0")
                {
                    return;
                }
                navigationVM.PreviousPage(null, null);
            }
            if (e.Key == Key.Down)
            {
                if (!this.IsEnabled)
                {
                    return;
                }
                if (MainViewModel.StructInfoModel.ArticleList.Count == 0 || MainViewModel.MainModel.PagesLayout == "0")
                {
                    return;
                }
                navigationVM.NextPage(null, null);
            }
            if (e.Key == Key.Q)
            {
                // Q zooms in and E zooms out by 0.05 per key press. Any limits are left to the
                // PageScale setter.
                mainVM.WorkSpaceViewModel.PageScale += 0.05;
            }
            if (e.Key == Key.E)
            {
                mainVM.WorkSpaceViewModel.PageScale -= 0.05;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.R)
            {
                if (!this.IsEnabled)
                {
                    return;
                }
                // Reverse screen is available only when the model's PageDirection is "2".
                if (MainViewModel.MainModel.PageDirection != "2")
                {
                    return;
                }
                navigationVM.OnReverseScreenClicked(null, null);
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.Left)
            {
                if (!this.IsEnabled)
                {
                    return;
                }

                navigationVM.OnUndoClicked(null, null);
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.Right)
            {
                if (!this.IsEnabled)
                {
                    return;
                }
                navigationVM.OnRedoClicked(null, null);
            }

            if (e.Key == Key.Escape)
            {
                this.OnExitApp(null, null);
            }


        }

        /// <summary>
        /// Takes focus back when the window is re-enabled, for example after a modal dialog, so
        /// keyboard shortcuts reach OnKeyDown again.
        /// </summary>
        private void Window_EnableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsEnabled)
            {
                this.Focus();
            }
        }

        #endregion
        /// <summary>
        /// A zoom change moves the page, so the preview window's location rectangle is
        /// recalculated.
        /// </summary>
        private void ScaleValue_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.previewWindow.InitRectLocation();
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
