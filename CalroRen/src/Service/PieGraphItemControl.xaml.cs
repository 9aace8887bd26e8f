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

		/// <summary>
		/// The x:Name inside Grid.Resources makes no field: the storyboard's animation is read from
		/// the resource.
		/// </summary>
		public DoubleAnimation ani1
		{
			get { return (DoubleAnimation)((Storyboard)LayoutRoot.Resources["myStoryboard1"]).Children[0]; }
		}
	}
}
