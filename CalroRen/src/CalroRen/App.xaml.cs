using System;
using System.IO;
using System.Windows;
using System.Diagnostics;
using System.Windows.Threading;

namespace CalroRen
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        public string FPCImgTempPath;
        public string FPCImgMainPath;
        public string LogFileName;
        // Held open while this instance runs, so that no other instance deletes its temp folder.
        FileStream FPCImgTempLock;
        
        /// <summary>
        /// Order matters: the main folder must exist before the log file is created in it, and old
        /// temp folders are removed before this instance's own is made.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            //if this is the first instance of app,the main path need to be created
            FPCImgMainPath = Path.GetTempPath() + @"FPCImgMain\";
            if (Directory.Exists(FPCImgMainPath)==false)
            {
                Directory.CreateDirectory(FPCImgMainPath);
            }
            //for every application creates a temporary path to contain the backup xml and images 
            //firstly try to delete unused temporary folders
            string[] tempFPCDirs = Directory.GetDirectories(Path.GetTempPath(),"FPCImgTemp*");
            foreach(var eachdir in tempFPCDirs)
            {
                try
                {
                    // A folder that cannot be deleted, for example because a file in it is open,
                    // is skipped so startup still continues. A running instance keeps its lock
                    // file open, so deleting that file fails first and its folder is left whole.
                    File.Delete(eachdir + @"\lock");
                    Directory.Delete(eachdir, true);
                }
                catch  { };
            }

            //secondly,create my temporary path
            FPCImgTempPath = Path.GetTempPath()+ @"FPCImgTemp" + Path.GetRandomFileName()+@"\";
            // Made after the cleanup loop, because its name matches FPCImgTemp* and would
            // otherwise be deleted with the leftovers.
            Directory.CreateDirectory(FPCImgTempPath);
            FPCImgTempLock = new FileStream(FPCImgTempPath + "lock", FileMode.Create, FileAccess.Write, FileShare.None);
            //recreate an empty log file
            LogFileName = "MidaZa.log";
            if (File.Exists(FPCImgMainPath + LogFileName) == true)
            {
                File.Delete(FPCImgMainPath + LogFileName);
            }
            // File.Create returns an open stream; closing it at once releases the handle so the
            // log can be opened for writing later.
            File.Create(FPCImgMainPath + LogFileName).Close();

            string[] tempElectronicDirs = Directory.GetDirectories(Path.GetTempPath(), @"*CalroRen");
            foreach (var eachdir in tempElectronicDirs)
            {
                // try to clear all paths in temp folder,most of them are empty folders
                try
                {
                    Directory.Delete(eachdir, true);
                }
                catch { }
            }
            
            string mainFilePath = string.Empty;
            
            if (e.Args.Length>0)
            {
                // Only the first argument is used, as the settings file path.
                mainFilePath = e.Args[0];
                if(File.Exists(mainFilePath) == true)
                {
                    MainFrame.MainWindow mainWindow = new MainFrame.MainWindow();
                    try
                    {
                        // get the ini file's path
                        mainWindow.MainIniFilePath = mainFilePath;
                        mainWindow.Show();
                    }
                    catch(Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        Trace.Flush();
                        mainWindow.logfile.Close();
                        MessageBox.Show(ex.Message);
                        Shutdown();
                    }
                }
                else
                {
                    MessageBox.Show("找不到" + mainFilePath + "文件");
                    return;
                }
            }   
            else
            {
                MainFrame.MainWindow mainWindow = new MainFrame.MainWindow();
                mainWindow.MainIniFilePath = "D:\\Test\\PCViewWrap_Gen.ini";
                mainWindow.Show();
            }        
        }
    }
}
