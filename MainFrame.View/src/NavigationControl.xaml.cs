/*
 * Navigation strip that keeps a page thumbnail viewer and a title row scrolled together, centres
 * the current page's column when navigation is checked, and lets the user drag the thumbnails to
 * scroll. The current page comes from the NavigtionViewModel in DataContext, and the layout mode
 * comes from MainViewModel.MainModel.PagesLayout. A press on an ItemsControl captures the mouse
 * and starts tracking. MouseMove uses that tracking to scroll, and MouseLeftButtonUp ends it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MainFrame.ViewModel;
using MainFrame.Model;

namespace MainFrame.View
{
	/// <summary>
	/// Interaction logic for NavigationControl.xaml
	/// </summary>
	public partial class NavigationControl : UserControl
	{
		public NavigationControl()
		{
			this.InitializeComponent();
			this.IsMoving = false;
			this.IsTracking = false;
		}

		/// <summary>
		/// Last pointer position relative to the window root. It is updated on each tracked move so
		/// every move scrolls only by the distance since the previous one, and it is reset to zero
		/// on release.
		/// </summary>
		private Point mousePosition;

		public bool IsMoving { get; set; }

		public bool IsTracking { get; set; }

		#region private method

		private void PageScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// Copies the page viewer's horizontal offset onto the title viewer so titles stay
			// lined up with their page columns.
			titleScrollViewer.ScrollToHorizontalOffset(pageScrollViewer.HorizontalOffset);
		}

		public void OnNavigationChecked(object sender, EventArgs e)
		{
			NavigtionViewModel nv = this.DataContext as NavigtionViewModel;

            int loc = 0;
            double level = 0;
            double hLevel = 0;

            // Layout "0" gives one 200-wide column per page, centred at PageIndex*200-100; for
            // example, PageIndex 5 in a 600-wide viewer gives 900-300=600. A result of zero or
            // less leaves the offset unchanged.
            if (MainViewModel.MainModel.PagesLayout == "0") // single page
            {
                loc = nv.CurrentPageModel.PageIndex; // PageIndex from 1
                const int hLength = 200;
                
                double columnCenter = loc * hLength - 100;
                double viewerCenter = pageScrollViewer.ActualWidth / 2;
                level = columnCenter - viewerCenter;

                if (level > 0)	pageScrollViewer.ScrollToHorizontalOffset(level);
            }
            else // double page
            {
                int index = 0; // index from 0
                int iPage = 0;

                bool found = false;
                // Searches by PageID: the article index picks the column and the page index picks
                // the row. With no match, index ends equal to the article count, one column past
                // the last.
                for (index = 0; index < nv.DisplayingArticleViewModel.Count; index++)
                {
                    ArticleViewModel articleItem = nv.DisplayingArticleViewModel[index];
                    for (iPage = 0; iPage < articleItem.PageList.Count; iPage++)
                    {
                        PageModel loopPage = articleItem.PageList[iPage];
                        if (loopPage.PageID == nv.CurrentPageModel.PageID)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found)
                        break;
                }

                loc = index + 1; // loc from 1, not ID
                int pageLoc = iPage + 1;

                const int hLength = 200;

                double columnCenter = loc * hLength - 100;
                double viewerCenter = pageScrollViewer.ActualWidth / 2;

                // Before layout ActualWidth is 0, so the horizontal target falls back to 0.
                if (pageScrollViewer.ActualWidth != 0)
                {
                    level = columnCenter - viewerCenter;
                }
                else
                {
                    level = 0;
                }

                // Integer arithmetic runs before the result becomes a double; for the second page,
                // horizontal gives 200*768/1024=150 and vertical gives 200*1024/768=266,
                // truncated.
                if (nv.CurrentDirection == EnumDirection.Horizontal)
                    hLevel = (pageLoc - 1) * hLength * 768 / 1024;
                else
                    hLevel = (pageLoc - 1) * hLength * 1024 / 768;


                if (level > 0)
                    pageScrollViewer.ScrollToHorizontalOffset(level);
                else
                    pageScrollViewer.ScrollToHorizontalOffset(0);

                pageScrollViewer.ScrollToVerticalOffset(hLevel);
            }
		}

		#endregion

		private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)  
        {
            #region IMAGE
			// A thumbnail click hides the navigator, then selects the page stored in the Image's
			// Tag; marking it handled stops the routed event reaching ordinary handlers further
			// up.
			if (sender is Image)
			{
				PageModel pm = (sender as Image).Tag as PageModel;
				(this.DataContext as NavigtionViewModel).HideNavigator();
				(this.DataContext as NavigtionViewModel).SelectedPage(pm);
				e.Handled = true;
			}
            #endregion
			
            #region ITEMSCONTROL
			if (sender is ItemsControl)
			{
				FrameworkElement fe = (FrameworkElement)sender;
				mousePosition = e.GetPosition(null);
				if (fe != null)
				{
					// Capture keeps move and up events coming here while the pointer leaves the
					// element during a drag.
					fe.CaptureMouse();
					fe.Cursor = Cursors.Hand;
					IsTracking = true;
				}
            }
            #endregion
		}

        private void MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region IMAGE
            if (sender is Image)
            {
                e.Handled = true;
            }
            #endregion

            #region ITEMSCONTROL
			if (sender is ItemsControl)
			{
				FrameworkElement fe = (FrameworkElement)sender;
				fe.ReleaseMouseCapture();
				IsTracking = false;
				this.mousePosition.X = this.mousePosition.Y = 0;
				fe.Cursor = null;
            }
            #endregion
		}

        private void MouseMove(object sender, MouseEventArgs e)
        {
            #region IMAGE
			if (sender is Image)
			{
				e.Handled = true;
			}
            #endregion

            #region ITEMSCONTROL
			if (sender is ItemsControl)
			{
				if (IsTracking)
				{
					IsMoving = true;
					// Offsets move against the pointer delta, so dragging 30 pixels right lowers
					// the horizontal offset by 30.
					double deltaX = e.GetPosition(null).X - this.mousePosition.X;
					double deltaY = e.GetPosition(null).Y - this.mousePosition.Y;
					double offsetX = this.pageScrollViewer.HorizontalOffset - deltaX;
					double offsetY = this.pageScrollViewer.VerticalOffset - deltaY;
					this.pageScrollViewer.ScrollToHorizontalOffset(offsetX);
					this.pageScrollViewer.ScrollToVerticalOffset(offsetY);
					this.mousePosition = e.GetPosition(null);
					IsMoving = true;
				}
            }
            #endregion
		}

		private void PART_ScrollContentPresenter_MouseWheel(object sender, MouseWheelEventArgs e)
		{
		}
	}


}
