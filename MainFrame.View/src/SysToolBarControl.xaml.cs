using System.Windows;
using System.Windows.Controls;

namespace MainFrame.View
{
	/// <summary>
	/// Interaction logic for SysToolBarControl.xaml
	/// </summary>
	public partial class SysToolBarControl : UserControl
	{
		/// <summary>
		/// The toolbar's content and behaviour come entirely from its XAML.
		/// </summary>
		public SysToolBarControl()
		{
			this.InitializeComponent();
		}
	}
}
