/*
 * Help window that hides instead of closing from its close button, moves when dragged by its title
 * area, and hands every key press to a delegate that other code assigns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainFrame.View
{
    /// <summary>
    /// HelpWindow.xaml 的交互逻辑
    /// </summary>
    public partial class HelpWindow : Window
    {
        public KeyEventHandler keyEventHandler;

        public HelpWindow()
        {
            InitializeComponent();
        }

        private void CloseBtn_Clicked(object sender, RoutedEventArgs e)
        {
            // Hiding keeps this instance, so it can be shown again.
            this.Hide();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            keyEventHandler(sender, e);   
        }
      
        private void TitleGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }

}
