/*
 * Prepares the current magazine page for display and keeps a linked PreviewWndViewModel in step
 * with it. When the page file type is CEBX, OnSelectedPage swaps the open CEBX file and then calls
 * CreatePage. CreatePage chooses the background image: an existing JPG, one rendered from the
 * package PDF, or a white image sized from the page XML. It then sets the page size properties and
 * passes the page's extension URIs to subscribers through getControlListEvent. All this reads the
 * package models and paths held statically by MainViewModel, so a package must be loaded first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using ICSharpCode.SharpZipLib.Zip;
using MainFrame.Foundation;
using MainFrame.Model;
using MainFrame.Service;
using MainFrame.Service.CustomEventArgs;
using CustomControls.Common;
using System.Windows.Forms;
using CalroRen.Service;
using Service;

namespace MainFrame.ViewModel
{
    public class WorkSpaceViewModel : BaseViewModel
    {
        /// <summary>
        /// True once PDFParser.RipPdfEnvInitial has run. Together with mPDFPath, it lets
        /// consecutive pages from the same PDF reuse one renderer environment.
        /// </summary>
        private bool mRipEnvInitialed = false;
        private double _pageScale;
        private int _pageWidth;
        private int _pageHeight;
        private int _pageActualWidth;
        private int _pageActualHeight;
        private double _opacity;
        private List<string> _allexfcFilePath;
        private string _backgroudImage;
        private string _endorseImage;
        private Visibility _endorseImageVisibility;
        private string _thumbImage;
        private Size _cebxSize;
        private double _pageTransformX;
        private double _pageTransformY;

        /// <summary>
        /// Full path of the PDF the renderer environment was last initialised with; CreatePage
        /// compares against it to detect a change of file.
        /// </summary>
        private string mPDFPath = string.Empty;

        /// <summary>
        /// Setting PageScale to 1 goes through the clamping setter because the field starts at 0.
        /// The preview model also gets a back reference to this instance.
        /// </summary>
        public WorkSpaceViewModel()
        {
            this.PageScale = 1;
            this.PreviewWndViewModel = new PreviewWndViewModel();
            this.PreviewWndViewModel.WorkSpaceViewModel = this;
        }

        public PageModel CurrentPageModel { get; set; }
        public PreviewWndViewModel PreviewWndViewModel { get; set; }
        
        public Vector ViewScale { get; set; }
        public double PageScale
        {
            get
            {
                return _pageScale;
            }
            set
            {
                if( value == _pageScale ) return;
                _pageScale = value;
                // The value is clamped after it is stored, so a value above MaxPageScale or below
                // MinPageScale is kept and notified as that bound.
                if ( _pageScale > CustomConstant.MaxPageScale)
                {
                    _pageScale = CustomConstant.MaxPageScale;
                }
                if (_pageScale < CustomConstant.MinPageScale)
                {
                    _pageScale = CustomConstant.MinPageScale;
                }
                OnPropertyChanged("PageScale");
            }
        }
        public double PageTransformX
        {
            get
            {
                return _pageTransformX;
            }
            set
            {
                if( value == _pageTransformX ) return;
                _pageTransformX = value;
                OnPropertyChanged("PageTransformX");
            }
        }
        public double PageTransformY
        {
            get
            {
                return _pageTransformY;
            }
            set
            {
                if( value == _pageTransformY) return;
                _pageTransformY = value;
                OnPropertyChanged("PageTransformY");
            }
        }
        public Size CebxSize
        {
            get
            {
                return _cebxSize;
            }
            set
            {
                if( CebxSize == value ) return;
                _cebxSize = value;
                OnPropertyChanged("CebxSize");
            }
        }
        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                if( value == _opacity ) return;
                _opacity = value;
                OnPropertyChanged("Opacity");
            }
        }

        //pageWidth 这个宽度属性用来控制从CEBX和Xml中获取的包括EXFC对象在内的大小。不能正对Image设置宽度
        public int PageWidth
        {
            get
            {
                return _pageWidth;
            }
            set
            {
                if( value == _pageWidth ) return;
                _pageWidth = value;
                OnPropertyChanged("PageWidth");
            }
        }

        //pageHeight 这个高度属性用来控制从CEBX和Xml中获取的包括EXFC对象在内的大小。
        public int PageHeight
        {
            get
            {
                return _pageHeight;
            }
            set
            {
                if( value == _pageHeight ) return;
                _pageHeight = value;
                OnPropertyChanged("PageHeight");
            }
        }
        /// <summary>
        /// Pixel width of the background image, either read from the JPG or computed for a
        /// generated white image. CreatePage copies it into PageWidth.
        /// </summary>
        public int PageActualWidth
        {
            get
            {
                return _pageActualWidth;
            }
            set
            {
                if(value == _pageActualWidth ) return;
                _pageActualWidth = value;
                OnPropertyChanged("PageActualWidth");
            }
        }
        public int PageActualHeight
        {
            get
            {
                return _pageActualHeight;
            }
            set
            {
                if( value == _pageActualHeight ) return;
                _pageActualHeight = value;
                OnPropertyChanged("PageActualHeight");
            }
        }
        public string BackgroudImage
        {
            get
            {
                return _backgroudImage;
            }
            set
            {
                if( value == _backgroudImage ) return;
                _backgroudImage = value;
                OnPropertyChanged("BackgroudImage");
                // Each image setter forwards the new path to PreviewWndViewModel only when the
                // value changed, after notifying its own bindings.
                this.PreviewWndViewModel.BackgroudImage = this._backgroudImage;
            }
        }
        public string EndorseImage
        {
            get
            {
                return _endorseImage;
            }
            set
            {
                if( value == _endorseImage ) return;
                _endorseImage = value;
                OnPropertyChanged("EndorseImage");
                this.PreviewWndViewModel.EndorseImage = this._endorseImage;
            }
        }
        public Visibility EndorseImageVisibility
        {
            get
            {
                return _endorseImageVisibility;
            }
            set
            {
                if( value == _endorseImageVisibility ) return;
                _endorseImageVisibility = value;
                OnPropertyChanged("EndorseImageVisibility");
            }
        }
        public string ThumbImage
        {
            get
            {
                return _thumbImage;
            }
            set
            {
                if( value == _thumbImage ) return;
                _thumbImage = value;
                OnPropertyChanged("ThumbImage");
                this.PreviewWndViewModel.ThumbImage = this._thumbImage;
            }
        }

        /// <summary>
        /// Unlike the other properties here, this one raises no change notification.
        /// </summary>
        public List<string> AllEXFCFilePath
        {
            get
            {
                return _allexfcFilePath;
            }
            set
            {
                if( value == _allexfcFilePath ) return;
                _allexfcFilePath = value;
            }
        }

        /// <summary>
        /// Raised at the end of CreatePage with the page's extension-function URIs so the view can
        /// build its controls.
        /// </summary>
        public event EventHandler<GetControlListEventArgs> getControlListEvent;

        /// <summary>
        /// Raised by UpdatePageTransform; this class only relays the vectors and keeps no position
        /// state of its own.
        /// </summary>
        public event EventHandler<UpdatePageLocationEventArgs> updatePageLocationEvent;
        public event EventHandler<GoToPageEventArgs> goToPageEvent;

        /// <summary>
        /// nothing
        /// </summary>
        public void OnZoomInClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// nothing
        /// </summary>
        public void OnZoomOutClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Select page 和CreatPage作用一样
        /// </summary>
        public void OnSelectedPage(object sender, SelectedPageEventArgs e)
        {
            //增加如下代码是因为关闭文档包时，关闭CheckValidUrl中打开的CEBX文件句柄并删除其在临时文件夹中的缓存
            if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
            {
                // The previous page's CEBX file is destroyed only if a page was shown before; on
                // the first selection nothing is open yet.
                if (CurrentPageModel != null)
                {
                    CebxParser.DestroyCEBXFile();
                }
            }

            CurrentPageModel = e.PageModel;

            if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
            {
                // The new page's CEBX file is opened before CreatePage runs, so it is the current
                // one while the page is built.
                CebxParser.CreateCEBXFile(CurrentPageModel.CEBXPath);
            }

            CreatePage(CurrentPageModel); 
        }

        /// <summary>
        /// Builds one page. pageModel.JPGPath must end in a direction letter followed by a
        /// four-character extension. When no JPG exists, JPGPath is replaced with the path of a
        /// generated white image, so a later call for the same model finds that file.
        /// </summary>
        public void CreatePage(PageModel pageModel)
        {
            Helper.WriteFPCViewerlog("  --------------------------\r\n  Get into [CreatePage],pagexml and cebxpath is :" + pageModel.PageXmlPath + "||" + pageModel.CEBXPath);
            
            Opacity = 1;
            // The direction letter is the character before the extension: for "p12H.jpg" (length
            // 8), Substring(3, 1) gives "H".
            string jpgratialPath = pageModel.JPGPath;
            //取得jpg文件名末尾的方向，即是"H"或"V"
            string pageDirection = jpgratialPath.Substring(jpgratialPath.Length - 5, 1);


            //pdf格式生成背景图片
            //此工程只用于生产pdf，所以在目标pdf文件不存在的情况下只会生成pdf，这也造成了重复读取硬盘，
            //拖慢了速度，需考虑如果pdf被删除则无法获得背景图片的情况以优化速度。
            if (MainViewModel.MainModel.PageCotentType == MainModel.enumPageCotentType.PDF)
            {
                // The PDF page number is the page ID. The shared PDF path is built from the
                // page-info content pattern, with every '#' replaced by the direction letter,
                // under JournalData\<PageBaseLoc>.
                int pagepdfnum = pageModel.PageID;
                string commonpdfrelativepath = MainViewModel.PageInfoModel.PageContentFilesPathName.Replace("#", pageDirection);
                string commonpdffullpath = MainViewModel.MagazineFullPath + "\\JournalData\\" + MainViewModel.MainModel.PageBaseLoc + "\\" + commonpdfrelativepath;

                // The renderer is initialised on the first PDF page. It is destroyed and
                // reinitialised only when the resolved PDF path differs from mPDFPath, for
                // instance when a '#' in the pattern resolves to a different direction letter.
                if (!mRipEnvInitialed)
                {
                    Helper.WriteFPCViewerlog("About to [RipPdfEnvInitial]");

                    PDFParser.RipPdfEnvInitial(commonpdffullpath);
                    mPDFPath = commonpdffullpath;
                    mRipEnvInitialed = true;
                }
                else
                {
                    if (mPDFPath != commonpdffullpath)
                    {
                        Helper.WriteFPCViewerlog("  pdf file changed and about to reInitial RipPdfInitial");

                        PDFParser.RipPdfEnvDestroy();
                        PDFParser.RipPdfEnvInitial(commonpdffullpath);
                        mPDFPath = commonpdffullpath;
                    }
                }

                // Rendering writes the JPG at the package resolution only when it is not already
                // on disk, so a page rendered once is reused.
                if (!File.Exists(jpgratialPath))
                {
                    Helper.WriteFPCViewerlog("  About to [RenderPdf],imagePath is " + jpgratialPath + ", page number is " + pagepdfnum.ToString());

                    PDFParser.RenderPdf(jpgratialPath, MainViewModel.MainModel.Resolution, pagepdfnum);
                }
            }

            // Loading the JPG through BitmapImage gives its pixel size, which becomes the page's
            // actual size.
            if (File.Exists(jpgratialPath))
            {
                BitmapImage bitImage = new BitmapImage(new Uri(jpgratialPath));

                PageActualWidth = bitImage.PixelWidth;
                PageActualHeight = bitImage.PixelHeight;
            }
            else
            {
                //取jpg图片的实际宽高，适用于保证多种格式的图片正确下载，从而可以规定使用此差值显示背景
                Helper.WriteFPCViewerlog("  " + jpgratialPath + " not exist, about to [CreatWhiteImg]");

                // Without an image, the size comes from the page XML and is treated as
                // millimetres: pixels = mm × dpi / 25.4, truncated. For example, 210 mm at 144 dpi
                // gives 1190.
                Size pagesize = PageXmlParser.GetPageSize(pageModel.PageXmlPath);

                PageActualWidth = (int)(pagesize.Width * MainViewModel.MainModel.Resolution / 25.4);
                PageActualHeight = (int)(pagesize.Height * MainViewModel.MainModel.Resolution / 25.4);

                // Uses the same preference as the loader: PagePathName when set, otherwise
                // PageXMLPathName.
                string pagename = (MainViewModel.PageInfoModel.PagePathName == null) ? MainViewModel.PageInfoModel.PageXMLPathName : MainViewModel.PageInfoModel.PagePathName;
                //"xml/#/#.xml"

                int firstsharp = pagename.IndexOf('#');
                // The pattern must contain two '#' characters: the first becomes the page ID and
                // the second the direction letter. The second search starts at the first one's
                // position, and the inserted ID contains no '#'. For "xml/#/#.xml" with ID 3 and
                // "H", this gives "xml/3/H.xml", which becomes "xml3H.jpg" inside the package's
                // temporary image folder.
                pagename = pagename.Remove(firstsharp, 1);
                pagename = pagename.Insert(firstsharp, pageModel.PageID.ToString());
                int secondSharp = pagename.IndexOf('#', firstsharp);
                pagename = pagename.Remove(secondSharp, 1);
                pagename = pagename.Insert(secondSharp, pageDirection);

                pageModel.JPGPath = MainViewModel.pdfimgTempPath + pagename.Replace("/", "").Replace(".xml", ".jpg");

                // The white image is written at the computed pixel size so that BackgroudImage
                // below points at an existing file.
                GetImageMsg.CreatWhiteImg(pageModel.JPGPath, PageActualWidth, PageActualHeight);
            }

            BackgroudImage = pageModel.JPGPath;

            // Here PageWidth and PageHeight take the background's pixel size.
            PageWidth = PageActualWidth;
            PageHeight = PageActualHeight;

            EndorseImage = pageModel.EndorseImage;
            ThumbImage = pageModel.ThumbPath;

            List<string> exfcImagesList = null;
            // For CEBX pages, the size and extension URIs come from the CEBX file, otherwise from
            // the page XML. Both paths have their forward slashes turned into backslashes first.
            if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
            {
                string cebxFullPath = pageModel.CEBXPath.Replace('/', '\\');

                CebxSize = CebxParser.GetCEBXSize(cebxFullPath);

                exfcImagesList = CebxParser.GetPageExFuncOptionsURI(cebxFullPath);
            }
            else
            {
                string pageXmlFullPath = pageModel.PageXmlPath.Replace('/', '\\');

                CebxSize = PageXmlParser.GetPageSize( pageXmlFullPath );
                exfcImagesList = PageXmlParser.GetPageExFuncOptionsURI( pageXmlFullPath );
            }

            // Raised last, after all size and image properties are set, so handlers see the
            // finished page state.
            EventHandler<GetControlListEventArgs> getControlListHandler = this.getControlListEvent;
            if (getControlListHandler != null)
            {
                getControlListHandler(this, new GetControlListEventArgs(exfcImagesList));
            }
        }

        /// <summary>
        /// Forwards the visible area to the preview model so it can move its border rectangle.
        /// </summary>
        public void UpdatePreviewLocation(Rect rect)
        {
            this.PreviewWndViewModel.UpdatePreviewBorderRect(rect);
        }

        /// <summary>
        /// Only relays the move and size vectors to updatePageLocationEvent subscribers; nothing
        /// happens if there are none.
        /// </summary>
        public void UpdatePageTransform( Vector moveVec, Vector sizeVec)
        {
            EventHandler<UpdatePageLocationEventArgs> eventHandler = this.updatePageLocationEvent;
            if (eventHandler != null)
            {
                eventHandler(this, new UpdatePageLocationEventArgs(moveVec, sizeVec));
            }
        }

        /// <summary>
        /// Raises goToPageEvent with the ID and leaves the navigation itself to subscribers.
        /// </summary>
        public void GoToPageID(int id)
        {
            EventHandler<GoToPageEventArgs> eventHandler = this.goToPageEvent;
            if( eventHandler != null )
            {
                eventHandler(this, new GoToPageEventArgs(id));
            }
        }
    }
}
