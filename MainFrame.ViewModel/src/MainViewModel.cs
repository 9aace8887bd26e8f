using System;
using System.IO;
using System.Windows;
using MainFrame.Foundation;
using MainFrame.Model;

namespace MainFrame.ViewModel
{
    public class MainViewModel : BaseViewModel
    {
        public static MainModel MainModel { get; set; }
        public static StructInfoModel StructInfoModel { get; set; }
        public static PageInfoModel PageInfoModel { get; set; }
        public static AdInfoModel AdInfoModel { get; set; }
        public static FXModel ExtendModel { get; set; }
        public static string MagazineFullPath { get; set; }
        public static string pdfimgTempPath { get; set; }

        public OpenFileViewModel OpenFileViewModel { get; set; }
        public NavigtionViewModel NavigationViewModel { get; set; }
        public WorkSpaceViewModel WorkSpaceViewModel { get; set; }
        public StatuBarViewModel StatuBarViewModel { get; set; }
        public SysToolViewModel SysToolViewModel { get; set; }

        public event EventHandler openFileWindowEvent;
        public event EventHandler closeFileWindowEvent;
        public event EventHandler exitAppEvent;
        public event EventHandler helpEvent;
        public event EventHandler loadPackageCompletedEvent;

        /// <summary>
        /// magPath is the package given at start, or null. With a package the file window opens
        /// it at once (OpenFileViewModel.SetWindowState), so its paths are set here as
        /// OpenDataPackage sets them.
        /// </summary>
        public MainViewModel(string magPath)
        {
            this.OpenFileViewModel = new OpenFileViewModel();
            this.NavigationViewModel = new NavigtionViewModel();
            this.WorkSpaceViewModel = new WorkSpaceViewModel();
            this.StatuBarViewModel = new StatuBarViewModel();
            this.SysToolViewModel = new SysToolViewModel();

            this.OpenFileViewModel.MagFullPath = (magPath == null) ? string.Empty : magPath;
            if (magPath != null)
            {
                string pdftempPath = Path.GetTempPath() + "DRAVOLIXViewerTemp\\" + "PdfImgDir" + Path.GetRandomFileName() + "\\";
                Directory.CreateDirectory(pdftempPath);
                MainViewModel.pdfimgTempPath = pdftempPath;
                MainViewModel.MagazineFullPath = magPath;
            }
        }

        public void OnLoadMagazineCompleted(object sender, EventArgs e)
        {
            RaiseEvent(this.closeFileWindowEvent);
            this.StatuBarViewModel.Visibility = Visibility.Visible;
            this.SysToolViewModel.Enable = true;
            RaiseEvent(this.loadPackageCompletedEvent);
        }

        public void OnReturnToWelcomeView(object sender, EventArgs e)
        {
            RaiseEvent(this.openFileWindowEvent);
        }

        public void OnHelpView(object sender, EventArgs e)
        {
            RaiseEvent(this.helpEvent);
        }
    }
}
