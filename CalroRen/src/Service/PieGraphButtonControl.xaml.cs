/*
 * Pie graph button control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Service
{
    public partial class PieGraphButtonControl : UserControl
    {
        public PieGraphButtonControl()
        {
            InitializeComponent();

        }
    }
}
