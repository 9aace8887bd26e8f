/*
 * Drives the open/close panel for a magazine package folder and loads the package off the UI
 * thread. OpenDataPackage, or SetWindowState when a path is preset, switches the button and grid
 * state, takes the display name from the last path segment and starts the BackgroundWorker. The
 * worker parses Main.xml and the XMLs it references through ParseXMLs and stores the results in
 * MainViewModel's static models. The completion handler then raises loadMagazineCompletedEvent, or
 * on a cancel, a missing file or an exception it restores the open state and raises
 * packageFormatErrorEvent for the failures. IsCanceled and IsPackageError are the flags these
 * stages share.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Effects;
using System.ComponentModel;
using MainFrame.Model;
using MainFrame.Foundation;
using MainFrame.Service;
using CustomControls.Common;
using System.IO;

namespace MainFrame.ViewModel
{
    public class OpenFileViewModel : BaseViewModel
    {
        private Visibility _openGridVisibility;
        private Visibility _closeGridVisibility;
        private bool _openBtnEnable;
        private bool _closeBthEnable;
        private string _magazineName;

        /// <summary>
        /// Set by the worker when ParseXMLs returns null and by the completion handler when the
        /// worker threw. OpenDataPackage is the only method here that clears it, and the completion
        /// handler reads it to choose the error path.
        /// </summary>
        public bool IsPackageError { set; get; }
        /// <summary>
        /// Package folder path read by SetWindowState: an empty string selects the idle open state,
        /// and a non-empty path starts a load.
        /// </summary>
        public string MagFullPath { set; get; }

        public BackgroundWorker BackgroundWorker { set; get; }
        /// <summary>
        /// Set by CloseDataPackage so the completion handler treats the load as cancelled even if
        /// the worker had already passed its CancellationPending check. The completion handler
        /// clears it again after running its reset branch.
        /// </summary>
        public bool IsCanceled { set; get; }

        /// <summary>
        /// Like the other bound properties here, the setter returns early on an unchanged value, so
        /// OnPropertyChanged fires only on a real change.
        /// </summary>
        public Visibility OpenGridVisibility 
        {
            get
            {
                return _openGridVisibility;
            }
            set
            {
                if( value == _openGridVisibility )
                    return;
                _openGridVisibility = value;
                OnPropertyChanged( "OpenGridVisibility" );
            }
        }
        public Visibility CloseGridVisibility
        {
            get
            {
                return _closeGridVisibility;
            }
            set
            {
                if( value == _closeGridVisibility )
                    return;
                _closeGridVisibility = value;
                OnPropertyChanged( "CloseGridVisibility" );
            }
        }
        public bool OpenBtnEnable
        {
            get
            {
                return _openBtnEnable;
            }
            set
            {
                if( value == _openBtnEnable )
                    return;
                _openBtnEnable = value;
                OnPropertyChanged( "OpenBtnEnable" );
            }
        }
        public bool CloseBthEnable
        {
            get
            {
                return _closeBthEnable;
            }
            set
            {
                if( value == _closeBthEnable )
                    return;
                _closeBthEnable = value;
                OnPropertyChanged( "CloseBthEnable" );
            }
        }
        public string MagazineName
        {
            get
            {
                return _magazineName;
            }
            set
            {
                if( value == _magazineName )
                    return;
                _magazineName = value;
                OnPropertyChanged( "MagazineName" );
            }
        }

        /// <summary>
        /// Raised from the completion handler after a load that was neither cancelled nor failed.
        /// </summary>
        public event EventHandler loadMagazineCompletedEvent;

        /// <summary>
        /// Raised from inside DoWork, so on the worker thread, once MainViewModel's models are
        /// filled. Handlers that touch UI objects must marshal to the dispatcher themselves.
        /// </summary>
        public event EventHandler navigatorInitDataEvent;

        /// <summary>
        /// Raised from the completion handler when IsPackageError is set, just before the panel
        /// returns to its open state.
        /// </summary>
        public event EventHandler packageFormatErrorEvent;

        /// <summary>
        /// Wires the worker once for the lifetime of the instance. WorkerSupportsCancellation must
        /// be true, or CancelAsync in CloseDataPackage would throw InvalidOperationException.
        /// </summary>
        public OpenFileViewModel()
        {
            this.BackgroundWorker = new BackgroundWorker();
            this.BackgroundWorker.DoWork += new DoWorkEventHandler( backgroundWorker_LoadMagPackage );
            this.BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( backgroundWorker_RunWorkerCompleted );
            this.BackgroundWorker.WorkerSupportsCancellation = true;
            this.IsCanceled = false;
            this.IsPackageError = false;
        }

        /// <summary>
        /// Applies the state for a preset MagFullPath: an empty string shows the open panel. Any
        /// other path shows the close panel with its button still disabled and starts loading.
        /// Unlike OpenDataPackage, this method neither creates the PDF image folder nor clears
        /// IsPackageError.
        /// </summary>
        public void SetWindowState()
        {
            if (this.MagFullPath == string.Empty)
            {
                this.OpenBtnEnable = true;
                this.OpenGridVisibility = Visibility.Visible;
                this.CloseBthEnable = false;
                this.CloseGridVisibility = Visibility.Collapsed;
            }
            else
            {
                this.OpenBtnEnable = false;
                this.OpenGridVisibility = Visibility.Collapsed;
                this.CloseBthEnable = false;
                this.CloseGridVisibility = Visibility.Visible;
                // The display name is the text after the last backslash. For "D:\mags\Issue01" the
                // index is 7 and Substring(8, 7) yields "Issue01". With no backslash the index is
                // -1, so the whole path is kept.
                int index = this.MagFullPath.LastIndexOf('\\');
                this.MagazineName = this.MagFullPath.Substring(index + 1, this.MagFullPath.Length - index - 1);
                
                // RunWorkerAsync throws InvalidOperationException if a previous load is still
                // running on this worker.
                this.BackgroundWorker.RunWorkerAsync(this.MagFullPath);
            }
        }

        /// <summary>
        /// Returns to the idle state without touching the worker or MainViewModel, so a later
        /// SetWindowState call shows the open panel.
        /// </summary>
        public void ResetWindowState()
        {
            this.MagFullPath = string.Empty;
            this.OpenBtnEnable = true;
            this.OpenGridVisibility = Visibility.Visible;
            this.CloseBthEnable = false;
            this.CloseGridVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Starts loading the package folder magFullPath. fPCViewerTempPath is concatenated
        /// directly, so it needs a trailing separator. The random folder name gives each opened
        /// package its own image directory, which the workspace uses for generated white pages.
        /// </summary>
        public void OpenDataPackage(string magFullPath, string fPCViewerTempPath)
        {
            string pdftempPath = fPCViewerTempPath + "PdfImgDir" + Path.GetRandomFileName() + "\\";
            Directory.CreateDirectory(pdftempPath);
            MainViewModel.pdfimgTempPath = pdftempPath;
            
            // Cleared before the worker starts so that an error from an earlier package cannot
            // send this load down the failure path.
            this.IsPackageError = false;
            this.OpenBtnEnable = false;
            this.OpenGridVisibility = Visibility.Collapsed;
            // The close button is enabled here so the user can cancel while the worker is still
            // parsing.
            this.CloseBthEnable = true;
            this.CloseGridVisibility = Visibility.Visible;
            // Published before the worker runs because page rendering later builds file paths from
            // MainViewModel.MagazineFullPath.
            MainViewModel.MagazineFullPath = magFullPath;
            int index = magFullPath.LastIndexOf('\\');
            this.MagazineName = magFullPath.Substring(index + 1, magFullPath.Length - index - 1);
            this.BackgroundWorker.RunWorkerAsync(magFullPath);
        }

        /// <summary>
        /// Cancellation is cooperative. The worker checks CancellationPending only after ParseXMLs
        /// returns, so parsing runs to the end before the result is dropped. IsCanceled covers the
        /// case where the worker had already passed that check.
        /// </summary>
        public void CloseDataPackage()
        {
            this.BackgroundWorker.CancelAsync();
            this.IsCanceled = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread with e.Argument holding the package folder path. Setting
        /// e.Cancel makes RunWorkerCompleted report Cancelled.
        /// </summary>
        private void backgroundWorker_LoadMagPackage(object sender, DoWorkEventArgs e)
        {
            Helper.WriteFPCViewerlog("Get into [backgroundWorker_LoadMagPackage],About to Parse Main XMLs [ParseXMLs]");
            
            DateTime starttime = DateTime.Now;
            Helper.WriteFPCViewerlog(starttime.ToString());
                  
            var list = this.ParseXMLs((string)e.Argument);

            Helper.WriteFPCViewerlog("Finished Parse Main XMLs");
            Helper.WriteFPCViewerlog(DateTime.Now.ToString());

            // Checked before any shared state is written, so a cancel requested during parsing
            // leaves MainViewModel's models untouched.
            if (this.BackgroundWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            // A null list means Main.xml, or a file it names, was missing, and this is reported as
            // a package error.
            if (list == null)
            {
                e.Cancel = true;
                this.IsPackageError = true;
                return;
            }
            // The indexes follow the fixed order ParseXMLs builds: main, struct info, page info,
            // ad info, extension. Entries 1 to 3 are null when Main.xml names no such file.
            MainViewModel.MainModel = list[0] as MainModel;
            MainViewModel.StructInfoModel = list[1] as StructInfoModel;
            MainViewModel.PageInfoModel = list[2] as PageInfoModel;
            MainViewModel.AdInfoModel = list[3] as AdInfoModel;
            MainViewModel.ExtendModel = list[4] as FXModel;

            // The page path pattern comes from the page info when present, otherwise from the ad
            // info, preferring PagePathName over the XML path name. It stays empty if neither
            // model exists.
            string pagepath = string.Empty;
            if (MainViewModel.PageInfoModel != null)
            {
                if (MainViewModel.PageInfoModel.PagePathName != null)
                {
                    pagepath = MainViewModel.PageInfoModel.PagePathName;
                }
                else
                {
                    pagepath = MainViewModel.PageInfoModel.PageXMLPathName;
                }
            }
            else if (MainViewModel.AdInfoModel != null)
            {
                if (MainViewModel.AdInfoModel.AdPagePathName != null)
                {
                    pagepath = MainViewModel.AdInfoModel.AdPagePathName;
                }
                else
                {
                    pagepath = MainViewModel.AdInfoModel.AdPageXMLPathName;
                }
            }

            // Only a pattern ending in ".xml" switches the page file type to XML; otherwise the
            // type parsed from Main.xml is kept. The workspace reads this type to choose between
            // CEBX and XML handling.
            if (pagepath != string.Empty && pagepath.Substring(pagepath.Length - 4, 4) == ".xml")
            {
                MainViewModel.MainModel.PageFileType = MainModel.enumPageFileType.XML;
            }

            Helper.WriteFPCViewerlog("Page Type is :" + MainViewModel.MainModel.PageFileType.ToString());

            // The handler is copied to a local so that an unsubscribe on another thread between
            // the null check and the call cannot cause a null invocation.
            EventHandler eventHandler = this.navigatorInitDataEvent;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds a five-entry list from the package folder and returns null as soon as Main.xml,
        /// or any file Main.xml names, is missing. Referenced files sit under
        /// JournalData\&lt;BaseLoc&gt;\&lt;Name&gt;. A name that is absent adds a null slot so the
        /// indexes stay fixed for the caller.
        /// </summary>
        private List<BaseModel> ParseXMLs(string magFullPath)
        {
            List<BaseModel> modelList = new List<BaseModel>();
            string mainFilePath = magFullPath + "\\Main.xml";
            
            if (!File.Exists(mainFilePath))
            {
                return null;
            }
            MainModel mainModel = (MainModel)XMLParser.GenerateMainModel(mainFilePath);

            // A resolution of 0 is filled in from the view size string: one containing "768" gives
            // 72 dpi, anything else 144. The vertical size is used unless it is null.
            if (mainModel.Resolution == 0)
            {
                string viewSize = (mainModel.VerticalViewSize == null) ? mainModel.HorizontalViewSize : mainModel.VerticalViewSize;
                if (viewSize.IndexOf("768") != -1)
                {
                    mainModel.Resolution = 72;
                }
                else
                {
                    //现有页面默认设定为144dpi
                    mainModel.Resolution = 144;
                }
            }
            modelList.Add(mainModel);

            if (mainModel.DocInfoName != null)
            {
                string strDocFilePath = magFullPath + "\\JournalData\\" + mainModel.DocBaseLoc + "\\" + mainModel.DocInfoName;
                if (!File.Exists(strDocFilePath))
                {
                    return null;
                }
                StructInfoModel structInfoModel = (StructInfoModel)XMLParser.GenerateStructInfoModel(strDocFilePath);
                modelList.Add(structInfoModel);
            }
            else
            {
                modelList.Add(null);
            }

            if (mainModel.PageInfoName != null)
            {
                string strPagerFilePath = magFullPath + "\\JournalData\\" + mainModel.PageBaseLoc + "\\" + mainModel.PageInfoName;
                if (!File.Exists(strPagerFilePath))
                {
                    return null;
                }
                PageInfoModel pageInfoModel = (PageInfoModel)XMLParser.GeneratePageInfoModel(strPagerFilePath);
                modelList.Add(pageInfoModel);
            }
            else
            {
                modelList.Add(null);
            }

            if (mainModel.AdPageInfoName != null)
            {
                string strAdPagerFilePath = magFullPath + "\\JournalData\\" + mainModel.AdBaseLoc + "\\" + mainModel.AdPageInfoName;
                if (!File.Exists(strAdPagerFilePath))
                {
                    return null;
                }
                AdInfoModel adInfoModel = (AdInfoModel)XMLParser.GenerateAdInfoModel(strAdPagerFilePath);
                modelList.Add(adInfoModel);
            }
            else
            {
                modelList.Add(null);
            }

            // FX.XML is optional; without it, a newly constructed FXModel is added so the fifth
            // slot is still filled.
            string extendFilePath = magFullPath + "\\FX.XML";
            FXModel fxModel = new FXModel();
            if (File.Exists(extendFilePath))
            {
                fxModel = (FXModel)XMLParser.GenerateFxModel(extendFilePath);
            }
            modelList.Add(fxModel);

            return modelList;
        }

        /// <summary>
        /// Runs after DoWork ends, on the thread that started the worker when that thread has a
        /// synchronization context such as the WPF dispatcher. An exception thrown in DoWork
        /// arrives in e.Error and is folded into IsPackageError.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Helper.WriteFPCViewerlog("Get into [backgroundWorker_RunWorkerCompleted]");
            
            if ( e.Error != null )
            {
                this.IsPackageError = true;
            }
            // Cancels and failures share the reset back to the open panel, and only failures raise
            // packageFormatErrorEvent. IsPackageError is left set here.
            if (e.Cancelled||this.IsCanceled||this.IsPackageError)
            {
                if (this.IsPackageError) {
                    EventHandler packageFormatErrorHandler = this.packageFormatErrorEvent;
                    if (packageFormatErrorHandler != null)
                    {
                        packageFormatErrorHandler(this, EventArgs.Empty);
                    }
                }
                this.IsCanceled = false;
                this.OpenBtnEnable = true;
                this.OpenGridVisibility = Visibility.Visible;
                this.CloseBthEnable = false;
                this.CloseGridVisibility = Visibility.Collapsed;
            }
            else
            {
                EventHandler eventHandler = this.loadMagazineCompletedEvent;
                if( eventHandler != null )
                {
                    eventHandler(this, EventArgs.Empty);
                }
            }
        }
    }
}
