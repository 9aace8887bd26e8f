/*
 * Code-behind for a progress window that only loads its XAML-defined content when constructed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MainFrame.View
{
	/// <summary>
	/// Interaction logic for ProgressWindow.xaml
	/// </summary>
	public partial class ProgressWindow : Window
	{
        public ProgressWindow()
		{
            this.InitializeComponent();
		}

        public void OnPackageFormatError(object sender, EventArgs e)
        {

        }
	}
}
