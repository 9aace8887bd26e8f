using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms.Integration;
using CustomControls.Common.CustomEventArgs;
using CustomControls.Panor;
using WPFOpenGLLib;


namespace MainFrame.View
{
	/// <summary>
	/// Interaction logic for ControlHostWindow.xaml
	/// </summary>
	public partial class ControlHostWindow : Window
	{
		public KeyEventHandler keyEventHandler;
		public EventHandler closeButtonClickEvent;
		public EventHandler<ControlBGMusicEventArgs> controlBGMusicEvent;

		/// <summary>
		/// Construct the ControlHost window.
		/// </summary>
		public ControlHostWindow()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Catch the key down event of the window.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Alt+F4 arrives as a system key. keyEventHandler must be assigned before the window
			// gets key input.
			if (((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) && e.SystemKey == Key.F4)
			{
                this.keyEventHandler(sender, e);
			}
		}

		/// <summary>
		/// Close the window.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CloseButton_Clicked(object sender, RoutedEventArgs e)
		{
			// Nothing happens unless a close handler is subscribed. When the content is a
			// MediaElement, controlBGMusicEvent is raised with false first, so it must also be
			// assigned.
			if (this.closeButtonClickEvent != null)
			{
				var content = ContentControl.Content;
				if (content is MediaElement)
				{
					this.controlBGMusicEvent(this, new ControlBGMusicEventArgs(false));
				}
				this.closeButtonClickEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Return the content of hostView.
		/// </summary>
		/// <returns></returns>
		public object GetContont()
		{
			return ContentControl.Content;
		}

		/// <summary>
		/// Set the content to show in hostView.
		/// </summary>
		/// <param name="content"></param>
		public void SetContont(object content)
		{
			ContentControl.Content = content;
		}

		/// <summary>
		/// Clear the content from hostView.
		/// </summary>
		public void ClearContont()
		{
			ContentControl.Content = null;
		}

		public Button CloseButton
		{
			get { return this.closeButton; }
		}

		private void OnRendered(object sender, EventArgs e)
		{
			var content = ContentControl.Content;
			// After rendering, a hosted panorama's OpenGL control is invalidated so it repaints.
			// The host's Tag must hold a PanorView whose DataContext is a PanorViewModel.
			if (content is WindowsFormsHost)
			{
				WindowsFormsHost wHost = content as WindowsFormsHost;
				PanorView panorView = wHost.Tag as PanorView;
				PanorViewModel panorViewModel = panorView.DataContext as PanorViewModel;
				OpenGLUserControl panorSource = panorViewModel.PanorSource;
				if (null != panorSource)
				{
					panorSource.Invalidate();
				}
			}
		}
	}
}
