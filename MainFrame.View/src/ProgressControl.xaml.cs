/*
 * StartAnimation begins and StopAnimation stops the storyboard found under the OnLoaded1 key in
 * the control's resources. Each method looks it up by key on every call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MainFrame.View
{
	/// <summary>
	/// Interaction logic for ProgressControl.xaml
	/// </summary>
	public partial class ProgressControl : UserControl
	{
		public ProgressControl()
		{
			this.InitializeComponent();
		}

        public void StopAnimation()
        {
            Storyboard storyboard = this.Resources["OnLoaded1"] as Storyboard;
            storyboard.Stop();
        }

        public void StartAnimation()
        {
            Storyboard storyboard = this.Resources["OnLoaded1"] as Storyboard;
            storyboard.Begin();
        }
    }
}
