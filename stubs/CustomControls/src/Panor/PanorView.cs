// Stand-in for CustomControls.Panor (the panorama component of the component library, not
// available): the view holds a PanorViewModel and hands out its renderer in a WindowsFormsHost.
using System.Windows;
using System.Windows.Forms.Integration;
using WPFOpenGLLib;

namespace CustomControls.Panor
{
    public class PanorView : FrameworkElement
    {
        public PanorView(string imagePath)
        {
            this.DataContext = new PanorViewModel(imagePath);
        }

        /// <summary>
        /// A new renderer in a host tagged with this view (the pop-up host finds the view model
        /// through the tag).
        /// </summary>
        public object GetContent
        {
            get
            {
                PanorViewModel panorViewModel = this.DataContext as PanorViewModel;
                panorViewModel.PanorSource = new OpenGLUserControl(panorViewModel.ImagePath);
                WindowsFormsHost host = new WindowsFormsHost();
                host.Child = panorViewModel.PanorSource;
                host.Tag = this;
                return host;
            }
        }
    }

    public class PanorViewModel
    {
        public PanorViewModel(string imagePath)
        {
            this.ImagePath = imagePath;
        }

        public string ImagePath { get; private set; }

        public OpenGLUserControl PanorSource { get; set; }
    }
}
