/*
 * Small draggable window of navigation buttons that shows either a two-button or a four-button pad
 * and turns clicks into calls on the NavigtionViewModel in its data context. Enable2Btn and
 * Enable4Btn switch pads by making one visible and collapsing the other, and key presses go to the
 * assignable keyEventHandler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainFrame.ViewModel;
namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for SwitchPageWindow.xaml
    /// </summary>
    public partial class SwitchPageWindow : Window
    {
        public KeyEventHandler keyEventHandler;

        #region 初始化函数
        public SwitchPageWindow()
        {
            InitializeComponent();
        }
        #endregion

        private void moveGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        public void Enable4Btn()
        {
            this.Grid4Btn.Visibility = Visibility.Visible;
            // Collapsed rather than Hidden, so the inactive pad takes up no layout space.
            this.Grid2Btn.Visibility = Visibility.Collapsed;
        }

        public void Enable2Btn()
        {
            this.Grid2Btn.Visibility = Visibility.Visible;
            this.Grid4Btn.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// As the arrow keys: the two-button pad moves by page; on the four-button pad left and
        /// right move by article, up and down by page.
        /// </summary>
        private void SwitchBtn_Click(object sender, RoutedEventArgs e)
        {
            NavigtionViewModel navigationVM = this.DataContext as NavigtionViewModel;
            // Each sender is tested in turn; leftBtn2 and upBtn both go to the previous page,
            // rightBtn2 and bottomBtn both go to the next page, and the view model methods receive
            // null for both arguments.
            if (sender == this.leftBtn2 || sender == this.upBtn)
            {
                navigationVM.PreviousPage(null, null);
            }
            if (sender == this.rightBtn2 || sender == this.bottomBtn)
            {
                navigationVM.NextPage(null, null);
            }
            if (sender == this.leftBtn)
            {
                navigationVM.PreviousArticle(null, null);
            }
            if (sender == this.rightBtn)
            {
                navigationVM.NextArticle(null, null);
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            keyEventHandler(sender,e);
        }
    }
}
