/*
 * User control with no code of its own beyond loading its XAML content.
 */
using System.Windows.Controls;

namespace MainFrame.View
{
    /// <summary>
    /// StatusBarControl.xaml 的交互逻辑
    /// </summary>
    public partial class StatusBarControl : UserControl
    {
        public StatusBarControl()
        {
            InitializeComponent();
        }
    }
}
