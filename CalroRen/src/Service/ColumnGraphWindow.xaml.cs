/*
 * Fits the root grid inside the parent Border at the view model's initial aspect ratio, then hands
 * the fitted size to the view model so it can resize the column items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Service
{
    /// <summary>
    /// ColumnGraphWindow.xaml 的相互作用逻辑
    /// </summary>
    public partial class ColumnGraphWindow : UserControl
    {
        #region 构造
        public ColumnGraphWindow()
        {
            InitializeComponent();
        }
        #endregion

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ColumnGraphWindow uc = sender as ColumnGraphWindow;
            Border pnlView = (Border)uc.Parent;
            double maxW = pnlView.ActualWidth;
            double maxH = pnlView.ActualHeight;

            StatGraphVM vm = (StatGraphVM)this.DataContext;
            double ratio = vm.IniWidth / vm.IniHeight;
            // If using the full height would overflow the width, width is the limit. For example,
            // a parent of 800x400 at ratio 4/3 gives 400*4/3 ≈ 533, which fits, so the height is
            // 400 and the width is about 533.
            if (maxH * ratio > maxW)
            {
                _RootGrid.Width = maxW;
                _RootGrid.Height = maxW / ratio;
            }
            else
            {
                _RootGrid.Height = maxH;
                _RootGrid.Width = maxH * ratio;
            }


            vm.ReCalcItemSize_Column(_RootGrid.Width, _RootGrid.Height);
        }
    }
}
