/*
 * Lets the user pick a data package folder and passes it, with a temp folder, to the
 * OpenFileViewModel in DataContext. The first open seeds the folder dialog from a LastPackagePath
 * setting in config.xml; the dialog instance is kept, so later opens start at the previous choice.
 * Cancel asks the view model to close the package, and public handlers close the window on load
 * completion or play a failure storyboard.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml;
using MainFrame.ViewModel;

namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for OpenFileWindow.xaml
    /// </summary>
    public partial class OpenFileWindow : Window
    {
        public KeyEventHandler keyEventHandler;

        #region Constructor

        public OpenFileWindow()
        {
            InitializeComponent();
            OpenFileDialog = new System.Windows.Forms.FolderBrowserDialog();
            OpenFileDialog.ShowNewFolderButton = true;
            OpenFileDialog.Description = "请选择期刊数据包";
            IsFirstOpenFileDlg = true;
        }

        #endregion

        #region Properties

        public System.Windows.Forms.FolderBrowserDialog OpenFileDialog { get; set; }
        public bool IsFirstOpenFileDlg { get; set; }

        #endregion

        #region Private Method

        /// <summary>
        /// Returns the LastPackagePath text only if that directory still exists; a missing file,
        /// node or directory gives an empty string. Load throws on malformed XML, and nothing here
        /// catches it.
        /// </summary>
        private string ReadLasPackagePath(string configPath)
        {
            string lastPackagePath = string.Empty;
            if (File.Exists(configPath))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external entities and DTDs named in the file are not fetched.
                doc.XmlResolver = null;
                doc.Load(configPath);
                XmlNode node = doc.SelectSingleNode("/Settings/LastPackagePath");
                if (node != null)
                {
                    string initialDir = node.InnerText;
                    if (Directory.Exists(initialDir))
                    {
                        lastPackagePath = initialDir;
                    }
                }
            }

            return lastPackagePath;
        }

        private void ButtonOpen_Click(object sender, RoutedEventArgs e)
        {
            string tempPath = Path.GetTempPath() + "DRAVOLIXViewerTemp\\";
            string tempMainPath = Path.GetTempPath() + "DRAVOLIXViewerMain\\";
            if (IsFirstOpenFileDlg)
            {
                string configPath = tempMainPath + "config.xml";
                string lastPackagePath = this.ReadLasPackagePath(configPath);
                this.OpenFileDialog.SelectedPath = lastPackagePath;
                IsFirstOpenFileDlg = false;
            }
            System.Windows.Forms.DialogResult dialogResult = this.OpenFileDialog.ShowDialog();
            // Cancelling or closing the dialog gives a result other than OK, and nothing is
            // opened.
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                string dataPackagePath = this.OpenFileDialog.SelectedPath;
                (this.DataContext as OpenFileViewModel).OpenDataPackage(dataPackagePath, tempPath);
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as OpenFileViewModel).CloseDataPackage();
        }

        #endregion

        #region Public Method

        public void OnLoadMagazineCompleted(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with the real key in SystemKey, so SystemKey is checked
            // before forwarding to keyEventHandler.
            if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && e.SystemKey == Key.F4)
            {
                this.keyEventHandler(sender, e);
            }
        }

        #endregion

        public void OnPackageFormatError(object sender, EventArgs e)
        {
            Storyboard openFailedStoryboard = (Storyboard)this.Resources["OpenFailedStoryboard"];
            openFailedStoryboard.Begin();
        }
    }
}
