using System.Windows.Controls;

namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for IndicatorControl.xaml
    /// </summary>
    public partial class IndicatorControl : UserControl
    {
        /// <summary>
        /// Loading the XAML arms the storyboard that starts when the control raises Loaded.
        /// </summary>
        public IndicatorControl()
        {
            InitializeComponent();
        }
    }
}
