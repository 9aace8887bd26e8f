/*
 * Builds a window that hosts either a 3D view or a statistics graph from a component config file,
 * saves a PNG snapshot of that control and then closes itself. Callers must call Init and ClipBMP
 * before the window loads, because the load handlers read the control and path they set. Column
 * and pie graphs are captured in Loaded. Line graphs and 3D views are captured in ContentRendered,
 * after the window has drawn once. When Init hit an error, Loaded closes the window with no
 * snapshot.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Model.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.IO;
using System.CodeDom.Compiler;
using Model.ComponentModel.EnumConstants;
using Microsoft.Expression.Shapes;
using System.Windows.Media.Imaging;

namespace Service
{
    /// <summary>
    /// 绘图组件的预览窗体
    /// </summary>
    public partial class HostWindow : Window
    {
        /// <summary>
        /// Turns the config file into a typed component model.
        /// </summary>
        private XMLParser parser = new XMLParser();
        private string controlType;
        private string cfgFilePath;
        private string effectBMPPath;
        private bool bQuitForError; //当根据cfg文件生成窗口时出错了
        private bool bIsAbsPath = true; //根据原文件来生成临时文件还是根据发布的文件生成；true:根据原文件
        
        /// <summary>
        /// Stays a plain UserControl when the type is not "3D" or "STATS" or the graph style
        /// matches none of the three, so neither handler takes a snapshot.
        /// </summary>
        UserControl embeddedControl = new UserControl();

        /// <summary>
        /// 控件类型
        /// </summary>
        public string ControlType
        {
            get { return controlType; }
            set { controlType = value; }
        }

        /// <summary>
        /// 配置文件路径
        /// </summary>
        public string CfgFilePath
        {
            get { return cfgFilePath; }
            set { cfgFilePath = value; }
        }

        public HostWindow()
        {
            InitializeComponent();           
        }

        /// <summary>
        /// 根据配置文件选择具体的绘制内容
        /// </summary>
        /// <param name="szType">绘制类型</param>
        /// <param name="nWidth">窗口宽</param>
        /// <param name="nHeight">窗口高</param>
        /// <param name="optionFilePath">配置文件路径</param>
        /// <param name="bUsedForPreviewing">是否根据原文件生成</param>
        public void Init(int nWidth, int nHeight, string szType, string optionFilePath, bool bUsedForPreviewing)
        {
            // Sets the window size. The graph view model is later given this size minus 20 on each
            // side.
            this.Width = nWidth;
            this.Height = nHeight;           
            ControlType = szType;
            CfgFilePath = optionFilePath;
            this.bIsAbsPath = bUsedForPreviewing;

            // "3D" and "STATS" are the only types handled, and other strings leave the window
            // empty.
            if (controlType == "3D")
            {
                embeddedControl = new _3DWindow();
                // The "as" cast gives null when the file holds another component type, which
                // counts as an error below.
                _3DModel Model = parser.GenerateModelObj(CfgFilePath) as _3DModel;

                //空对象
                if (Model == null)
                {
                    // Checked in Window_Loaded, which closes the window.
                    bQuitForError = true;
                    return;
                }
                _3DVM _3DVM = new _3DVM(Model);

                if (!bIsAbsPath)
                {
                    // For "D:\J\Data\Page1\c.xml", the last "Page" is at index 10, so Substring(0,
                    // 5) gives "D:\J\". The path must contain "Page" at index 5 or later.
                    _3DVM.JournalDataPath = CfgFilePath.Substring(0, CfgFilePath.LastIndexOf("Page") - 5);
                }
                embeddedControl.DataContext = _3DVM;
                ((_3DWindow)embeddedControl).LoadObj(_3DVM._3DFilePath);
                // The 3D control becomes the only child of the window's border.
                this.mainBorder.Child = embeddedControl;
            }
            if (controlType == "STATS")
            {
                StatGraphModel stModel = parser.GenerateModelObj(CfgFilePath) as StatGraphModel;
                // The view model is built from the window size and config path, and its IsContinue
                // flag reports whether the graph can be shown.
                StatGraphVM vm = new StatGraphVM(stModel, this.Height - 20, this.Width - 20, CfgFilePath,
                    bIsAbsPath);
                // Either a non-graph config or a view model that cannot continue stops the build.
                if (stModel == null || !vm.IsContinue)
                {
                    bQuitForError = true;
                    return;
                }

                // The three style checks are separate ifs, so exactly one matching style, or none,
                // sets the control.
                if (stModel.Style == enumStatGraphStyle.LINE)
                {
                    //加载线图预览窗口
                    embeddedControl = new LineGraphWindow();
                    ((LineGraphWindow)embeddedControl).InitData(vm);
                    // The line graph control is its own DataContext, and it gets the view model
                    // through InitData.
                    embeddedControl.DataContext = embeddedControl;
                }
                if (stModel.Style == enumStatGraphStyle.HISTOGRAM)
                {
                    //加载柱图预览窗口
                    embeddedControl = new ColumnGraphWindow();
                    if (vm.Model.Orientation == enumOrientation.HORIZONTAL)
                    {
                        // The column item template is taken from the control's own resources by
                        // orientation, with "itemTemplateH" for horizontal and "itemTemplateV"
                        // otherwise.
                        DataTemplate dtHorizontal = (DataTemplate)embeddedControl.Resources["itemTemplateH"];
                        ((ColumnGraphWindow)embeddedControl)._itemsViewControl.ItemTemplate = dtHorizontal;
                    }
                    else
                    {
                        DataTemplate dtVertical = (DataTemplate)embeddedControl.Resources["itemTemplateV"];
                        ((ColumnGraphWindow)embeddedControl)._itemsViewControl.ItemTemplate = dtVertical;
                    }
                    embeddedControl.DataContext = vm;
                }
                if (stModel.Style == enumStatGraphStyle.ROUND)
                {
                    //加载饼图预览窗口
                    embeddedControl = new PieGraphWindow();
                    ((PieGraphWindow)embeddedControl).InitData(vm, bUsedForPreviewing);
                }
                // For STATS, the chosen graph control, or the default UserControl, becomes the
                // border's child.
                this.mainBorder.Child = embeddedControl;
            }            
        }

        /// <summary>
        /// 设置效果图片的保存路径
        /// </summary>
        /// <param name="bmpPath">图片路径</param>
        public void ClipBMP(string bmpPath)
        {
            // Only clears the background and stores the path, and the snapshot is written later by
            // the load handlers.
            this.Background = null;
            effectBMPPath = bmpPath;   
        }
        private void SaveToImage(FrameworkElement p_FrameworkElement, string p_FileName)
        {
            // Only a HostWindow is passed here, and the capture is of its embedded control, not of
            // the window.
            HostWindow _HostWindow = p_FrameworkElement as HostWindow;
            // FileMode.Create overwrites an existing file. The data is always PNG-encoded,
            // whatever the extension of p_FileName.
            using (FileStream lf_FileStream = new FileStream(p_FileName, FileMode.Create))
            {
                UserControl control = _HostWindow.embeddedControl;
                // Captures at 96 DPI, so one pixel equals one device-independent unit of the
                // control's laid-out size.
                RenderTargetBitmap bitMap = new RenderTargetBitmap(
                    (int)control.ActualWidth,
                    (int)control.ActualHeight, 96, 96,
                    PixelFormats.Pbgra32);
                bitMap.Render(control);
                BitmapEncoder pngEncoder = new PngBitmapEncoder(); //编码器
                pngEncoder.Frames.Add(BitmapFrame.Create(bitMap)); //添加记录帧
                pngEncoder.Save(lf_FileStream);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Closes on an Init error. The type checks below then match only when the failing
            // control was already swapped in.
            if (bQuitForError)
            {
                this.Close();
            }
            // Column and pie graphs are captured as soon as the window has loaded.
            if (embeddedControl.GetType() == typeof(ColumnGraphWindow))
            {
                SaveToImage(this, effectBMPPath);
                this.Close();
            }
            if (embeddedControl.GetType() == typeof(PieGraphWindow))
            {
                SaveToImage(this, effectBMPPath);
                this.Close();
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Line graphs and 3D views are captured only after the window's content has been
            // rendered once.
            if (embeddedControl.GetType() == typeof(LineGraphWindow))
            {
                SaveToImage(this, effectBMPPath);
                this.Close();
            }
            if (embeddedControl.GetType() == typeof(_3DWindow))
            {
                SaveToImage(this, effectBMPPath);
                this.Close();
            }
        }
    }
}
