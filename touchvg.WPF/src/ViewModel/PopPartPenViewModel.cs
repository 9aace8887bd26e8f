/*
 * Runs a pen settings popup: it finds the style buttons, color buttons, alpha and width sliders
 * and preview border inside a templated container by name, and turns their changes into Action
 * events and bindable properties. OnApplyTemplate must run before SetPen or any UI event. Slider
 * and preview handlers are attached only when each element raises Loaded. Checked and ValueChanged
 * handlers update StrokeDashArray, LineBrushColor and the preview line endpoints, which raise
 * PropertyChanged for the bound view. SetPen pushes values into the controls, so they come back
 * through the same handlers. Show and Hide set Margin and Visibility to place the popup.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Markup;
using System.Collections;
using System.Windows.Input;

namespace touchvg.WPF.ViewModel
{
    internal class PopPartPenViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion     

        private Visibility _Visibility = Visibility.Collapsed;
        private Color _LineBrushColor = Colors.Transparent;
        private Border _container;
        private List<ToggleButton> _penStyleButtons;
        private List<ToggleButton> _penColorButtons;
        private Slider _penColorAlpha;
        private Slider _penWidth;
        private Border _previewBox;
        private Point _StartPoint = new Point();
        private Point _EndPoint = new Point();

        #region Action delegate anonymous define
        /// <summary>
        /// The Begin/End events bracket a slider drag: mouse down on a slider raises the Begin
        /// event, mouse up raises the End event, and each value change in between raises the value
        /// event.
        /// </summary>
        public event Action<Int32> OnStyleChangedHandler;
        public event Action<Color> OnColorChangedHandler;
        public event Action<double> OnAlphaChangedHandler;
        public event Action OnAlphaBeginChangedHandler;
        public event Action OnAlphaEndChangedHandler;
        public event Action<double> OnWidthChangedHandler;
        public event Action OnWidthBeginChangedHandler;
        public event Action OnWidthEndChangedHandler;
        #endregion

        public PopPartPenViewModel()
        {

        }

        /// <summary>
        /// Looks up parts by name, so the container's template must define SUBPART_PENSTYLE,
        /// SUBPART_PENCOLOR, SUBPART_PENCOLORALPHA, SUBPART_PENWIDTH and SUB_PREVIEW. A missing
        /// part gives null and fails at its first use. Each call creates new button lists and adds
        /// handlers again.
        /// </summary>
        public void OnApplyTemplate(Border container)
        {
            _container = container;

            #region PENStyle

            Panel penStyle = (Panel)_container.FindName("SUBPART_PENSTYLE");

            _penStyleButtons = new List<ToggleButton>();

            // Only direct children of the style panel are scanned. Buttons nested in another
            // element are not collected, unlike the color buttons below.
            foreach (UIElement item in penStyle.Children)
            {
                if (item is ToggleButton)
                {
                    ToggleButton styleButton = item as ToggleButton;
                    styleButton.Checked += new RoutedEventHandler(PENStyle_Checked);
                    _penStyleButtons.Add(styleButton);
                }
            }
            #endregion

            #region PENColor

            Panel penColor = (Panel)_container.FindName("SUBPART_PENCOLOR");

            _penColorButtons = new List<ToggleButton>();
            FindElementLogical(penColor, typeof(ToggleButton), (FrameworkElement element) =>
            {
                ToggleButton colorButton = element as ToggleButton;
                colorButton.Checked += new RoutedEventHandler(PENColor_Checked);
                _penColorButtons.Add(colorButton);
            });

            _penColorAlpha = (Slider)_container.FindName("SUBPART_PENCOLORALPHA");

            // Slider handlers wait for Loaded. Until then, value changes, including those from
            // SetPen, raise no events.
            _penColorAlpha.Loaded += new RoutedEventHandler(_penColorAlpha_Loaded);

            #endregion

            #region PENWidth

            _penWidth = (Slider)_container.FindName("SUBPART_PENWIDTH");

            _penWidth.Loaded += new RoutedEventHandler(_penWidth_Loaded);

            #endregion

            #region PenPreview

            _previewBox = (Border)_container.FindName("SUB_PREVIEW"); 
            _previewBox.Loaded += new RoutedEventHandler(_previewBox_Loaded);

            #endregion
        }

        void _previewBox_Loaded(object sender, RoutedEventArgs e)
        {
            SetPreviewLinePosition();
        }

        void _penColorAlpha_Loaded(object sender, RoutedEventArgs e)
        {
            _penColorAlpha.PreviewMouseDown += new MouseButtonEventHandler(slider_PreviewMouseDown);
            _penColorAlpha.PreviewMouseUp += new MouseButtonEventHandler(slider_PreviewMouseUp);
            _penColorAlpha.ValueChanged += new RoutedPropertyChangedEventHandler<double>(_penColorAlpha_ValueChanged);
        }

        void _penWidth_Loaded(object sender, RoutedEventArgs e)
        {
            _penWidth.PreviewMouseDown += new MouseButtonEventHandler(slider_PreviewMouseDown);
            _penWidth.PreviewMouseUp += new MouseButtonEventHandler(slider_PreviewMouseUp);
            _penWidth.ValueChanged += new RoutedPropertyChangedEventHandler<double>(_penWidth_ValueChanged);
        }

        /// <summary>
        /// The element Name selects which event pair fires, so these names must match the ones used
        /// with FindName.
        /// </summary>
        void slider_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            SliderEndChange((sender as FrameworkElement).Name);
        }

        void slider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            SliderBeginChange((sender as FrameworkElement).Name);
        }

        void SliderBeginChange(string ElementName)
        {
            switch (ElementName) 
            { 
                case "SUBPART_PENWIDTH":    
                    if(this.OnWidthBeginChangedHandler != null)
                        this.OnWidthBeginChangedHandler();
                    break;
                case "SUBPART_PENCOLORALPHA":
                    if(this.OnAlphaBeginChangedHandler != null)
                        this.OnAlphaBeginChangedHandler();
                    break;
            }
        }

        void SliderEndChange(string ElementName) {
            switch (ElementName)
            {
                case "SUBPART_PENWIDTH":
                    if (this.OnWidthEndChangedHandler != null)
                        this.OnWidthEndChangedHandler();
                    break;
                case "SUBPART_PENCOLORALPHA":
                    if (this.OnAlphaEndChangedHandler != null)
                        this.OnAlphaEndChangedHandler();
                    break;
            }
        }

        private void _penWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            SetPreviewLinePosition();

            if (this.OnWidthChangedHandler != null)
                this.OnWidthChangedHandler(e.NewValue);
        }

        /// <summary>
        /// Centers the line vertically inside the border and padding, rounded up. Example:
        /// ActualHeight 30 with a 1-pixel top and bottom border and no padding gives ceil(28 / 2) =
        /// 14. An ActualWidth of 120 gives an EndPoint X of 110. The method runs on Loaded and
        /// again on every width change.
        /// </summary>
        private void SetPreviewLinePosition() {
            double BoxHeight = Math.Ceiling((_previewBox.ActualHeight 
                                           - _previewBox.BorderThickness.Top 
                                           - _previewBox.BorderThickness.Bottom 
                                           - _previewBox.Padding.Top 
                                           - _previewBox.Padding.Bottom) / 2);
            /*relative x = 10,so padding = 10d, 
            but the stroke will be half-size of pixel */
            StartPoint = new Point() { X = 10d, Y = BoxHeight };
            EndPoint = new Point() { X = Math.Ceiling(_previewBox.ActualWidth - 10), Y = BoxHeight };
                        
        }

        /// <summary>
        /// Walks the logical tree depth first. IsSubclassOf is false for the type itself, so only
        /// types derived from FindElementType match. A matching element is not searched further,
        /// and a non-matching child is searched only if it implements IAddChild.
        /// </summary>
        private void FindElementLogical(FrameworkElement Parent, Type FindElementType, Action<FrameworkElement> OnFindHandler)
        {
            IEnumerable logicalItems = LogicalTreeHelper.GetChildren(Parent);
            foreach (Object item in logicalItems)
            {
                if (item.GetType().IsSubclassOf(FindElementType))
                {
                    OnFindHandler(item as FrameworkElement);
                }
                else if (item is IAddChild)
                {
                    FindElementLogical(item as FrameworkElement, FindElementType, OnFindHandler);
                }
            }
        }

        /// <summary>
        /// Walks the visual tree depth first and writes each child's type to Trace. A matching
        /// child is passed to the handler without searching beneath it, and any other child is
        /// searched recursively.
        /// </summary>
        private void FindElement(DependencyObject Parent, Type FindElementType, Action<FrameworkElement> OnFindHandler)
        {
            int ItemCount = VisualTreeHelper.GetChildrenCount(Parent);
            for (int i = 0; i < ItemCount; i++)
            {
                DependencyObject item = VisualTreeHelper.GetChild(Parent, i);
                Trace.WriteLine(item.GetType());
                if (item.GetType().IsAssignableFrom(FindElementType) ||
                    item.GetType().IsSubclassOf(FindElementType) ||
                    item.GetType().IsInstanceOfType(FindElementType))
                {
                    OnFindHandler(item as FrameworkElement);
                }
                else
                {
                    FindElement(item as FrameworkElement, FindElementType, OnFindHandler);
                }
            }
        }
     
        /// <summary>
        /// Default Pen Configuration
        /// </summary>
        public void SetPen(int penSytle, Color penColor, float alpha, double width)
        {
            // Matches a style button when its CommandParameter text equals the style number,
            // ignoring case; for example, parameter "2" matches penSytle 2. Checking it raises
            // Checked, and so PENStyle_Checked, only if it was not already checked.
            ToggleButton trgStyleToggleButton = _penStyleButtons.Find((item) => string.Compare(item.CommandParameter.ToString(), penSytle.ToString(), true) == 0);
            if (trgStyleToggleButton != null)
                trgStyleToggleButton.IsChecked = true;

            // Needs an exact Color match, alpha included, against each button's SolidColorBrush
            // background. If no button has that color, no button changes.
            ToggleButton trgColorToggleButton = _penColorButtons.Find((item) => (item.Background as SolidColorBrush).Color == penColor);
            if (trgColorToggleButton != null)
                trgColorToggleButton.IsChecked = true;

            // The alpha fraction is scaled to the slider: 0.5 gives 50. The value handler later
            // converts it back to 0 to 255 using the slider's Maximum.
            _penColorAlpha.Value = alpha * 100;
            _penWidth.Value = width;
        }

        #region PENStyle

        void PENStyle_Checked(object sender, RoutedEventArgs e)
        {
            if (this.OnStyleChangedHandler != null)
            {
                // Reads the parameter from OriginalSource, not sender. The dash array and the
                // event are both skipped when no one subscribes to OnStyleChangedHandler.
                Int32 penStyle = Convert.ToInt32((e.OriginalSource as ToggleButton).CommandParameter);

                // WPF dash arrays are in multiples of stroke thickness: style 1 draws a dash 2
                // widths long, then a gap of 1. A style outside 0 to 4 leaves the previous dash
                // array in place but still raises the event.
                switch (penStyle)
                { 
                    case 0:
                        StrokeDashArray = null;
                        break;
                    case 1:
                        StrokeDashArray = new DoubleCollection(new double[]{2,1});
                        break;
                    case 2:
                        StrokeDashArray = new DoubleCollection(new double[] { 1, 1 });
                        break;
                    case 3:
                        StrokeDashArray = new DoubleCollection(new double[] { 2, 1, 1, 1 });
                        break;
                    case 4:
                        StrokeDashArray = new DoubleCollection(new double[] { 2, 1, 1, 1, 1, 1 });
                        break;

                }
                this.OnStyleChangedHandler(penStyle);
            }
        }

        #endregion

        #region PENColor

        void PENColor_Checked(object sender, RoutedEventArgs e)
        {
            if (this.OnColorChangedHandler != null)
            {
                // LineBrushColor changes only when the color event has a subscriber, so the
                // preview color stays put otherwise.
                LineBrushColor = ((e.OriginalSource as ToggleButton).Background as SolidColorBrush).Color;
                this.OnColorChangedHandler(LineBrushColor);
            }
        }

        #endregion

        #region PenColorAlpha

        void _penColorAlpha_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Maps the slider value to 0 to 255. With a Maximum of 100, a value of 50 gives 50 /
            // 100 * 255 = 127.5.
            if (this.OnAlphaChangedHandler != null)
                this.OnAlphaChangedHandler(e.NewValue / _penColorAlpha.Maximum * 255);
        }

        #endregion

        #region Display State

        /// <summary>
        /// Places the panel above the button and centers it horizontally. Example: the button at
        /// (200, 400) in parent, a panel 200 wide and 150 tall, and a button 40 wide give Top 250
        /// and Left 200 - 80 = 120. Height and Width are used rather than ActualHeight and
        /// ActualWidth, so they must be set explicitly, or the margin becomes NaN.
        /// </summary>
        public void Show(UIElement parent, FrameworkElement dependencyPanel, ToggleButton relativeTo)
        {
            Point relativePoint = relativeTo.TranslatePoint(new Point(0, 0), parent);
            Margin = new Thickness() 
            { 
                 Top = relativePoint.Y - dependencyPanel.Height,
                 Left = relativePoint.X - (dependencyPanel.Width - relativeTo.Width) /2
            };

            this.Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            this.Visibility = Visibility.Collapsed;
        }

        #endregion


        #region properies

        private Thickness _Margin;

        public Thickness Margin
        {
            get { return _Margin; }
            set
            {
                _Margin = value;
                PropertyChange("Margin");
            }
        }

        public Visibility Visibility
        {
            get { return _Visibility; }
            set
            {
                _Visibility = value;
                PropertyChange("Visibility");
            }
        }

        public Color LineBrushColor
        {
            get { return _LineBrushColor; }
            set
            {
                _LineBrushColor = value;
                PropertyChange("LineBrushColor");
            }
        }

        /// <summary>
        /// Computed from Visibility and never announced through PropertyChanged, so bindings to it
        /// do not refresh.
        /// </summary>
        public Boolean IsVisible
        {
            get { return this.Visibility == Visibility.Visible; }
        }

        private DoubleCollection _StrokeDashArray;

        /// <summary>
        /// StrokeDashArray
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            get { return _StrokeDashArray; }
            set 
            { 
                _StrokeDashArray = value;
                PropertyChange("StrokeDashArray");
            }
        }
                      
        /// <summary>
        /// StartPoint
        /// </summary>
        public Point StartPoint
        {
            get { return _StartPoint; }
            set 
            { 
                _StartPoint = value;
                PropertyChange("StartPoint");
            }
        }
        /// <summary>
        /// EndPoint
        /// </summary>
        public Point EndPoint
        {
            get { return _EndPoint; }
            set 
            { 
                _EndPoint = value;
                PropertyChange("EndPoint");
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Every property setter calls this without comparing old and new values, so assigning an
        /// equal value still notifies listeners.
        /// </summary>
        private void PropertyChange(string propertyName)
        {
            if (null != PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
