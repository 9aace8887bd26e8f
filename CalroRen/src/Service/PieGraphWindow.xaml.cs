/*
 * Builds a WPF pie chart and keeps it square as the control resizes. InitData adds two controls
 * per displayed item: a coloured slice to gridButtom and a transparent twin to gridTop that
 * carries the item's tooltip, both with the same angles and ani1 timing. Window_SizeChanged sizes
 * the grids and the slices to one side length, reserving a 5:6 width-to-height ratio for MainGrid.
 */
using System.Windows;
using System.Windows.Controls;

namespace Service {
    
    
    public partial class PieGraphWindow : UserControl {
        
        public PieGraphWindow() {
            this.InitializeComponent();
        }

        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
               double actualWidth = _RootGrid.ActualWidth;
                double actualHeight = _RootGrid.ActualHeight;

                double width = actualWidth;
                // The square side is the smaller of the full width and five sixths of the height.
                // For 600×480, height is 400, so the side is 400 and MainGrid is 400×480. For
                // 300×600, height is 500, so the side is 300 and MainGrid is 300×360.
                double height = actualHeight * 5.0 / 6.0;

                if (width > height) {
                    MainGrid.Width = height;
                    MainGrid.Height = actualHeight;

                    PieGrid.Width = height;
                    PieGrid.Height = height;

                    gridTop.Width = height;
                    gridTop.Height = height;

                    gridButtom.Width = height;
                    gridButtom.Height = height;

                    buttonGridControl.Width = height;

                    // Only PieGraphItemControl children here are resized; any other child keeps
                    // its own size.
                    foreach (FrameworkElement uiElemt in gridButtom.Children) {
                        if (uiElemt.GetType() == typeof(PieGraphItemControl)) {
                            uiElemt.Width = height;
                            uiElemt.Height = height;
                        }
                    }

                    // Every child of gridTop is resized, because only InitData's tooltip overlays
                    // are added there.
                    foreach (FrameworkElement uiElemt in gridTop.Children) {
                        uiElemt.Width = height;
                        uiElemt.Height = height;
                    }
                } else {
                    MainGrid.Width = width;
                    MainGrid.Height = width * 6.0 / 5.0;

                    PieGrid.Width = width;
                    PieGrid.Height = width;

                    gridTop.Width = width;
                    gridTop.Height = width;

                    gridButtom.Width = width;
                    gridButtom.Height = width;

                    buttonGridControl.Width = width;

                    foreach (FrameworkElement uiElemt in gridButtom.Children) {
                        if (uiElemt.GetType() == typeof(PieGraphItemControl)) {
                            uiElemt.Width = width;
                            uiElemt.Height = width;
                        }
                    }

                    foreach (FrameworkElement uiElemt in gridTop.Children) {
                        uiElemt.Width = width;
                        uiElemt.Height = width;
                    }
                }
        }

        public void InitData(StatGraphVM statGraphVM, bool bUsedForPreviewing) {
            foreach (PieItemVM pieItemVM in statGraphVM.DisplayingItems) {
                PieGraphItemControl pieGraphItemControl = new PieGraphItemControl();
                pieGraphItemControl.arc.StartAngle = pieItemVM.ItemStartAngle;
                // The slice starts with no width, so ani1 alone draws it from ItemStartAngle to
                // ItemEndAngle. When not previewing, the full end angle is set at once.
                pieGraphItemControl.arc.EndAngle = pieItemVM.ItemStartAngle;
                if (!bUsedForPreviewing) {
                    pieGraphItemControl.arc.EndAngle = pieItemVM.ItemEndAngle;
                }
                pieGraphItemControl.arc.Fill = pieItemVM.ItemBkColor;

                pieGraphItemControl.ani1.Duration = pieItemVM.ItemAniDuration;
                pieGraphItemControl.ani1.From = pieItemVM.ItemStartAngle;
                pieGraphItemControl.ani1.To = pieItemVM.ItemEndAngle;
                pieGraphItemControl.ani1.BeginTime = pieItemVM.ItemAniBeginTime;

                gridButtom.Children.Add(pieGraphItemControl);

                // The overlay repeats the slice geometry so its tooltip covers exactly the same
                // area as the visible slice.
                PieGraphItemControl tipItemControl = new PieGraphItemControl();
                tipItemControl.arc.StartAngle = pieItemVM.ItemStartAngle;
                // The overlay always starts empty, whatever bUsedForPreviewing is.
                tipItemControl.arc.EndAngle = pieItemVM.ItemStartAngle;
                // A Transparent brush, unlike a null fill, still takes mouse hits, so the tooltip
                // works while the coloured slice below stays visible.
                tipItemControl.arc.Fill = System.Windows.Media.Brushes.Transparent;

                tipItemControl.ani1.Duration = pieItemVM.ItemAniDuration;
                tipItemControl.ani1.From = pieItemVM.ItemStartAngle;
                tipItemControl.ani1.To = pieItemVM.ItemEndAngle;
                tipItemControl.ani1.BeginTime = pieItemVM.ItemAniBeginTime;

                ToolTip toolTip = new ToolTip();
                toolTip.Content = pieItemVM.ItemToolTip;
                tipItemControl.arc.ToolTip = toolTip;

                gridTop.Children.Add(tipItemControl);
            }
        }
    }
}
