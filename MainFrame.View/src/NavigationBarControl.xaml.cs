using System.Windows.Controls;

namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for NavigationBarControl.xaml
    /// </summary>
    public partial class NavigationBarControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout, an empty grid; this control adds no behaviour in code.
        /// </summary>
        public NavigationBarControl()
        {
            InitializeComponent();
        }
    }
}
