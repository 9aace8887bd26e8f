/*
 * Holds one page's state for display: identifiers, article and music info, four resource paths and
 * a selection flag. The path setters and IsSelected call OnPropertyChanged only when the value
 * actually changes, while the Default paths and IsResReady are plain properties without that call.
 * UpdatePageResInfo copies the Default paths into the notifying paths and marks the page ready.
 */
using MainFrame.Foundation;
using System.Xml.Serialization;

namespace MainFrame.Model
{
    public class PageModel : BaseViewModel
    {
        /// <summary>
        /// A new page starts unselected and not ready; the path properties stay null until
        /// assigned.
        /// </summary>
        public PageModel()
        {
            IsSelected = false;
            IsResReady = false;
        }
        #region PageInfo
        public int PageID { get; set; }
        public int PageIndex { get; set; }
        
        public string ArticleTitle { get; set; }
        public string BGMusicNameInPages { get; set; }
        public bool BGMusicPlayLoop { get; set; }
        public string EndorseImage { get; set; }
        private string _thumbPath;
        public string ThumbPath
        {
            get { return _thumbPath; }
            set
            {
                // Equal strings return early so no change is reported; setting the same path twice
                // reports only once.
                if (value == _thumbPath)
                    return;

                _thumbPath = value;
                OnPropertyChanged("ThumbPath");
            }
        }

        private string _cebxPath;
        public string CEBXPath
        {
            get { return _cebxPath; }
            set
            {
                if (value == _cebxPath)
                    return;

                _cebxPath = value;
                OnPropertyChanged("CEBXPath");
            }
        }

        private string _pagexmlPath;
        public string PageXmlPath
        {
            get { return _pagexmlPath; }
            set
            {
                if (value == _pagexmlPath)
                    return;

                _pagexmlPath = value;
                OnPropertyChanged("PageXmlPath");
            }
        }

        private string _jpgPath;
        public string JPGPath
        {
            get { return _jpgPath; }
            set
            {
                if (value == _jpgPath)
                    return;

                _jpgPath = value;
                OnPropertyChanged("JPGPath");
            }
        }

        public string DefaultThumbPath { get; set; }
        public string DefaultCEBXPath { get; set; }
        public string DefaultPageXmlPath { get; set; }
        public string DefaultJPGPath { get; set; }
        
        #endregion
        #region resource state

        private bool _isSelected;
        /// <summary>
        /// An auto-property, so setting it makes no OnPropertyChanged call, unlike IsSelected.
        /// </summary>
        public bool IsResReady{get;set;}
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                    return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        #endregion

        public void UpdatePageResInfo()
        {

            // IsResReady is set before the paths, so any handler reached through a path setter's
            // OnPropertyChanged already reads it as true.
            IsResReady = true;
            this.CEBXPath = DefaultCEBXPath;
            this.PageXmlPath = DefaultPageXmlPath;
            this.JPGPath = DefaultJPGPath;
            this.ThumbPath = DefaultThumbPath;
            

        }
    }
}
