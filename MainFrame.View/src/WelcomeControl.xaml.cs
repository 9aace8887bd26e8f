using System.Windows.Controls;

namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for WelcomeControl.xaml
    /// </summary>
    public partial class WelcomeControl : UserControl
    {
        /// <summary>
        /// Loads the XAML, which stacks the openGrid and closeGrid layers in one grid.
        /// </summary>
        public WelcomeControl()
        {
            InitializeComponent();
        }
    }
}
