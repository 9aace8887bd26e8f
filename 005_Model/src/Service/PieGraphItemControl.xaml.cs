using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Service
{
	public partial class PieGraphItemControl : UserControl
	{
		public PieGraphItemControl()
		{
			// Loads the XAML, so arc and myStoryboard1 exist only after this call.
			this.InitializeComponent();
		}
	}
}
