/*
 * Builds the page navigator for a paged publication and moves the current selection through it.
 * OnInitData turns the page ID lists, article structure and path templates held on MainViewModel
 * into PageModel lists for a main and a sub reading direction, and groups each list into
 * ArticleViewModel entries. OnInitData must run before anything else: it parses the main direction
 * first, because the sub-direction grouping reads MainDirectionArticleViewModel and the
 * PageList/PageMapList mapping. It then points AllPages and DisplayingArticleViewModel at the main
 * direction and seeds the page history. Each navigation method changes the selection only by
 * calling SelectedPage, which can be vetoed through BeforePageChanged, keeps a one-step undo/redo
 * pair of page IDs, moves the IsSelected flag and raises selectedPageEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using MainFrame.Foundation;
using MainFrame.Model;
using MainFrame.Service;
using MainFrame.Service.CustomEventArgs;
using System.ComponentModel;

namespace MainFrame.ViewModel
{
    public class NavigtionViewModel : BaseViewModel
    {
         
        /// <summary>
        /// Command that casts its parameter to PageModel and passes it to action. The constructor
        /// sets action to SelectedPage, so executing the command selects that page. The parameter
        /// must be a PageModel or null, because the cast throws InvalidCastException for any other
        /// type.
        /// </summary>
        public class CSelectChangedCmd : BaseCommand
        {
            /// <summary>
            /// Target that Execute calls with no null check, so it must be set before the command
            /// runs.
            /// </summary>
            public Action<PageModel> action;
            public override void Execute(object parameter)
            {
                  
                action((PageModel)parameter);
            }
        }
        /// <summary>
        /// Page-selection command built in the constructor, with its action bound to SelectedPage.
        /// </summary>
        private CSelectChangedCmd _selectChangedCMD;
         
        /// <summary>
        /// The page and article lists stay null until OnInitData fills them, so the navigation and
        /// filter methods below depend on OnInitData having run. The constructor only sets flags,
        /// visibility and empty ID lists.
        /// </summary>
        public NavigtionViewModel()
        {
            // SelectedPage is bound here, so a selection made through this command follows the
            // same veto, history and event steps as every other navigation path.
            _selectChangedCMD = new CSelectChangedCmd() { action = SelectedPage };
            this.TitleGridVisibility = Visibility.Visible;
            this.UndoOrRedo = false;
            this.IsReversing = false;
            this.PageList = new List<int>();
            this.PageMapList = new List<int>();
            this.IsMainDirection = true;
        }

        #region Properties

        /// <summary>
        /// True while the main-direction lists are active. OnAllPages, OnAllAds and OnAllArticles
        /// read it to choose their source list, and OnReverseScreenClicked flips it when it swaps
        /// AllPages and DisplayingArticleViewModel to the other direction.
        /// </summary>
        public bool IsMainDirection { get; set; }
        public bool IsCanceled { get; set; }
        /// <summary>
        /// Set to true by OnReverseScreenClicked each time it switches direction. The constructor
        /// starts it at false.
        /// </summary>
        public bool IsReversing { get; set; }

        /// <summary>
        /// ID of the selected page. SelectedPage keeps it in step with CurrentPageModel, and it is
        /// compared with PreviousPageID and NextPageID to maintain the undo/redo pair.
        /// </summary>
        private int _currentPageID;
        /// <summary>要显示的修改为想要显示页对应的PageID, 如杂志直接返回的是PageIndex</summary>
        public int CurrentPageID
        {
            get { return _currentPageID; }
            set
            {
                // An equal value returns early, so bindings receive PropertyChanged only on a real
                // change. Every notifying property below uses the same guard, which also means a
                // repeated assignment of the same value inside SelectedPage raises nothing the
                // second time.
                if (value == _currentPageID)
                    return;
                this._currentPageID = value;
                OnPropertyChanged("CurrentPageID");
            }
        }

        /// <summary>
        /// Page that SelectedPage last accepted. SelectedPage compares against it to skip
        /// reselection, and NextPage, PreviousPage, NextArticle and PreviousArticle look it up by
        /// reference inside DisplayingArticleViewModel.
        /// </summary>
        private PageModel _currentPageModel;

        /// <summary>记录当前的PageModel对象</summary>
        public PageModel CurrentPageModel
        {
            get { return _currentPageModel; }
            set
            {
                if (value == _currentPageModel)
                    return;
                this._currentPageModel = value;
                OnPropertyChanged("CurrentPageModel");
                // Shows the page's 1-based position within its direction list, not its ID. For
                // example, a page with PageIndex 5 and PageID 12 gives "5". A null value reaches
                // this line whenever a page is already current and then fails on the PageIndex
                // read, so a page must always be supplied.
                this.CurrentPageNum = _currentPageModel.PageIndex.ToString();
            }
        }

        /// <summary>记录当前显示的类型（全部页面，文章，广告）</summary>
        public int PageType { get; set; }

        /// <summary>
        /// Text form of the current page's PageIndex. It is written only by the CurrentPageModel
        /// setter.
        /// </summary>
        private string _currentPageNum;
        /// <summary>获取或设置当前页码</summary>
        public string CurrentPageNum
        {
            get { return _currentPageNum; }
            set
            {
                if (value == _currentPageNum)
                    return;
                this._currentPageNum = value;
                OnPropertyChanged("CurrentPageNum");
            }
        }

        /// <summary>
        /// ID of the page before the latest forward move. OnUndoClicked jumps back to it, and
        /// SelectedPage updates it.
        /// </summary>
        private int _previousPageID;
        /// <summary>要显示的修改为想要显示页对应的PageID, 如杂志直接返回的是PageIndex</summary>
        public int PreviousPageID
        {
            get { return _previousPageID; }
            set
            {
                if (value == _previousPageID)
                    return;
                this._previousPageID = value;
                OnPropertyChanged("PreviousPageID");
            }
        }

        /// <summary>
        /// ID of the latest forward target. OnRedoClicked returns to it, and SelectedPage replaces
        /// it when a new page is chosen after an undo.
        /// </summary>
        private int _nextPageID;
        /// <summary>要显示的修改为想要显示页对应的PageID, 如杂志直接返回的是PageIndex</summary>
        public int NextPageID
        {
            get { return _nextPageID; }
            set
            {
                if (value == _nextPageID)
                    return;
                this._nextPageID = value;
                OnPropertyChanged("NextPageID");
            }
        }

        /// <summary>
        /// Scale for the displayed page. OnInitData resets it to 1.0, and nothing else in this
        /// class changes it.
        /// </summary>
        private double _pageScale;
        /// <summary>要显示的页对应的Scale</summary>
        public double PageScale
        {
            get { return _pageScale; }
            set
            {
                if (value == _pageScale)
                    return;
                this._pageScale = value;
                OnPropertyChanged("PageScale");
            }
        }

        /// <summary>
        /// Orientation of the active direction. OnInitData derives it from MainModel.PageDirection,
        /// and OnReverseScreenClicked toggles it between Horizontal and Vertical each time it
        /// switches direction.
        /// </summary>
        private EnumDirection _currentDirection;
        /// <summary>当前的方向</summary>
        public EnumDirection CurrentDirection
        {
            get { return _currentDirection; }
            set
            {
                if (value == _currentDirection)
                    return;
                this._currentDirection = value;
                OnPropertyChanged("CurrentDirection");
            }
        }

        /// <summary>
        /// Page list of the active direction. It is the same list instance as AllMainDirectionPage
        /// or AllSubDirectionPage, not a copy. OnUndoClicked, OnRedoClicked and OnGoToPage search
        /// it by PageID, so IDs that exist only in the other direction are not found.
        /// </summary>
        private List<PageModel> _allPage;
        /// <summary>要显示的页面</summary>
        public List<PageModel> AllPages
        {
            get { return _allPage; }
            set
            {
                if (value == _allPage)
                    return;
                this._allPage = value;
                OnPropertyChanged("AllPages");
            }
        }

        /// <summary>
        /// Pages of the main reading direction, built by CreateMainDirctionPageModelList in
        /// PageIndex order. UpdatePageInfo and OnReverseScreenClicked also lock on this list
        /// instance.
        /// </summary>
        private List<PageModel> _allMainDirectionPage;
        public List<PageModel> AllMainDirectionPage
        {
            get { return _allMainDirectionPage; }
            set
            {
                if (value == _allMainDirectionPage)
                    return;
                this._allMainDirectionPage = value;
                OnPropertyChanged("AllMainDirectionPage");
            }
        }

        /// <summary>
        /// Pages of the sub reading direction. The list is empty unless MainModel.PageDirection is
        /// "2", because ParseSubDirectionPageIDList yields IDs only in that mode.
        /// </summary>
        private List<PageModel> _allSubDirectionPage;
        public List<PageModel> AllSubDirectionPage
        {
            get { return _allSubDirectionPage; }
            set
            {
                if (value == _allSubDirectionPage)
                    return;
                this._allSubDirectionPage = value;
                OnPropertyChanged("AllSubDirectionPage");
            }
        }

        /// <summary>
        /// Article grouping of the main-direction pages. GroupSubDirectionPagesToArticles copies
        /// its structure, so it must be built before the sub grouping.
        /// </summary>
        public List<ArticleViewModel> MainDirectionArticleViewModel { get; set; }

        /// <summary>
        /// Article grouping of the sub-direction pages. OnReverseScreenClicked swaps it in when
        /// leaving the main direction.
        /// </summary>
        public List<ArticleViewModel> SubDirectioArticleViewModel { get; set; }

        /// <summary>
        /// Entries that the navigator shows and that NextPage, PreviousPage, NextArticle and
        /// PreviousArticle walk. It is either one direction's whole article list, as shared by
        /// OnAllPages and OnReverseScreenClicked, or a filtered copy made by OnAllAds or
        /// OnAllArticles.
        /// </summary>
        private List<ArticleViewModel> _displayingArticleViewModel;
        public List<ArticleViewModel> DisplayingArticleViewModel
        {
            get { return _displayingArticleViewModel; }
            set
            {
                if (value == _displayingArticleViewModel)
                    return;
                this._displayingArticleViewModel = value;
                OnPropertyChanged("DisplayingArticleViewModel");
            }
        }

        /// <summary>
        /// Backing store for Commands. It is filled on first read.
        /// </summary>
        private ReadOnlyCollection<CommandViewModel> _commands;
        /// <summary>Returns a read-only list of the navigator commands</summary>
        public ReadOnlyCollection<CommandViewModel> Commands
        {
            get
            {
                // The command list is built once, on the first access, and later reads return the
                // same read-only wrapper.
                if (_commands == null)
                {
                    List<CommandViewModel> commands = this.CreateCommands();
                    _commands = new ReadOnlyCollection<CommandViewModel>(commands);
                }
                return _commands;
            }
        }

        /// <summary>判断是否显示导航栏章节标题</summary>
        private Visibility _titleGridVisibility;
        /// <summary>
        /// Visibility of the chapter-title area. GroupMainDirectionPagesToArticles collapses it
        /// when the structure has no articles and shows it otherwise.
        /// </summary>
        public Visibility TitleGridVisibility
        {
            get
            {
                return _titleGridVisibility;
            }
            set
            {
                if (value == _titleGridVisibility)
                    return;
                _titleGridVisibility = value;
                OnPropertyChanged("TitleGridVisibility");
            }
        }

        /// <summary>判断最新的修改是否是undo操作或redo操作引起的</summary>
        public bool UndoOrRedo { get; set; }

        /// <summary>
        /// Main-direction page IDs in reading order. Entry i is the PageID of the main page whose
        /// PageIndex is i + 1. OnReverseScreenClicked uses it to translate a sub page back to a
        /// main page.
        /// </summary>
        public List<int> PageList { get; set; }

        /// <summary>
        /// Raw sub-direction mapping aligned with PageList. Entry i is the sub-page ID paired with
        /// main page PageIndex i + 1, or -1 when that main page has no counterpart. Duplicates are
        /// kept here, unlike in the sub page list.
        /// </summary>
        public List<int> PageMapList { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised by SelectedPage before any state changes. A handler that sets Cancel stops the
        /// selection entirely, so no history update and no selectedPageEvent happen.
        /// </summary>
        public event CancelEventHandler BeforePageChanged;

        /// <summary>选中页面时触发</summary>
        public event EventHandler<SelectedPageEventArgs> selectedPageEvent;

        /// <summary>当主窗体的中控件导航类型为浮动时，点击灰白区域时关闭导航窗体</summary>
        public event EventHandler<UpdateSysBarStateEventArgs> hideNavigatorEvent;

        /// <summary>前往第一页</summary>
        public event EventHandler firstPageEvent;

        /// <summary>前往最后一页</summary>
        public event EventHandler lastPageEvent;

        /// <summary>前往第一篇文章</summary>
        public event EventHandler firstArticleEvent;

        /// <summary>前往最后一篇文章</summary>
        public event EventHandler lastArticleEvent;

        /// <summary>页面翻转</summary>
        public event EventHandler reverseEvent;

        /// <summary>数据绑定完毕</summary>
        public event EventHandler navigatorInitDataCompletedEvent;

        #endregion

        #region Command

        /// <summary>
        /// Creates the navigator commands.
        /// </summary>
        /// <returns>The list of commands.</returns>
        private List<CommandViewModel> CreateCommands()
        {
            // Three navigator commands: "Home" runs OnAllPages, "Help" runs OnAllAds and
            // "DirNavigation" runs OnAllArticles. Each ignores its command parameter.
            return new List<CommandViewModel>
                {   
                    new CommandViewModel("Home", new RelayCommand(param => this.OnAllPages())),
                    new CommandViewModel("Help", new RelayCommand(param => this.OnAllAds())),
                    new CommandViewModel("DirNavigation", new RelayCommand(param => this.OnAllArticles()))
                };
        }

        /// <summary>显示所有页码</summary>
        public void OnAllPages()
        {
            // PageType 0 shows every entry. The direction's article list is assigned itself, not a
            // copy, so DisplayingArticleViewModel and the direction list are the same object.
            this.PageType = 0;
            if (IsMainDirection)
                DisplayingArticleViewModel = MainDirectionArticleViewModel;
            else
                DisplayingArticleViewModel = SubDirectioArticleViewModel;
        }

        /// <summary>显示所有广告</summary>
        public void OnAllAds()
        {
            // PageType 2 keeps only the entries flagged IsAds. The empty list created on the next
            // line is always replaced by one of the two filters.
            this.PageType = 2;
            IEnumerable<ArticleViewModel> ads = new List<ArticleViewModel>();
            if (IsMainDirection)
                ads = MainDirectionArticleViewModel.Where(article => article.IsAds == true);
            else
                ads = SubDirectioArticleViewModel.Where(article => article.IsAds == true);
            // ToList materializes the filtered entries into a new list. The display therefore
            // holds a snapshot that does not follow later changes to the direction list. After
            // filtering, NextPage and NextArticle move only among ads.
            DisplayingArticleViewModel = ads.ToList();
        }

        /// <summary>显示所有文章</summary>
        public void OnAllArticles()
        {
            // PageType 1 keeps only the entries that are not ads. In other respects it mirrors
            // OnAllAds.
            this.PageType = 1;
            IEnumerable<ArticleViewModel> articles = new List<ArticleViewModel>();
            if (IsMainDirection)
                articles = MainDirectionArticleViewModel.Where(article => article.IsAds == false);
            else
                articles = SubDirectioArticleViewModel.Where(article => article.IsAds == false);
            // Like the ad filter, this makes a new list, so the page-stepping methods skip over ad
            // entries while it is displayed.
            DisplayingArticleViewModel = articles.ToList();
        }

        public void OnDirNavigationClicked(object sender, EventArgs e)
        { }

        public void OnPageNavigationClicked(object sender, EventArgs e)
        { }

        /// <summary>
        /// Undo moves to PreviousPageID if a page with that ID exists in the active direction;
        /// otherwise nothing happens. For example, with history Previous 3, Current 7 and Next 7,
        /// undo selects page 3 and leaves the pair untouched, so redo can return to 7.
        /// </summary>
        public void OnUndoClicked(object sender, EventArgs e)
        {
            IEnumerable<PageModel> results = AllPages.Where(page => page.PageID == this.PreviousPageID);
            if (results == null || results.Count() == 0)
                return;

            List<PageModel> result = results.ToList();
            // Set just before SelectedPage so that it skips its history rules for this selection;
            // SelectedPage then clears the flag.
            UndoOrRedo = true;

            SelectedPage(result[0]);
        }

        /// <summary>
        /// Redo is the mirror of undo. It selects the page whose ID is NextPageID in the active
        /// direction and leaves the history pair unchanged.
        /// </summary>
        public void OnRedoClicked(object sender, EventArgs e)
        {
            IEnumerable<PageModel> results = AllPages.Where(page => page.PageID == this.NextPageID);
            if (results == null || results.Count() == 0)
                return;

            List<PageModel> result = results.ToList();
            UndoOrRedo = true;
            SelectedPage(result[0]);
        }

        /// <summary>
        /// Two modes. When the layout is "0" or the structure has no articles, each entry holds a
        /// single page, so the method steps from entry to entry. Otherwise it steps within the
        /// article that contains the current page.
        /// </summary>
        public void NextPage(object sender, EventArgs e)
        {
            PageModel nextPage;
            // With layout "0" the grouping creates one entry per page, and with an empty
            // ArticleList it wraps each page alone. In both cases only the first page of an entry
            // needs to be matched.
            if (MainViewModel.MainModel.PagesLayout == "0" || MainViewModel.StructInfoModel.ArticleList.Count == 0)
            {
                int currentPageIndex = 0;
                for (; currentPageIndex < DisplayingArticleViewModel.Count; currentPageIndex++)
                {
                    ArticleViewModel article = DisplayingArticleViewModel[currentPageIndex];
                    if (article.PageList[0] == CurrentPageModel)
                        break;
                }
                // The current page was not the first page of any displayed entry, for example
                // while a filtered ad list is shown and an article page is current. The loop then
                // runs to Count and the method leaves the selection unchanged.
                if (currentPageIndex == DisplayingArticleViewModel.Count)
                    return;
                // At the last entry no page is selected. lastPageEvent is raised so listeners can
                // react to the end being reached.
                if (DisplayingArticleViewModel.Count - 1 == currentPageIndex)
                {
                    if (lastPageEvent != null)
                        lastPageEvent(this, EventArgs.Empty);
                    return;
                }
                nextPage = DisplayingArticleViewModel[currentPageIndex + 1].PageList[0];
                SelectedPage(nextPage);
            }
            else
            {
                // i and j live outside the loop so that, after break, they still name the
                // containing entry and the current page's position in it. j stays -1 if no entry
                // holds the page.
                int i = 0;
                int j = -1;
                for (; i < DisplayingArticleViewModel.Count; i++)
                {
                    ArticleViewModel article = DisplayingArticleViewModel[i];
                    j = article.PageList.IndexOf(CurrentPageModel);
                    if (j != -1)
                        break;
                }
                if (j == -1)
                    return;

                // Stepping stops at the end of the containing article: its last page raises
                // lastPageEvent instead of moving into the next article, which is NextArticle's
                // job. For example, with entries [[1,2,3],[4,5]], the current page 2 moves to 3,
                // while page 3 or page 5 raises the event.
                if (DisplayingArticleViewModel[i].PageList.Count - 1 == j)
                {
                    if (lastPageEvent != null)
                        lastPageEvent(this, EventArgs.Empty);
                    return;
                }
                nextPage = DisplayingArticleViewModel[i].PageList[j + 1];
                SelectedPage(nextPage);
            }
        }

        /// <summary>
        /// Mirror of NextPage. It steps back one entry in single-page mode, or one page within the
        /// containing article otherwise, and raises firstPageEvent at the start instead of moving.
        /// </summary>
        public void PreviousPage(object sender, EventArgs e)
        {
            PageModel previousPage;
            if (MainViewModel.MainModel.PagesLayout == "0" || MainViewModel.StructInfoModel.ArticleList.Count == 0)
            {
                int currentPageIndex = 0;
                for (; currentPageIndex < DisplayingArticleViewModel.Count; currentPageIndex++)
                {
                    ArticleViewModel article = DisplayingArticleViewModel[currentPageIndex];
                    if (article.PageList[0] == CurrentPageModel)
                        break;
                }
                if (currentPageIndex == DisplayingArticleViewModel.Count)
                    return;
                // The first entry is already current, so the method raises firstPageEvent rather
                // than wrapping to the end.
                if (currentPageIndex == 0)
                {
                    if (firstPageEvent != null)
                        firstPageEvent(this, EventArgs.Empty);
                    return;
                }
                previousPage = DisplayingArticleViewModel[currentPageIndex - 1].PageList[0];
                SelectedPage(previousPage);
            }
            else
            {
                int i = 0;
                int j = -1;
                for (; i < DisplayingArticleViewModel.Count; i++)
                {
                    ArticleViewModel article = DisplayingArticleViewModel[i];
                    j = article.PageList.IndexOf(CurrentPageModel);
                    if (j != -1)
                        break;
                }
                if (j == -1)
                    return;

                // Position 0 in the containing article raises firstPageEvent even if an earlier
                // article exists. For example, with [[1,2,3],[4,5]], the current page 4 does not
                // move back to 3.
                if (j == 0)
                {
                    if (firstPageEvent != null)
                        firstPageEvent(this, EventArgs.Empty);
                    return;
                }
                previousPage = DisplayingArticleViewModel[i].PageList[j - 1];
                SelectedPage(previousPage);
            }
        }

        /// <summary>
        /// Jumps to the first page of the article after the one containing the current page. For
        /// example, with [[1,2,3],[4,5]], the current page 2 selects 4. In layout "0" the method
        /// returns at once, because there every entry holds one page and NextPage already moves
        /// between them.
        /// </summary>
        public void NextArticle(object sender, EventArgs e)
        {
            if (MainViewModel.MainModel.PagesLayout == "0")
                return;

            int i = 0;
            int j = -1;
            for (; i < DisplayingArticleViewModel.Count; i++)
            {
                ArticleViewModel article = DisplayingArticleViewModel[i];
                j = article.PageList.IndexOf(CurrentPageModel);
                if (j != -1)
                    break;
            }
            // If no entry contains the current page, j is still -1 and nothing happens.
            if (j != -1)
            {
                // The containing article is the last entry, so lastArticleEvent is raised and the
                // selection stays.
                if (i + 1 == DisplayingArticleViewModel.Count)
                {
                    if (lastArticleEvent != null)
                        lastArticleEvent(this, EventArgs.Empty);
                    return;
                }
                i++;
                SelectedPage(DisplayingArticleViewModel[i].PageList[0]);
            }
        }

        /// <summary>
        /// Jumps to the first page of the article before the one containing the current page, not
        /// to the start of the current article. For example, with [[1,2,3],[4,5]], the current page
        /// 5 selects 1. Layout "0" is skipped as in NextArticle.
        /// </summary>
        public void PreviousArticle(object sender, EventArgs e)
        {
             if (MainViewModel.MainModel.PagesLayout == "0")
                return;

            int i = 0;
            for (; i < DisplayingArticleViewModel.Count; i++)
            {
                ArticleViewModel article = DisplayingArticleViewModel[i];
                int index = article.PageList.IndexOf(CurrentPageModel);
                if (index != -1)
                    break;
            }
            // Here the loop index alone tells whether a match was found, because the position
            // variable is scoped inside the loop. Reaching Count means the current page is in no
            // entry.
            if (i == DisplayingArticleViewModel.Count)
                return;
            // The containing article is the first entry, so firstArticleEvent is raised and
            // nothing is selected.
            if (i - 1 == -1)
            {
                if (firstArticleEvent != null)
                    firstArticleEvent(this, EventArgs.Empty);
                return;
            }
            i--;
            SelectedPage(DisplayingArticleViewModel[i].PageList[0]);
        }

        /// <summary>
        /// Switches the navigator to the other reading direction and selects the counterpart of the
        /// current page. It flips IsMainDirection and CurrentDirection, swaps AllPages and
        /// DisplayingArticleViewModel, selects the mapped page, then raises reverseEvent so
        /// listeners see the new selection.
        /// </summary>
        public void OnReverseScreenClicked(object sender, EventArgs e)
        {
            int pageID = CurrentPageModel.PageID;
            int pageIndex = CurrentPageModel.PageIndex;
            IEnumerable<PageModel> mappedPages;
            if (IsMainDirection)
            {
                // The main page's position indexes the mapping. For example, with PageMapList
                // [5,5,6,-1], main page index 3 maps to sub page 6. Index 4 gives -1, meaning no
                // counterpart, and the method then changes nothing.
                int mapID = this.PageMapList[pageIndex - 1];
                if (mapID != -1)
                {
                    IsReversing = true;
                    IsMainDirection = !IsMainDirection;
                    CurrentDirection = (CurrentDirection == EnumDirection.Horizontal ? EnumDirection.Vertical : EnumDirection.Horizontal);
                    // The lock is taken on the list instance itself, which is the same object
                    // UpdatePageInfo locks before searching it. The direction swap therefore does
                    // not overlap with a lookup there.
                    lock (AllSubDirectionPage)
                    {
                        AllPages = AllSubDirectionPage;
                    }
                    DisplayingArticleViewModel = SubDirectioArticleViewModel;
                    // Flattens all pages of the sub articles and keeps the one whose PageID equals
                    // the mapped ID. The first match is selected.
                    mappedPages = DisplayingArticleViewModel.SelectMany(article => article.PageList, (article, model) => new { article, model }).Where(pair => pair.model.PageID == mapID).Select(pair => pair.model);
                    SelectedPage(mappedPages.ToList<PageModel>()[0]);
                    if (reverseEvent != null)
                        reverseEvent(this, EventArgs.Empty);
                }
            }
            else
            {
                // Sub to main takes the first position where this sub ID appears in PageMapList
                // and reads the main ID at that position in PageList. For example, with PageList
                // [1,2,3,4] and PageMapList [5,5,6,-1], sub page 5 returns to main page 1 and sub
                // page 6 returns to main page 3. Sub IDs come from PageMapList, so the position is
                // found.
                int mapID = this.PageList[this.PageMapList.IndexOf(pageID)];
                IsReversing = true;
                IsMainDirection = !IsMainDirection;
                CurrentDirection = (CurrentDirection == EnumDirection.Horizontal ? EnumDirection.Vertical : EnumDirection.Horizontal);
                lock (AllMainDirectionPage)
                {
                    AllPages = AllMainDirectionPage;
                }
                DisplayingArticleViewModel = MainDirectionArticleViewModel;
                mappedPages = DisplayingArticleViewModel.SelectMany(article => article.PageList, (article, model) => new { article, model }).Where(pair => pair.model.PageID == mapID).Select(pair => pair.model);
                SelectedPage(mappedPages.ToList<PageModel>()[0]);
                if (reverseEvent != null)
                    reverseEvent(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Initial load. The order is required: CreateMainDirctionPageModelList fills PageList,
        /// CreateSubDirctionPageModelList fills PageMapList, and GroupSubDirectionPagesToArticles
        /// then reads both the mapping and MainDirectionArticleViewModel. Timestamps are logged
        /// between the stages.
        /// </summary>
        public void OnInitData(object sender, EventArgs e)
        {
            Helper.WriteFPCViewerlog("Get into NavigtionViewModel [OnInitData] ,about to parse main and sub PageModelList");
            Helper.WriteFPCViewerlog(DateTime.Now.ToString());
            AllMainDirectionPage = CreateMainDirctionPageModelList();
            MainDirectionArticleViewModel = GroupMainDirectionPagesToArticles(AllMainDirectionPage);
            Helper.WriteFPCViewerlog("Finished [CreateMainDirctionPageModelList] and [GroupMainDirectionPagesToArticles]");
            Helper.WriteFPCViewerlog(DateTime.Now.ToString());
            AllSubDirectionPage = CreateSubDirctionPageModelList();
            SubDirectioArticleViewModel = GroupSubDirectionPagesToArticles(AllSubDirectionPage);
            Helper.WriteFPCViewerlog("Finished [CreateSubDirctionPageModelList] and [GroupSubDirectionPagesToArticles]");
            Helper.WriteFPCViewerlog(DateTime.Now.ToString());

            // PageDirection "1" means vertical, "2" follows the structure's main orientation
            // (LANDSCAPE gives Horizontal), and any other value stays Horizontal.
            CurrentDirection = EnumDirection.Horizontal;
            if (MainViewModel.MainModel.PageDirection == "1")
                CurrentDirection = EnumDirection.Vertical;
            if (MainViewModel.MainModel.PageDirection == "2")
                CurrentDirection = (MainViewModel.StructInfoModel.PageMainDirection == EnumPageMainDirection.LANDSCAPE ? EnumDirection.Horizontal : EnumDirection.Vertical);

            IsMainDirection = true;
            AllPages = AllMainDirectionPage;
            DisplayingArticleViewModel = MainDirectionArticleViewModel;

            // Current, previous and next all start at the first main page ID, which is the
            // starting state SelectedPage's history rules expect. CurrentPageModel stays null, so
            // the first SelectedPage call is not skipped. The main list must hold at least one
            // page.
            CurrentPageID = AllMainDirectionPage[0].PageID;
            PreviousPageID = CurrentPageID;
            NextPageID = CurrentPageID;
            PageScale = 1.0;
        }

        /// <summary>更新导航界面主方向和副方向页面上的状态标志图标</summary>
        /// <param name="pageID">需要变换状态的PageID</param>
        /// <param name="direction">需要变换状态的页面所在的方向</param>
        public void UpdatePageInfo(int pageID, EnumDirection direction)
        {
            // Chooses which list holds the page. When the main orientation is LANDSCAPE,
            // Horizontal pages live in the main list and Vertical pages in the sub list; otherwise
            // the roles swap. Each search runs under a lock on the searched list, the same lock
            // OnReverseScreenClicked takes.
            PageModel page;
            if (MainViewModel.StructInfoModel.PageMainDirection == EnumPageMainDirection.LANDSCAPE)
            {
                if (direction == EnumDirection.Horizontal)
                {
                    lock (AllMainDirectionPage)
                    {
                        page = AllMainDirectionPage.Find(
                                   delegate(PageModel e)
                                   {
                                       return e.PageID == pageID;
                                   }
                                );
                    }
                }
                else
                {
                    lock (AllSubDirectionPage)
                    {
                        page = AllSubDirectionPage.Find(
                                   delegate(PageModel e)
                                   {
                                       return e.PageID == pageID;
                                   }
                                );
                    }
                }
            }
            else
            {
                if (direction == EnumDirection.Horizontal)
                {
                    lock (AllSubDirectionPage)
                    {
                        page = AllSubDirectionPage.Find(
                                   delegate(PageModel e)
                                   {
                                       return e.PageID == pageID;
                                   }
                                );
                    }
                }
                else
                {
                    lock (AllMainDirectionPage)
                    {
                        page = AllMainDirectionPage.Find(
                                   delegate(PageModel e)
                                   {
                                       return e.PageID == pageID;
                                   }
                                );
                    }
                }
            }

            // Find returns null for an unknown ID, and then nothing is refreshed. If the refreshed
            // page is the selected one, selectedPageEvent is raised again so listeners receive the
            // updated page.
            if (page != null)
            {
                page.UpdatePageResInfo();
                if (page.IsSelected)
                {
                    if (selectedPageEvent != null)
                        selectedPageEvent(this, new SelectedPageEventArgs(page));
                }
            }
        }

        /// <summary>数据获取完毕后开始绑定</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnLoadPackageCompleted(object sender, EventArgs e)
        {
            // The app-name check is case-insensitive because of ToLower. For any app name other
            // than the one compared, every page of both directions is refreshed before the first
            // selection.
            if (MainViewModel.ExtendModel.AppName.ToLower() != "feixiang")
            {
                foreach (PageModel p in AllMainDirectionPage)
                {
                    p.UpdatePageResInfo();
                }
                foreach (PageModel p in AllSubDirectionPage)
                {
                    p.UpdatePageResInfo();
                }
            }
            Helper.WriteFPCViewerlog("About to [SelectedPage]");
            Helper.WriteFPCViewerlog(DateTime.Now.ToString());
            // Selects the first page of the first displayed entry, which needs
            // DisplayingArticleViewModel to be non-empty. Since OnInitData left CurrentPageModel
            // null, this selection always goes through the guard in SelectedPage.
            SelectedPage(DisplayingArticleViewModel[0].PageList[0]);

            HideNavigator();
        }

        #endregion
     
        #region Methonds

        /// <summary>
        /// Produces the main-direction ID list and mirrors it into PageList. The explicit structure
        /// list wins; without it, IDs 1 to MagPage are generated. For example, "3,1,2" gives
        /// [3,1,2], so PageIndex 1 has ID 3, and MagPage "4" gives [1,2,3,4].
        /// </summary>
        private List<int> ParseMainDirectionPageIDList()
        {
            List<int> idList = new List<int>();
            // PageList is replaced on each call, so parsing again does not append to an old
            // mapping.
            PageList = new List<int>();
            if (MainViewModel.StructInfoModel.PageList != null)
            {
                // Splitting on both ',' and ' ' means IDs must be separated by exactly one of
                // them. "1, 2" yields an empty piece, and Convert.ToInt32 throws a FormatException
                // on it.
                string[] pageIDs = MainViewModel.StructInfoModel.PageList.Split(new Char[] { ',', ' ' });
                for (int i = 0; i < pageIDs.Count(); i++)
                    idList.Add(Convert.ToInt32(pageIDs[i]));
            }
            else
            {
                for (int i = 0; i < Convert.ToInt32(MainViewModel.MainModel.MagPage); i++)
                    idList.Add(i + 1);
            }

            PageList.AddRange(idList);

            return idList;
        }

        /// <summary>
        /// Produces the sub-direction ID list and the raw PageMapList, but only when PageDirection
        /// is "2". In any other mode both stay empty, so the sub direction has no pages and no
        /// articles.
        /// </summary>
        private List<int> ParseSubDirectionPageIDList()
        {
            List<int> idList = new List<int>();
            PageMapList = new List<int>();

            if (MainViewModel.MainModel.PageDirection == "2")
            {
                // Source priority: the explicit mapping first, then the main page list, then IDs 1
                // to MagPage.
                if (MainViewModel.StructInfoModel.PageMapList != null)
                {
                    string[] pageIDs = MainViewModel.StructInfoModel.PageMapList.Split(new Char[] { ',', ' ' });
                    for (int i = 0; i < pageIDs.Count(); i++)
                        idList.Add(Convert.ToInt32(pageIDs[i]));
                }
                else if (MainViewModel.StructInfoModel.PageList != null)
                {
                    string[] pageIDs = MainViewModel.StructInfoModel.PageList.Split(new Char[] { ',', ' ' });
                    for (int i = 0; i < pageIDs.Count(); i++)
                        idList.Add(Convert.ToInt32(pageIDs[i]));
                }
                else
                {
                    for (int i = 0; i < Convert.ToInt32(MainViewModel.MainModel.MagPage); i++)
                        idList.Add(i + 1);
                }
            }
            // PageMapList keeps the raw positional mapping, including repeats and -1, because
            // other methods index it by main PageIndex.
            PageMapList.AddRange(idList);

            // The returned list drops repeats and the -1 markers. For example, "5,5,6,-1" leaves
            // PageMapList as [5,5,6,-1] and returns the IDs 5 and 6, which then get PageIndex 1
            // and 2 in the sub list.
            idList = idList.Distinct().ToList<int>();
            idList.RemoveAll(o => o == -1);
            return idList;
        }

        /// <summary>
        /// Builds one PageModel per main-direction ID. PageIndex is the 1-based position and PageID
        /// is the parsed ID. Each page gets file, image and thumbnail paths from '#' templates,
        /// plus background music and endorse-image paths.
        /// </summary>
        public List<PageModel> CreateMainDirctionPageModelList()
        {
            string currentDic = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string cebxFullName = String.Empty;
            string pageXMLFullName = String.Empty;
            string jpgFullName = String.Empty;
            string thumbFullName = String.Empty;
            string hv = string.Empty;

            // Picks the Res files under the application folder and the letter hv that fills each
            // template's second placeholder. "0" uses V, "1" uses H, and "2" uses V for a
            // LANDSCAPE main orientation and H otherwise.
            if (MainViewModel.MainModel.PageDirection == "0")
            {
                {
                    cebxFullName = currentDic + "Res\\Page_V.cebx";
                    pageXMLFullName = currentDic + "Res\\Page_V.xml";
                    jpgFullName = currentDic + "Res\\Page_V.png";
                    thumbFullName = currentDic + "Res\\Thumb_V.png";
                    hv = "V";
                }
            }

            if (MainViewModel.MainModel.PageDirection == "1")
            {
                {
                    cebxFullName = currentDic + "Res\\Page_H.cebx";
                    pageXMLFullName = currentDic + "Res\\Page_H.xml";
                    jpgFullName = currentDic + "Res\\Page_H.png";
                    thumbFullName = currentDic + "Res\\Thumb_H.png";
                    hv = "H";
                }
            }

            if (MainViewModel.MainModel.PageDirection == "2")
            {
                if (MainViewModel.StructInfoModel.PageMainDirection == EnumPageMainDirection.LANDSCAPE)
                {
                    cebxFullName = currentDic + "Res\\Page_V.cebx";
                    pageXMLFullName = currentDic + "Res\\Page_V.xml";
                    jpgFullName = currentDic + "Res\\Page_V.png";
                    thumbFullName = currentDic + "Res\\Thumb_V.png";
                    hv = "V";
                }
                else
                {
                    cebxFullName = currentDic + "Res\\Page_H.cebx";
                    pageXMLFullName = currentDic + "Res\\Page_H.xml";
                    jpgFullName = currentDic + "Res\\Page_H.png";
                    thumbFullName = currentDic + "Res\\Thumb_H.png";
                    hv = "H";
                }
            }

            List<int> pageIDList = ParseMainDirectionPageIDList();
            List<PageModel> pageModelList = new List<PageModel>();
            for (int i = 0; i < pageIDList.Count; i++)
            {
                PageModel model = new PageModel();
                model.PageIndex = i + 1;
                model.PageID = pageIDList[i];

                // Without AdPageStartID every page is treated as a regular page. With it, IDs at
                // or above the parsed start are ad pages and use the ad templates and AdBaseLoc.
                if (MainViewModel.StructInfoModel.AdPageStartID != null)
                {
                    #region 设置广告页相关路径

                    if (model.PageID >= Convert.ToInt32(MainViewModel.StructInfoModel.AdPageStartID))
                    {
                        // PagePathName takes precedence, and PageXMLPathName is used when it is
                        // null.
                        string pagePathFormat = (MainViewModel.AdInfoModel.AdPagePathName == null ?
                                                MainViewModel.AdInfoModel.AdPageXMLPathName : MainViewModel.AdInfoModel.AdPagePathName);
                        string imagePathFormat = MainViewModel.AdInfoModel.AdImagePathName;

                        // Each template needs two '#' placeholders: the first becomes the page ID
                        // and the second becomes hv. For example, "Page/#_#.xml" with ID 12 and hv
                        // V gives "Page/12_V.xml". A template with fewer '#' makes IndexOf return
                        // -1, and Remove then throws.
                        int index = pagePathFormat.IndexOf('#');
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, model.PageID.ToString());
                        // The second search starts at the position of the inserted ID. The digits
                        // contain no '#', so the next '#' found is the second placeholder.
                        index = pagePathFormat.IndexOf('#', index);
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, hv);
                        index = imagePathFormat.IndexOf('#');
                        imagePathFormat = imagePathFormat.Remove(index, 1);
                        imagePathFormat = imagePathFormat.Insert(index, model.PageID.ToString());
                        index = imagePathFormat.IndexOf('#', index);
                        imagePathFormat = imagePathFormat.Remove(index, 1);
                        imagePathFormat = imagePathFormat.Insert(index, hv);
                        // The page file type decides which default path is filled: CEBX sets
                        // DefaultCEBXPath and any other type sets DefaultPageXmlPath. The other
                        // path is left unset.
                        if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
                            model.DefaultCEBXPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                                MainViewModel.MainModel.AdBaseLoc + "\\" + pagePathFormat;
                        else
                            model.DefaultPageXmlPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                    MainViewModel.MainModel.AdBaseLoc + "\\" + pagePathFormat;
                        if (MainViewModel.MainModel.PageCotentType == MainModel.enumPageCotentType.JPG)
                            model.DefaultJPGPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                        MainViewModel.MainModel.AdBaseLoc + "\\" + imagePathFormat;
                        else
                        {
                            // When content is not JPG, the ad image path is the filled image
                            // template with '/' removed, placed under pdfimgTempPath.
                            model.DefaultJPGPath = MainViewModel.pdfimgTempPath + imagePathFormat.Replace("/", "");
                        }
                        // CEBXPath, PageXmlPath and JPGPath are set to the Res files chosen at the
                        // top, the same for every page, while the Default paths point into the
                        // publication.
                        model.CEBXPath = cebxFullName;
                        model.PageXmlPath = pageXMLFullName;
                        model.JPGPath = jpgFullName;
                    }
                    else
                    {
                        string pagePathFormat = (MainViewModel.PageInfoModel.PagePathName == null ?
                                                MainViewModel.PageInfoModel.PageXMLPathName : MainViewModel.PageInfoModel.PagePathName);

                        int index = pagePathFormat.IndexOf('#');
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, model.PageID.ToString());
                        index = pagePathFormat.IndexOf('#', index);
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, hv);
                        if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
                            model.DefaultCEBXPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                 MainViewModel.MainModel.PageBaseLoc + "\\" + pagePathFormat;
                        else
                            model.DefaultPageXmlPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                        MainViewModel.MainModel.PageBaseLoc + "\\" + pagePathFormat;
                        //如果页面的图片模式是jpg
                        if (MainViewModel.MainModel.PageCotentType == MainModel.enumPageCotentType.JPG)
                        {
                            string imagePathFormat = MainViewModel.PageInfoModel.ImagePathName;

                            index = imagePathFormat.IndexOf('#');
                            imagePathFormat = imagePathFormat.Remove(index, 1);
                            imagePathFormat = imagePathFormat.Insert(index, model.PageID.ToString());
                            index = imagePathFormat.IndexOf('#', index);
                            imagePathFormat = imagePathFormat.Remove(index, 1);
                            imagePathFormat = imagePathFormat.Insert(index, hv);
                            model.DefaultJPGPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                    MainViewModel.MainModel.PageBaseLoc + "\\" + imagePathFormat;
                        }
                        else
                        {
                            // For non-JPG content the image name comes from the filled page path:
                            // slashes are removed and .xml or .cebx is changed to .jpg. For
                            // example, "Page/12_V.xml" gives "Page12_V.jpg" under pdfimgTempPath.
                            string imageName = pagePathFormat.Replace("/", "").Replace(".xml", ".jpg");
                            imageName = imageName.Replace(".cebx", ".jpg");
                            model.DefaultJPGPath = MainViewModel.pdfimgTempPath + imageName;
                        }
                        model.CEBXPath = cebxFullName;
                        model.PageXmlPath = pageXMLFullName;
                        model.JPGPath = jpgFullName;
                    }
                }
                else
                {
                    string pagePathFormat = (MainViewModel.PageInfoModel.PagePathName == null ?
                                            MainViewModel.PageInfoModel.PageXMLPathName : MainViewModel.PageInfoModel.PagePathName);
                    int index = pagePathFormat.IndexOf('#');
                    pagePathFormat = pagePathFormat.Remove(index, 1);
                    pagePathFormat = pagePathFormat.Insert(index, model.PageID.ToString());
                    index = pagePathFormat.IndexOf('#', index);
                    pagePathFormat = pagePathFormat.Remove(index, 1);
                    pagePathFormat = pagePathFormat.Insert(index, hv);

                    if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
                        model.DefaultCEBXPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                             MainViewModel.MainModel.PageBaseLoc + "\\" + pagePathFormat;
                    else
                        model.DefaultPageXmlPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                           MainViewModel.MainModel.PageBaseLoc + "\\" + pagePathFormat;
                    //如果页面的图片模式是jpg
                    if (MainViewModel.MainModel.PageCotentType == MainModel.enumPageCotentType.JPG)
                    {
                        string imagePathFormat = MainViewModel.PageInfoModel.ImagePathName;

                        index = imagePathFormat.IndexOf('#');
                        imagePathFormat = imagePathFormat.Remove(index, 1);
                        imagePathFormat = imagePathFormat.Insert(index, model.PageID.ToString());
                        index = imagePathFormat.IndexOf('#', index);
                        imagePathFormat = imagePathFormat.Remove(index, 1);
                        imagePathFormat = imagePathFormat.Insert(index, hv);
                        model.DefaultJPGPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                    MainViewModel.MainModel.PageBaseLoc + "\\" + imagePathFormat;
                    }
                    else
                    {
                        string imageName = pagePathFormat.Replace("/", "").Replace(".xml", ".jpg");
                        imageName = imageName.Replace(".cebx", ".jpg");
                        model.DefaultJPGPath = MainViewModel.pdfimgTempPath + imageName;
                    }
                    model.CEBXPath = cebxFullName;
                    model.PageXmlPath = pageXMLFullName;
                    model.JPGPath = jpgFullName;
                }

               
                #endregion

                // Thumbnails use the ThumbImgBaseLoc template with the same two placeholders,
                // resolved under DocBaseLoc. ThumbPath gets the Res thumbnail.
                string thumbPathFormat = MainViewModel.StructInfoModel.ThumbImgBaseLoc;

                int indexx = thumbPathFormat.IndexOf('#');
                thumbPathFormat = thumbPathFormat.Remove(indexx, 1);
                thumbPathFormat = thumbPathFormat.Insert(indexx, model.PageID.ToString());
                indexx = thumbPathFormat.IndexOf('#', indexx);
                thumbPathFormat = thumbPathFormat.Remove(indexx, 1);
                thumbPathFormat = thumbPathFormat.Insert(indexx, hv);

                model.DefaultThumbPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                 MainViewModel.MainModel.DocBaseLoc + "\\" + thumbPathFormat;
                model.ThumbPath = thumbFullName;
                pageModelList.Add(model);
            }

            //处理背景音乐播放的部分
            List<BGMusicModel> BGMusicList = GetBGMusicList();

            // Main pages match music by PageIndex, and the first matching entry wins because of
            // break. For example, a track with range "3,5" covers main pages with index 3, 4 and
            // 5.
            for (int i = 0; i < pageModelList.Count; i++)
            {
                for (int j = 0; j < BGMusicList.Count; j++)
                {
                    if (BGMusicList[j].PageNumList.Contains(i + 1))
                    {
                        pageModelList[i].BGMusicNameInPages = MainViewModel.MagazineFullPath + "\\JournalData\\StructInfo\\" +
                                                        MainViewModel.StructInfoModel.BGMusicBaseLoc + "\\" +
                                                        BGMusicList[j].BGMusicNameInPages;
                        pageModelList[i].BGMusicPlayLoop = BGMusicList[j].PlayLoop;
                        break;
                    }
                }
            }
            // Endorse images for the main direction are looked up in EndorsePageList.
            AddEndorseImageMsg(ref pageModelList, "MAIN", hv);

            return pageModelList;
        }

        /// <summary>
        /// Same construction as the main list, built from the deduplicated sub IDs with PageIndex
        /// counted within the sub list. In mode "2" the letter is V for a PORTRAIT main orientation
        /// and H otherwise, so for those two orientations it is the opposite of the main list's
        /// letter.
        /// </summary>
        public List<PageModel> CreateSubDirctionPageModelList()
        {
            string currentDic = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string cebxFullName = String.Empty;
            string pageXMLFullName = String.Empty;
            string jpgFullName = String.Empty;
            string thumbFullName = String.Empty;
            string hv = string.Empty;

            if (MainViewModel.MainModel.PageDirection == "0")
            {
                {
                    cebxFullName = currentDic + "Res\\Page_V.cebx";
                    pageXMLFullName = currentDic + "Res\\Page_V.xml";
                    jpgFullName = currentDic + "Res\\Page_V.png";
                    thumbFullName = currentDic + "Res\\Thumb_V.png";
                    hv = "V";
                }
            }

            if (MainViewModel.MainModel.PageDirection == "1")
            {
                {
                    cebxFullName = currentDic + "Res\\Page_H.cebx";
                    pageXMLFullName = currentDic + "Res\\Page_H.xml";
                    jpgFullName = currentDic + "Res\\Page_H.png";
                    thumbFullName = currentDic + "Res\\Thumb_H.png";
                    hv = "H";
                }
            }

            if (MainViewModel.MainModel.PageDirection == "2")
            {
                if (MainViewModel.StructInfoModel.PageMainDirection == EnumPageMainDirection.PORTRAIT)
                {
                    cebxFullName = currentDic + "Res\\Page_" + "V" + ".cebx";
                    pageXMLFullName = currentDic + "Res\\Page_" + "V" + ".xml";
                    jpgFullName = currentDic + "Res\\Page_" + "V" + ".png";
                    thumbFullName = currentDic + "Res\\Thumb_" + "V" + ".png";
                    hv = "V";
                }
                else
                {
                    cebxFullName = currentDic + "Res\\Page_" + "H" + ".cebx";
                    pageXMLFullName = currentDic + "Res\\Page_" + "H" + ".xml";
                    jpgFullName = currentDic + "Res\\Page_" + "H" + ".png";
                    thumbFullName = currentDic + "Res\\Thumb_" + "H" + ".png";
                    hv = "H";
                }
            }

            List<int> pageList = ParseSubDirectionPageIDList();
            List<PageModel> pageModelList = new List<PageModel>();
            for (int i = 0; i < pageList.Count; i++)
            {
                PageModel model = new PageModel();
                model.PageIndex = i + 1;
                model.PageID = pageList[i];
                if (MainViewModel.StructInfoModel.AdPageStartID != null)
                {
                    #region 设置广告页相关路径
                    if (model.PageID >= Convert.ToInt32(MainViewModel.StructInfoModel.AdPageStartID))
                    {
                        string pagePathFormat = (MainViewModel.AdInfoModel.AdPagePathName == null ?
                                                MainViewModel.AdInfoModel.AdPageXMLPathName : MainViewModel.AdInfoModel.AdPagePathName);
                        string imagePathFormat = MainViewModel.AdInfoModel.AdImagePathName;

                        int index = pagePathFormat.IndexOf('#');
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, model.PageID.ToString());
                        index = pagePathFormat.IndexOf('#', index);
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, hv);
                        index = imagePathFormat.IndexOf('#');
                        imagePathFormat = imagePathFormat.Remove(index, 1);
                        imagePathFormat = imagePathFormat.Insert(index, model.PageID.ToString());
                        index = imagePathFormat.IndexOf('#', index);
                        imagePathFormat = imagePathFormat.Remove(index, 1);
                        imagePathFormat = imagePathFormat.Insert(index, hv);
                        if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
                            model.DefaultCEBXPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                                MainViewModel.MainModel.AdBaseLoc + "\\" + pagePathFormat;
                        else
                            model.DefaultPageXmlPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                    MainViewModel.MainModel.AdBaseLoc + "\\" + pagePathFormat;
                        if (MainViewModel.MainModel.PageCotentType == MainModel.enumPageCotentType.JPG)
                            model.DefaultJPGPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                        MainViewModel.MainModel.AdBaseLoc + "\\" + imagePathFormat;
                        else
                        {
                            model.DefaultJPGPath = MainViewModel.pdfimgTempPath + imagePathFormat.Replace("/", "");
                        }
                        model.CEBXPath = cebxFullName;
                        model.PageXmlPath = pageXMLFullName;
                        model.JPGPath = jpgFullName;
                    }
                    else
                    {
                        string pagePathFormat = (MainViewModel.PageInfoModel.PagePathName == null ?
                                                MainViewModel.PageInfoModel.PageXMLPathName : MainViewModel.PageInfoModel.PagePathName);

                        int index = pagePathFormat.IndexOf('#');
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, model.PageID.ToString());
                        index = pagePathFormat.IndexOf('#', index);
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, hv);
                        if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
                            model.DefaultCEBXPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                 MainViewModel.MainModel.PageBaseLoc + "\\" + pagePathFormat;
                        else
                            model.DefaultPageXmlPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                        MainViewModel.MainModel.PageBaseLoc + "\\" + pagePathFormat;                      
                        //如果页面的图片模式是jpg
                        if (MainViewModel.MainModel.PageCotentType == MainModel.enumPageCotentType.JPG)
                        {
                            string imagePathFormat = MainViewModel.PageInfoModel.ImagePathName;

                            index = imagePathFormat.IndexOf('#');
                            imagePathFormat = imagePathFormat.Remove(index, 1);
                            imagePathFormat = imagePathFormat.Insert(index, model.PageID.ToString());
                            index = imagePathFormat.IndexOf('#', index);
                            imagePathFormat = imagePathFormat.Remove(index, 1);
                            imagePathFormat = imagePathFormat.Insert(index, hv);
                            model.DefaultJPGPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                    MainViewModel.MainModel.PageBaseLoc + "\\" + imagePathFormat;
                        }
                        else
                        {
                            string imageName = pagePathFormat.Replace("/", "").Replace(".xml", ".jpg");
                            imageName = imageName.Replace(".cebx", ".jpg");
                            model.DefaultJPGPath = MainViewModel.pdfimgTempPath + imageName;
                        }
                        model.CEBXPath = cebxFullName;
                        model.PageXmlPath = pageXMLFullName;
                        model.JPGPath = jpgFullName;
                    }
                }
                else
                {
                        string pagePathFormat = (MainViewModel.PageInfoModel.PagePathName == null ?
                                                MainViewModel.PageInfoModel.PageXMLPathName : MainViewModel.PageInfoModel.PagePathName);
                        int index = pagePathFormat.IndexOf('#');
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, model.PageID.ToString());
                        index = pagePathFormat.IndexOf('#', index);
                        pagePathFormat = pagePathFormat.Remove(index, 1);
                        pagePathFormat = pagePathFormat.Insert(index, hv);

                        if (MainViewModel.MainModel.PageFileType == MainModel.enumPageFileType.CEBX)
                            model.DefaultCEBXPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                 MainViewModel.MainModel.PageBaseLoc + "\\" + pagePathFormat;
                        else
                            model.DefaultPageXmlPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                        MainViewModel.MainModel.PageBaseLoc + "\\" + pagePathFormat;                   

                        //如果页面的图片模式是jpg
                        if (MainViewModel.MainModel.PageCotentType == MainModel.enumPageCotentType.JPG)
                        {
                            string imagePathFormat = MainViewModel.PageInfoModel.ImagePathName;

                            index = imagePathFormat.IndexOf('#');
                            imagePathFormat = imagePathFormat.Remove(index, 1);
                            imagePathFormat = imagePathFormat.Insert(index, model.PageID.ToString());
                            index = imagePathFormat.IndexOf('#', index);
                            imagePathFormat = imagePathFormat.Remove(index, 1);
                            imagePathFormat = imagePathFormat.Insert(index, hv);
                            model.DefaultJPGPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                    MainViewModel.MainModel.PageBaseLoc + "\\" + imagePathFormat;
                        }
                        else
                        {
                            string imageName = pagePathFormat.Replace("/", "").Replace(".xml", ".jpg");
                            imageName = imageName.Replace(".cebx", ".jpg");
                            model.DefaultJPGPath = MainViewModel.pdfimgTempPath + imageName;
                        }
                        model.CEBXPath = cebxFullName;
                        model.PageXmlPath = pageXMLFullName;
                        model.JPGPath = jpgFullName;
                }

                #endregion

                string thumbPathFormat = MainViewModel.StructInfoModel.ThumbImgBaseLoc;
                int indexx = thumbPathFormat.IndexOf('#');
                thumbPathFormat = thumbPathFormat.Remove(indexx, 1);
                thumbPathFormat = thumbPathFormat.Insert(indexx, model.PageID.ToString());
                indexx = thumbPathFormat.IndexOf('#', indexx);
                thumbPathFormat = thumbPathFormat.Remove(indexx, 1);
                thumbPathFormat = thumbPathFormat.Insert(indexx, hv);

                model.DefaultThumbPath = MainViewModel.MagazineFullPath + "\\JournalData\\" +
                                MainViewModel.MainModel.DocBaseLoc + "\\" + thumbPathFormat;
                model.ThumbPath = thumbFullName;
                pageModelList.Add(model);
            }

            //处理背景音乐播放的部分
            List<BGMusicModel> BGMusicList = GetBGMusicList();
            // realPageID re-reads the raw mapping with the same source priority as
            // ParseSubDirectionPageIDList. Sub pages can then be matched to music by the main page
            // index they first pair with, instead of their own PageIndex.
            List<int> realPageID = new List<int>();

            if (MainViewModel.MainModel.PageDirection == "2")
            {
                if (MainViewModel.StructInfoModel.PageMapList != null)
                {
                    string[] pageIDs = MainViewModel.StructInfoModel.PageMapList.Split(new Char[] { ',', ' ' });
                    for (int i = 0; i < pageIDs.Count(); i++)
                        realPageID.Add(Convert.ToInt32(pageIDs[i]));
                }
                else if (MainViewModel.StructInfoModel.PageList != null)
                {
                    string[] pageIDs = MainViewModel.StructInfoModel.PageList.Split(new Char[] { ',', ' ' });
                    for (int i = 0; i < pageIDs.Count(); i++)
                        realPageID.Add(Convert.ToInt32(pageIDs[i]));
                }
                else
                {
                    for (int i = 0; i < Convert.ToInt32(MainViewModel.MainModel.MagPage); i++)
                        realPageID.Add(i + 1);
                }
            }

            for (int i = 0; i < pageModelList.Count; i++)
            {
                // The page number is the first position of this sub ID in the raw mapping, plus
                // one. For example, with mapping [5,5,6,-1], sub page 6 gets number 3 and plays
                // music covering main page 3. An ID that is absent gives 0.
                int pageNum = realPageID.IndexOf(pageModelList[i].PageID) + 1;
                for (int j = 0; j < BGMusicList.Count; j++)
                {
                    if (BGMusicList[j].PageNumList.Contains(pageNum))
                    {
                        pageModelList[i].BGMusicNameInPages = MainViewModel.MagazineFullPath + "\\JournalData\\StructInfo\\" +
                                                        MainViewModel.StructInfoModel.BGMusicBaseLoc + "\\" +
                                                        BGMusicList[j].BGMusicNameInPages;
                        pageModelList[i].BGMusicPlayLoop = BGMusicList[j].PlayLoop;
                        break;
                    }
                }
            }

            // Endorse images for the sub direction are looked up in EndorsePageMapList.
            AddEndorseImageMsg(ref pageModelList, "SUB", hv);

            return pageModelList;
        }

        /// <summary>
        /// Turns main-direction pages into navigator entries using the structure's article list.
        /// Page numbers in each article are PageIndex positions, not IDs. Every referenced page has
        /// ArticleTitle stamped, so a page listed by two articles keeps the title written last.
        /// </summary>
        public List<ArticleViewModel> GroupMainDirectionPagesToArticles(List<PageModel> modelList)
        {

            List<ArticleViewModel> articleList = new List<ArticleViewModel>();

            // With no articles, each page becomes its own untitled entry and the title area is
            // hidden. NextPage and PreviousPage then use their single-page branch.
            if (MainViewModel.StructInfoModel.ArticleList.Count == 0)
            {
                TitleGridVisibility = Visibility.Collapsed;
                for (int i = 0; i < modelList.Count; i++)
                {
                    ArticleViewModel article = new ArticleViewModel();
                    PageModel model = modelList[i];
                    article.ArticleTitle = "";
                    article.TitleImage = "";
                    List<PageModel> lstTemp = new List<PageModel>();
                    lstTemp.Add(model);
                    article.PageList = lstTemp;
                    articleList.Add(article);
                }
            }
            else
            {
            TitleGridVisibility = Visibility.Visible;
            for (int i = 0; i < MainViewModel.StructInfoModel.ArticleList.Count; i++)
            {
                ArticleModel originArticle = MainViewModel.StructInfoModel.ArticleList[i];
                // IsAd is compared case-insensitively with "false". Any other value is handled as
                // an ad.
                if (originArticle.IsAd.ToLower() == "false")
                {
                    #region [非广告]
                    string[] pageIndexs;
                    
                    // Layout "0" makes one entry per listed page, each carrying the article's
                    // title and title image. Other layouts make one entry holding all listed pages
                    // in list order.
                    if (MainViewModel.MainModel.PagesLayout == "0")  //单页面模式
                    {
                        #region [单页显示]
                        string pagesInArticle =  originArticle.ArticlePageNumList;
                        // An article without a page list adds no entry.
                        if (pagesInArticle != null)
                        {
                            pageIndexs = pagesInArticle.Split(new Char[] { ',',' ' });
                            for (int k = 0; k < pageIndexs.Count(); k++)
                            {
                                {
                                    ArticleViewModel article = new ArticleViewModel();
                                    article.ArticleChannel = originArticle.ArticleChannel;
                                    article.ArticleTitle = originArticle.ArticleTitle;
                                    article.TitleImage = MainViewModel.MagazineFullPath + "\\JournalData\\"
                                                         + MainViewModel.MainModel.DocBaseLoc + "\\"
                                                         + MainViewModel.StructInfoModel.TitleImgBaseLoc + "\\"
                                                         + originArticle.TitleImage;
                                    article.IsAds = false;
                                    // The listed number is matched against PageIndex. Taking [0]
                                    // requires a page at that position; a number beyond the page
                                    // count leaves the result empty and the indexer throws.
                                    IEnumerable<PageModel> pageResults = modelList.Where(
                                                                            page => page.PageIndex == Convert.ToInt32(
                                                                            pageIndexs[k])
                                                                         );
                                    List<PageModel> pages = pageResults.ToList<PageModel>();
                                    pages[0].ArticleTitle = originArticle.ArticleTitle;
                                    article.PageList = pages;
                                    articleList.Add(article);
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region [多页显示]
                        // Multi-page article: a single entry whose PageList follows the order of
                        // the numbers in ArticlePageNumList. Its Note is taken from AdNote.
                        ArticleViewModel article = new ArticleViewModel();
                        article.ArticleChannel = originArticle.ArticleChannel;
                            {
                                article.ArticleTitle = originArticle.ArticleTitle;
                                article.TitleImage = MainViewModel.MagazineFullPath + "\\JournalData\\"
                                                        + MainViewModel.MainModel.DocBaseLoc + "\\"
                                                        + MainViewModel.StructInfoModel.TitleImgBaseLoc + "\\"
                                                        + originArticle.TitleImage;
                                article.Note = originArticle.AdNote;
                                 article.IsAds = false;
                                List<PageModel> pages = new List<PageModel>();

                                string pagesInArticle = originArticle.ArticlePageNumList;
                                if (pagesInArticle != null)
                                {
                                    pageIndexs = pagesInArticle.Split(new Char[] { ',', ' ' });
                                    for (int k = 0; k < pageIndexs.Count(); k++)
                                    {
                                        {
                                            IEnumerable<PageModel> pageResults = modelList.Where(
                                                                            page => page.PageIndex == Convert.ToInt32(
                                                                            pageIndexs[k])
                                                                         );
                                            List<PageModel> pagesTemp = pageResults.ToList<PageModel>();
                                            pagesTemp[0].ArticleTitle = originArticle.ArticleTitle;
                                            pages.Add(pagesTemp[0]);
                                        }
                                    }
                                    article.PageList = pages;
                                    articleList.Add(article);
                                }
                            }
                        #endregion
                    }

                    #endregion
                }
                else
                {
                    #region  [广告]
                    string[] pageIndexs;
                    // Ad articles follow the same two layouts but read AdPageNumList, AdTitle,
                    // AdChannel and AdTitleImage, and are flagged IsAds for the OnAllAds and
                    // OnAllArticles filters.
                    if (MainViewModel.MainModel.PagesLayout == "0") //单页面模式
                    {
                        #region [单页显示]
                        string pagesInArticle = originArticle.AdPageNumList;
                        if (pagesInArticle != null)
                        {
                            pageIndexs = pagesInArticle.Split(new Char[] { ',', ' ' });
                            for (int k = 0; k < pageIndexs.Count(); k++)
                            {
                                ArticleViewModel article = new ArticleViewModel();
                                article.ArticleChannel = originArticle.AdChannel;
                                article.ArticleTitle = originArticle.AdTitle;
                                article.TitleImage = MainViewModel.MagazineFullPath + "\\JournalData\\"
                                                        + MainViewModel.MainModel.DocBaseLoc + "\\"
                                                        + MainViewModel.StructInfoModel.TitleImgBaseLoc + "\\"
                                                        + originArticle.AdTitleImage;
                                article.Note = originArticle.AdNote;
                                article.IsAds = true;
                                IEnumerable<PageModel> pageResults = modelList.Where(
                                                                        page => page.PageIndex == Convert.ToInt32(
                                                                        pageIndexs[k])
                                                                     );
                                List<PageModel> pages = pageResults.ToList<PageModel>();
                                pages[0].ArticleTitle = originArticle.AdTitle;
                                article.PageList = pages;

                                articleList.Add(article);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region [多页显示]
                        // Multi-page ad: one entry with all listed pages in order. It is added
                        // only when AdPageNumList is present.
                        ArticleViewModel article = new ArticleViewModel();
                        article.ArticleChannel = originArticle.AdChannel;
                        article.ArticleTitle = originArticle.AdTitle;
                        article.TitleImage = MainViewModel.MagazineFullPath + "\\JournalData\\"
                                                + MainViewModel.MainModel.DocBaseLoc + "\\"
                                                + MainViewModel.StructInfoModel.TitleImgBaseLoc + "\\"
                                                + originArticle.AdTitleImage;
                        article.Note = originArticle.AdNote;
                        article.IsAds = true;

                        string pagesInArticle = originArticle.AdPageNumList;
                        if (pagesInArticle != null)
                        {
                            pageIndexs = pagesInArticle.Split(new Char[] { ',', ' ' });
                            List<PageModel> pages = new List<PageModel>();
                            for (int k = 0; k < pageIndexs.Count(); k++)
                            {
                                IEnumerable<PageModel> pageResults = modelList.Where(
                                                                        page => page.PageIndex == Convert.ToInt32(
                                                                        pageIndexs[k])
                                                                     );
                                List<PageModel> pagesTemp = pageResults.ToList<PageModel>();
                                pagesTemp[0].ArticleTitle = originArticle.AdTitle;
                                pages.Add(pagesTemp[0]);
                            }
                            article.PageList = pages;
                            articleList.Add(article);
                        }
                        #endregion
                    }
                    #endregion
                }
            }
            }
            return articleList;
        }

        /// <summary>
        /// Builds the sub-direction entries by copying each main entry's metadata and replacing its
        /// pages with their mapped sub pages. Without a mapping, for example when PageDirection is
        /// not "2", the result is empty.
        /// </summary>
        public List<ArticleViewModel> GroupSubDirectionPagesToArticles(List<PageModel> modelList)
        {
            List<ArticleViewModel> articleList = new List<ArticleViewModel>();
            List<int> mapList = this.PageMapList;
            if (mapList.Count != 0)
            {
                ArticleViewModel article;
                List<PageModel> pages;
                foreach (ArticleViewModel orginalArticle in MainDirectionArticleViewModel)
                {
                    article = new ArticleViewModel();
                    article.ArticleChannel = orginalArticle.ArticleChannel;
                    article.ArticleTitle = orginalArticle.ArticleTitle;
                    article.TitleImage = orginalArticle.TitleImage;
                    article.Note = orginalArticle.Note;
                    article.IsAds = orginalArticle.IsAds;
                    pages = new List<PageModel>();

                    foreach (PageModel orginalPage in orginalArticle.PageList)
                    {
                        // The main page's position indexes the raw mapping, as in
                        // OnReverseScreenClicked.
                        int subDirectionpageID = mapList[orginalPage.PageIndex - 1];

                        // A sub page is added only for the first main page that maps to it, so
                        // each sub page appears in exactly one entry. For example, with mapping
                        // [5,5,6,-1], main pages 1 and 2 both map to 5, but only page 1 passes
                        // IndexOf(5) == 0.
                        if (subDirectionpageID != -1
                            && this.PageMapList.IndexOf(subDirectionpageID) == orginalPage.PageIndex - 1)
                        {
                            pages.Add(modelList.Find(
                                      delegate(PageModel o)
                                      {
                                          return o.PageID == subDirectionpageID;
                                      }
                                      ));
                        }
                    }
                    // Entries whose pages all map to -1 or to sub pages already claimed earlier
                    // are dropped.
                    if (pages.Count != 0)
                    {
                        article.PageList = pages;
                        articleList.Add(article);
                    }
                }
            }
            articleList = articleList.Distinct().ToList();
            return articleList;
        }

        /// <summary>
        /// Central selection step used by every navigation method. It ignores reselection of the
        /// current page, lets BeforePageChanged veto, updates the undo/redo pair unless UndoOrRedo
        /// is set, moves IsSelected to the new page and raises selectedPageEvent.
        /// </summary>
        public void SelectedPage(PageModel pageModel)
        {
            // Selecting the page that is already current does nothing: no veto check and no event.
            if (CurrentPageModel == pageModel)
                return;
            if (BeforePageChanged != null)
            {
                CancelEventArgs args = new CancelEventArgs();
                BeforePageChanged(this, args);
                if (args.Cancel)
                    return;
            }
            int pageID = pageModel.PageID;
            // Undo and redo set UndoOrRedo so the pair stays as it is and only the current page
            // moves.
            if (!UndoOrRedo)
            {
                // After an undo, Current equals Previous; choosing a new page makes it both Next
                // and Current, which discards the old redo target. For example, with history
                // Previous 3, Current 3 and Next 7, selecting 9 gives Previous 3, Current 9 and
                // Next 9.
                if (CurrentPageID == PreviousPageID && pageID != NextPageID && pageID != PreviousPageID)
                {
                    NextPageID = pageID;
                    CurrentPageID = pageID;
                }
                // On a forward move from the newest page, the old Next becomes Previous and the
                // new page becomes Next. For example, with Previous 1, Current 4 and Next 4,
                // selecting 6 gives Previous 4, Current 6 and Next 6.
                if (CurrentPageID == NextPageID && pageID != NextPageID)
                {
                        PreviousPageID = NextPageID;
                        NextPageID = pageID;
                }
            }
            // Current always ends as the chosen ID. If the first branch already set it, the
            // setter's equality guard raises no second notification.
            CurrentPageID = pageID;
            UndoOrRedo = false;

            // The flag is cleared on the old page before the new page is marked, so only one page
            // carries IsSelected.
            if (CurrentPageModel != null)
                CurrentPageModel.IsSelected = false;
            CurrentPageModel = pageModel;
            CurrentPageModel.IsSelected = true;

            if (selectedPageEvent != null)
                selectedPageEvent(this, new SelectedPageEventArgs(pageModel));
        }

        /// <summary>更改主窗体控件导航栏的类型为浮动时，不显示标题栏</summary>
        public void HideNavigator()
        {
            // The navigator is hidden by sending subscribers a "PageNavigation" command that is
            // enabled and not checked, built with a null action. Nothing happens when no one
            // subscribes.
            if (hideNavigatorEvent != null)
            {
                CommandViewModel command = new CommandViewModel("PageNavigation", new RelayCommand(null));
                command.Enable = true;
                command.IsChecked = false;
                hideNavigatorEvent(this, new UpdateSysBarStateEventArgs(command));
            }
        }

        /// <summary>
        /// Expands each background-music entry's PageNumRange "start,end" (a space also works) into
        /// the inclusive list of page numbers stored in PageNumList. For example, "3,5" gives
        /// [3,4,5]. A start greater than the end gives an empty list, and a range with fewer than
        /// two parts throws.
        /// </summary>
        public List<BGMusicModel> GetBGMusicList()
        {
            List<BGMusicModel> musicList = MainViewModel.StructInfoModel.BGMusicList;
            List<BGMusicModel> returnList = new List<BGMusicModel>();

            for (int i = 0; i < musicList.Count; i++)
            {
                BGMusicModel model = musicList[i];
                List<int> pageNums = new List<int>();
                string range = musicList[i].PageNumRange;
                string[] pageNum = range.Split(new Char[] { ',', ' ' });
                int startIndex = Convert.ToInt32(pageNum[0]);
                int endIndex = Convert.ToInt32(pageNum[1]);
                for (int j = startIndex; j <= endIndex; j++)
                {
                    pageNums.Add(j);
                }
                model.PageNumList = pageNums;

                returnList.Add(model);
            }
            return returnList;
        }

        /// <summary>获取插入广告图片时，该广告添加在第几页</summary>
        public List<int> GetEndorseImageNumList(string DirectionType)
        {
            // Reads the endorse page IDs for one direction: "SUB" selects EndorsePageMapList and
            // any other value selects EndorsePageList. Entries are split on single spaces only and
            // parsed as integers.
            List<int> pageIDs = new List<int> { };
            string EndorseImageNumList = MainViewModel.StructInfoModel.EndorsePageList;
            if (DirectionType == "SUB")
            {
                EndorseImageNumList = MainViewModel.StructInfoModel.EndorsePageMapList;
            }
            string[] EndorseImageList = EndorseImageNumList.Split(new char[] { ' ' });
            foreach (string PageNum in EndorseImageList)
            {
                pageIDs.Add(Convert.ToInt32(PageNum));
            }
            return pageIDs;
        }

        /// <summary>将广告图片路径写入PageModel中</summary>
        public void AddEndorseImageMsg(ref List<PageModel> pageModelList, string DirectionType, string HV)
        {
            // Writes an endorse-image path into each page whose PageID is listed for the given
            // direction. A missing list leaves the pages unchanged. The list holds page IDs, not
            // positions, and is split on single spaces.
            List<int> EndorseImageNumList = new List<int> { };
            string EndorseImageNumString = MainViewModel.StructInfoModel.EndorsePageList;
            if (DirectionType == "SUB")
            {
                EndorseImageNumString = MainViewModel.StructInfoModel.EndorsePageMapList;
            }
            if (EndorseImageNumString == null)
                return;
            string[] EndorseImageList = EndorseImageNumString.Split(new char[] { ' ' });
            foreach (string PageNum in EndorseImageList)
            {
                EndorseImageNumList.Add(Convert.ToInt32(PageNum));
            }
            for (int i = 0; i < pageModelList.Count; i++)
            {
                string endorseImageFormat = MainViewModel.PageInfoModel.ImageEndorsePathName;
                if (EndorseImageNumList.Contains(pageModelList[i].PageID))
                {
                    // Ad pages, meaning IDs at or above AdPageStartID, use the ad template for the
                    // endorse image.
                    if (MainViewModel.StructInfoModel.AdPageStartID != null && pageModelList[i].PageID >= Convert.ToInt32(MainViewModel.StructInfoModel.AdPageStartID))
                    {
                        endorseImageFormat = MainViewModel.AdInfoModel.ImageEndorsePathName;
                    }

                    // The template's two '#' placeholders receive the page ID and the HV letter,
                    // and '/' becomes '\'. For example, "Endorse/#_#.png" with ID 7 and HV "H"
                    // gives MagazineFullPath\JournalData\Page\Endorse\7_H.png.
                    int index = endorseImageFormat.IndexOf('#');
                    endorseImageFormat = endorseImageFormat.Remove(index, 1);
                    endorseImageFormat = endorseImageFormat.Insert(index, pageModelList[i].PageID.ToString());
                    index = endorseImageFormat.IndexOf('#', index);
                    endorseImageFormat = endorseImageFormat.Remove(index, 1);
                    endorseImageFormat = endorseImageFormat.Insert(index, HV);
                    endorseImageFormat = endorseImageFormat.Replace("/", "\\");
                    pageModelList[i].EndorseImage = MainViewModel.MagazineFullPath + "\\JournalData\\Page\\" + endorseImageFormat;
                    // For ad pages the path built just above is replaced by the same file under
                    // JournalData\Ad.
                    if (MainViewModel.StructInfoModel.AdPageStartID != null && pageModelList[i].PageID >= Convert.ToInt32(MainViewModel.StructInfoModel.AdPageStartID))
                    {
                        pageModelList[i].EndorseImage = MainViewModel.MagazineFullPath + "\\JournalData\\Ad\\" + endorseImageFormat;
                    }
                }
            }

        }

        #region 书架-> 跳转到指定页

        /// <summary>
        /// Jumps to a page by PageID within the active direction's AllPages. An ID that exists only
        /// in the other direction, or not at all, leaves the selection unchanged.
        /// </summary>
        public void OnGoToPage(object sender, GoToPageEventArgs e)
        {
            var results = AllPages.Where(page => page.PageID == e.PageID);
            if (results.Count() != 0)
            {
                List<PageModel> result = results.ToList<PageModel>();
                SelectedPage(result[0]);
            }
        }

        #endregion
        #endregion
    }
}
