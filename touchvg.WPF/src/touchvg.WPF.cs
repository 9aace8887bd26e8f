/*
 * Provides a WPF control whose template supplies a drawing canvas and pen and geometry panels.
 * OnApplyTemplate builds a view model bound to the template root, then a graph view on the
 * container canvas wrapped by a helper. Loading, saving and the VGData property all go through
 * that helper. The view is released when the template is applied again and when the dispatcher
 * shuts down. A "winclose" command from the view model is raised as OnWPFTouchvgCloseHandler.
 */
namespace touchvg.WPF {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using touchvg.WPF.Common;
    using touchvg.WPF.ViewModel;
    using touchvg.view;
    using System.ComponentModel;
    /// <summary>
    /// 触控绘图WPF显示控件类
    /// </summary>
    [TemplatePart(Name = ElementRoot, Type = typeof(Canvas))]
    [TemplatePart(Name = VGCONTAINER, Type = typeof(Canvas))]
    [TemplatePart(Name = PART_PENBRUSH, Type = typeof(Border))]
    [TemplatePart(Name = PART_GEOMETRIES, Type = typeof(Border))]
    public class WPFTouchvg : Control, INotifyPropertyChanged {
        /// <summary>
        /// Part names that OnApplyTemplate looks up with Template.FindName; a template must use
        /// these exact names for its parts to be found.
        /// </summary>
        private const string ElementRoot = "WPFTOUCHVGROOT";
        private const string VGCONTAINER = "PART_CONTAINER";
        private const string PART_GEOMETRIES = "PART_GEOMETRIES";
        private const string PART_PENBRUSH = "PART_PENBRUSH";
        
        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        public event Action OnWPFTouchvgCloseHandler;

        /// <summary>
        /// 设置有效类型选项
        /// </summary>
        private WPFTouchvgTypeOptions _TypeOption = WPFTouchvgTypeOptions.Endorse;
        /// <summary>
        /// 得到或设置有效类型选项
        /// </summary>
        public WPFTouchvgTypeOptions TypeOption {
            get
            {
                // Before a template is applied there is no view model, so the stored field
                // answers; afterwards the view model's value wins.
                return elementRootViewModel == null ? _TypeOption : elementRootViewModel.TypeOption;
            }
            set
            {
                if (elementRootViewModel != null)
                    elementRootViewModel.TypeOption = value;
                // Kept in the field as well so that OnApplyTemplate can hand it to a view model
                // created later.
                _TypeOption = value;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public WPFTouchvg()
        {
            // Released when the application shuts down, not on Unloaded: a control unloaded (a tab
            // switch) is loaded again without a new template, so its view must live on.
            Dispatcher.ShutdownStarted += ReleaseView;
        }

        /// <summary>
        /// 卸载资源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReleaseView(object sender, EventArgs e)
        {
            if (_view == null)
                return;
            // The helper is disposed before the view it was built on. Nothing is set to null here,
            // so a release is followed only by a rebuild in OnApplyTemplate or by shutdown.
            _viewHelper.Dispose();
            _view.Dispose();
        }


        internal event Action OnApplyTemplateHandler;
        static WPFTouchvg()
        {
            // Makes WPF look up the default style, and so the template, keyed by this type rather
            // than by Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WPFTouchvg), new FrameworkPropertyMetadata(typeof(WPFTouchvg)));
        }
        internal WPFGraphView _view;
        internal WPFViewHelper _viewHelper;
        internal Canvas _vgContainer;
        internal Border _PART_GEOMETRIES;
        internal ToggleButton _BtnPopGeometryPanel;
        internal ToggleButton _BtnPopPenPanel;
        internal Border _PART_PENBRUSH;
        private TouchvgWPFViewModel elementRootViewModel;
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // A template applied again replaces the parts: the earlier view model stops listening
            // and the earlier view is released.
            OnApplyTemplateHandler = null;
            ReleaseView(this, EventArgs.Empty);
            // If no root part is found, no view model, view or helper is created, and the load,
            // save and VGData members have nothing to work on.
            FrameworkElement elementRoot = (FrameworkElement)Template.FindName(ElementRoot, this);
            if (elementRoot != null) {
                elementRootViewModel = new TouchvgWPFViewModel(this);
                elementRoot.DataContext = elementRootViewModel;
                elementRootViewModel.OnActionHandler += elementRootViewModel_OnActionHandler;
                // Pushes any TypeOption set before the template existed into the new view model.
                elementRootViewModel.TypeOption = _TypeOption;
                // A direct cast: a part with this name but of another type throws
                // InvalidCastException, while a missing part gives null.
                this._vgContainer = (Canvas)Template.FindName(VGCONTAINER, this);
                if (_vgContainer != null) {
                    _view = new WPFGraphView(this._vgContainer);
                    _viewHelper = new WPFViewHelper(this._view);
                }
                _PART_GEOMETRIES = (Border)Template.FindName(PART_GEOMETRIES, this);
                _BtnPopGeometryPanel = (ToggleButton)Template.FindName("BtnPopGeometryPanel", this);
                _PART_PENBRUSH = (Border)Template.FindName(PART_PENBRUSH, this);
                _BtnPopPenPanel = (ToggleButton)Template.FindName("BtnPopPenPanel", this);
                // Since the handler list was cleared at the start of this call, only listeners
                // added during this call are invoked.
                if (OnApplyTemplateHandler != null) {
                    this.OnApplyTemplateHandler();
                }
            }
        }

        private void elementRootViewModel_OnActionHandler(string action, string command) {
            // Every action other than the "winclose" UI command is ignored.
            switch (action) {
                case "UICommand":
                    switch (command) {
                        case "winclose":
                            if (OnWPFTouchvgCloseHandler != null)
                                OnWPFTouchvgCloseHandler();
                            return;
                    }
                    break;
            }
        }

        /// <summary>
        /// 加载VG格式数据文件
        /// </summary>
        /// <param name="vgFile"></param>
        public void LoadVGFile(string vgFile) {
            // Needs the helper that OnApplyTemplate creates once it finds the container canvas;
            // before that, _viewHelper is null.
            _viewHelper.Load(vgFile);
        }

        /// <summary>
        /// 保存VG格式数据文件
        /// </summary>
        /// <param name="vgFile"></param>
        public void SaveVGFile(string vgFile) {
            _viewHelper.Save(vgFile);
        }

        /// <summary>
        /// 得到或设置VG图形数据
        /// </summary>
        public string VGData {
            get {
                // Reads and writes the drawing as a string through the same helper, so the same
                // precondition applies.
                return _viewHelper.Content;
            }
            set {
                _viewHelper.Content = value;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
