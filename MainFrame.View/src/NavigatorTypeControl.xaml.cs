using System.Windows.Controls;

namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for NavigatorTypeControl.xaml
    /// </summary>
    public partial class NavigatorTypeControl : UserControl
    {
        /// <summary>
        /// Loads the page, article and ads filter radio buttons declared in XAML.
        /// </summary>
        public NavigatorTypeControl()
        {
            InitializeComponent();
        }
    }
}
