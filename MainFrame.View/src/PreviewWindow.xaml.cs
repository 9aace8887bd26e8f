/*
 * Lets the user drag a preview rectangle over PreviewCanvas, keeping its position in the
 * PreviewWndViewModel data context as fractions of the canvas size. Button down captures the mouse
 * and records the pointer, each move shifts the fractions by the pointer delta, undoes shifts that
 * break two bounds, and reports the kept shift in pixels to the view model. Button up ends the
 * drag. On content rendering and on size changes, ImageRect is reset to the canvas size before
 * initRectLocationEvent is raised.
 */
using System.Windows;
using System.Windows.Input;
using MainFrame.ViewModel;


namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for PreviewWindow.xaml
    /// </summary>
    public partial class PreviewWindow : Window
    {

        #region 初始化函数
        public PreviewWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region 成员函数

        /// <summary>
        /// Pointer position relative to the window at the last handled point of the drag; each move
        /// measures its delta from here.
        /// </summary>
        private Point mousePosition;
        void rectangle_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            //记录鼠标按下时的点 
            mousePosition = e.GetPosition(null);
            //开启拖动
            trackingMouseMove = true;
            // The cast gives null for a sender that is not a FrameworkElement; capturing keeps
            // mouse events coming to it while the pointer is outside it.
            if (element != null)
            {
                //捕获鼠标
                element.CaptureMouse();
                element.Cursor = Cursors.Hand;
            }
        }

        void rectangle_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //停止拖动
            trackingMouseMove = false;
            var element = sender as FrameworkElement;
            element.ReleaseMouseCapture();
            mousePosition.X = mousePosition.Y = 0;
            element.Cursor = null;
        }

        /// <summary>
        /// Set on button down and cleared on button up or when the pointer leaves the canvas; moves
        /// shift the rectangle only while it is true.
        /// </summary>
        private bool trackingMouseMove = false;
        void rectangle_OnMouseMove(object sender, MouseEventArgs e)
        {
            var element = sender as FrameworkElement;

            Point currentPoint = e.GetPosition(PreviewCanvas);
            Rect canvasContainer = new Rect(new Point(0, 0), new Point(PreviewCanvas.RenderSize.Width, PreviewCanvas.RenderSize.Height));
            
            //计算位移
            double x1 = (DataContext as PreviewWndViewModel).PreviewRectLeft;
            // x1 and y1 hold the position before this move, so the checks below can restore it and
            // the kept shift can be computed.
            double y1 = (DataContext as PreviewWndViewModel).PreviewRectTop;
            // Outside the canvas the drag ends, as on button up.
            if (canvasContainer.Contains(currentPoint))
            {
                if (trackingMouseMove)
                {
                    //平移
                    double changeX = e.GetPosition(null).X - mousePosition.X;
                    // The window-space delta becomes a canvas fraction: 20 px on a 400 px wide
                    // canvas adds 0.05 to PreviewRectLeft. The following check restores both
                    // values unless the rectangle keeps at least 0.1 of the canvas on each axis;
                    // with a 100 px wide rectangle, Left must stay between -0.15 and 0.9.
                    double changeY = e.GetPosition(null).Y - mousePosition.Y;
                    (DataContext as PreviewWndViewModel).PreviewRectLeft += changeX / PreviewCanvas.RenderSize.Width;
                    (DataContext as PreviewWndViewModel).PreviewRectTop += changeY / PreviewCanvas.RenderSize.Height;
                    
                    
#region 防止黑边,一把梭写死0.1
                    //向左平移不能超过0.9
                    if ((DataContext as PreviewWndViewModel).PreviewRectLeft >= 0.9 || (DataContext as PreviewWndViewModel).PreviewRectLeft <= 0.1 - rectangle.RenderSize.Width / PreviewCanvas.RenderSize.Width ||
                        (DataContext as PreviewWndViewModel).PreviewRectTop >= 0.9 || (DataContext as PreviewWndViewModel).PreviewRectTop <= 0.1 - rectangle.RenderSize.Height / PreviewCanvas.RenderSize.Height)
                    {
                        (DataContext as PreviewWndViewModel).PreviewRectLeft = x1;
                        (DataContext as PreviewWndViewModel).PreviewRectTop = y1;
                    }
#endregion
                    
#region 防止预览框移出预览界面                    
                    //右边
                    Point startPoint = PreviewCanvas.TranslatePoint(new Point(0, 0), rectangle);
                    // The canvas corners are expressed in the rectangle's coordinates from its
                    // current layout, so currentContainer is the canvas area as seen from the
                    // rectangle.
                    Point endPoint = PreviewCanvas.TranslatePoint(new Point(PreviewCanvas.RenderSize.Width, PreviewCanvas.RenderSize.Height), rectangle);
                    Rect currentContainer = new Rect(startPoint, endPoint);
                    Rect rectBorder = new Rect(new Point(0, 0), new Point(rectangle.RenderSize.Width, rectangle.RenderSize.Height));
                    //求交集
                    Rect thumbImageContainer = Rect.Intersect(rectBorder, currentContainer);
                    // If the intersection equals currentContainer, the canvas lies wholly inside
                    // the rectangle's bounds, and both values are restored.
                    if (thumbImageContainer == currentContainer)
                    {
                        (DataContext as PreviewWndViewModel).PreviewRectLeft = x1;
                        (DataContext as PreviewWndViewModel).PreviewRectTop = y1;
                    }
#endregion

                    x1 = (DataContext as PreviewWndViewModel).PreviewRectLeft - x1;
                    y1 = (DataContext as PreviewWndViewModel).PreviewRectTop - y1;
                    // x1 and y1 now hold the shift actually kept, which is zero if it was
                    // restored, converted back to pixels: 0.05 on a 400 px canvas is 20 px.
                    UpdatePreviewRectMoveLength(new Vector(x1 * PreviewCanvas.RenderSize.Width, y1 * PreviewCanvas.RenderSize.Height),new Vector(rectangle.RenderSize.Width,rectangle.RenderSize.Height));
                    // The next move measures only what happened after this one.
                    mousePosition = e.GetPosition(null);
                }
            }
            else
            {
                //关闭鼠标拖动
                trackingMouseMove = false;
                //释放鼠标
                element.ReleaseMouseCapture();
                mousePosition.X = mousePosition.Y = 0;
            }
        }

        private void UpdatePreviewRectMoveLength(Vector moveVec, Vector sizeVec)
        {
            (DataContext as PreviewWndViewModel).UpdatePreviewRectMoveLength(moveVec,sizeVec);
        }

        private void TitleGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            keyEventHandler(sender, e);
        }
        #region 事件handle
        /// <summary>
        /// OnKeyDown passes every key press to this delegate, so it must be assigned before the
        /// window receives key input.
        /// </summary>
        public KeyEventHandler keyEventHandler;
        public System.EventHandler initRectLocationEvent;
        #endregion
        #endregion 

        #region 在ContentRendered时设置imageRect
        //在ContentRendered时设置imageRect是因为此时是否最大化或更改窗口大小已经完成,
        //imageRect便代表着绘制预览框的区域(最大限度与缩略图片大小契合)
        public void OnContentRendered(object sender, System.EventArgs e)
        {
            (DataContext as PreviewWndViewModel).ImageRect = new Rect(new Point(0, 0), PreviewCanvas.RenderSize);
            // ImageRect is set first, so a subscriber reading it sees the new canvas size.
            InitRectLocation();
        }
     
        public void InitRectLocation()
        {
            if (initRectLocationEvent!=null)
            {
                initRectLocationEvent.Invoke(this, System.EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Repeats the OnContentRendered steps on each size change.
        /// </summary>
        private void SizeChanged_ThumbImage(object sender, SizeChangedEventArgs e)
        {
            (DataContext as PreviewWndViewModel).ImageRect = new Rect(new Point(0, 0), PreviewCanvas.RenderSize);
            InitRectLocation();
        }
    }
}
