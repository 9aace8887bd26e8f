/*
 * Downloads a remote dpub file into a temporary path on a background thread, unpacks it as a zip
 * into a fresh folder, and sets finishedDownload when both steps are done. Meanwhile a Windows
 * Forms timer, started in the constructor before the thread, polls the partial file's length into
 * NowFileSize. That lets a bound progress view compare it with TotleFileSize.
 */
using System;
using System.Windows.Forms;
using MainFrame.Foundation;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using MainFrame.Service;

namespace MainFrame.ViewModel
{
    public class DownLoadDpubViewModel:BaseViewModel
    {
        readonly Timer readfilesize = new Timer();  //读取下载文件大小的timer
        string UrlDpubPath;
        string TempDpubPath;
        string TempUnzipDpubPath;
        public bool finishedDownload;
        private double _TotleFileSize;
        private double _NowFileSize;

        public DownLoadDpubViewModel(string urldpubPath, string tempDpubPath, string unzipDpubPath)
        {
            TotleFileSize = 0;
            NowFileSize = 0;
            UrlDpubPath = urldpubPath;
            TempDpubPath = tempDpubPath;
            TempUnzipDpubPath = unzipDpubPath;
            readfilesize.Tick+=new EventHandler(readfilesize_Tick);
            readfilesize.Start();
            System.Threading.Thread mythread = new System.Threading.Thread(StartDownLoad);
            mythread.Start();
        }

        /// <summary>
        /// Runs on the worker thread, so the TotleFileSize notification is raised from that thread
        /// and not the UI thread.
        /// </summary>
        public void StartDownLoad()
        {            
            TotleFileSize = DownLoadDpub.GetUrlFileSize(UrlDpubPath);   //dpub文件大小
            DownLoadDpub.DownLoaddpub(UrlDpubPath, TempDpubPath);
            // The unzip target may exist as a folder or as a plain file; either is removed, the
            // folder recursively, so extraction starts in an empty directory.
            if (Directory.Exists(TempUnzipDpubPath))
            {
                Directory.Delete(TempUnzipDpubPath, true);
            }
            if (File.Exists(TempUnzipDpubPath))
            {
                File.Delete(TempUnzipDpubPath);
            }
            Directory.CreateDirectory(TempUnzipDpubPath);
            FastZip unzip = new FastZip();
            unzip.ExtractZip(TempDpubPath, TempUnzipDpubPath, "");
            finishedDownload = true;
        }

        void readfilesize_Tick(object sender, EventArgs e)
        {
            if (File.Exists(TempDpubPath))
            {
                FileInfo fileInfo = new FileInfo(TempDpubPath);
                NowFileSize = fileInfo.Length;
                // The zero check stops the timer from ending before the total is known, when both
                // sizes are still 0. For example, with a total of 1,048,576 a reading of 524,288
                // keeps polling, and 1,048,576 stops it.
                if (TotleFileSize == NowFileSize&&TotleFileSize!=0)
                {
                    readfilesize.Stop();

                }
            }
        }

        public double TotleFileSize
        {
            get { return _TotleFileSize; }
            set
            {
                _TotleFileSize = value;
                OnPropertyChanged("TotleFileSize");
            }
        }

        public double NowFileSize
        {
            get { return _NowFileSize; }
            set
            {
                _NowFileSize = value;
                OnPropertyChanged("NowFileSize");
            }
        }
    }
}
