using System;
using System.IO;
using System.Windows;
using MainFrame.View;
using MainFrame.ViewModel;

namespace MainFrame
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The package folder given as the first argument, or null.
        /// </summary>
        public string MagPath { get; set; }

        /// <summary>
        /// The viewer's own folder in the temp path (config.xml, log).
        /// </summary>
        public string FPCViewerMainPath { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            this.FPCViewerMainPath = Path.GetTempPath() + "DRAVOLIXViewerMain\\";
            string tempPath = Path.GetTempPath() + "DRAVOLIXViewerTemp\\";
            Directory.CreateDirectory(this.FPCViewerMainPath);
            Directory.CreateDirectory(tempPath);

            // The main window is made first, so its child windows keep the application running
            // while the download window closes.
            MainFrame.MainWindow mainWindow = new MainFrame.MainWindow();

            if (e.Args.Length > 0)
            {
                this.MagPath = e.Args[0];
                // A .dpub on the web is downloaded and unzipped into the temp folder, and the
                // unzipped folder is opened as the package.
                string lowerPath = this.MagPath.ToLower();
                if ((lowerPath.StartsWith("http://") || lowerPath.StartsWith("https://")) && lowerPath.EndsWith(".dpub"))
                {
                    string fileName = Path.GetFileName(new Uri(this.MagPath).LocalPath);
                    string dpubPath = tempPath + fileName;
                    string unzipPath = tempPath + Path.GetFileNameWithoutExtension(fileName);
                    DownLoadDpubWindow downLoadWindow = new DownLoadDpubWindow();
                    DownLoadDpubViewModel downLoadViewModel = new DownLoadDpubViewModel(this.MagPath, dpubPath, unzipPath);
                    downLoadWindow.DataContext = downLoadViewModel;
                    downLoadWindow.ShowDialog();
                    // The window closes when the file is complete; the folder is opened once unzipped.
                    while (!downLoadViewModel.finishedDownload)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    this.MagPath = unzipPath;
                }
            }

            mainWindow.DataContext = new MainViewModel(this.MagPath);
            mainWindow.Show();
        }
    }
}
