using System.Windows;

namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for FolderBrowserWindow.xaml
    /// </summary>
    public partial class FolderBrowserWindow : Window
    {
        /// <summary>
        /// Only loads the XAML layout; the window adds no behaviour in code.
        /// </summary>
        public FolderBrowserWindow()
        {
            InitializeComponent();
        }
    }
}
