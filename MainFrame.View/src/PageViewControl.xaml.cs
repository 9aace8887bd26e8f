using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CustomControls.Common.CustomEventArgs;
using CustomControls.Hylnk;
using CustomControls.Map;
using CustomControls.Panor;
using CustomControls.Quiz;
using MainFrame.Model;
using MainFrame.Service.CustomEventArgs;
using MainFrame.ViewModel;
using Model.ComponentModel;

namespace MainFrame.View
{
    /// <summary>
    /// Interaction logic for PageViewControl.xaml: the page image at PageScale and PageTransform,
    /// the page's components and hot areas over it, and the page's background music.
    /// </summary>
    public partial class PageViewControl : UserControl
    {
        public event EventHandler<ShowControlHostInWindowEventArgs> showControlHostInWindowEvent;

        /// <summary>
        /// The background music is off until the settings toggle turns it on.
        /// </summary>
        private bool bgMusicStopped = true;
        private bool bgMusicLoop;

        public PageViewControl()
        {
            InitializeComponent();
        }

        private WorkSpaceViewModel WorkSpaceViewModel
        {
            get { return this.DataContext as WorkSpaceViewModel; }
        }

        /// <summary>
        /// The visible part of the page, as fractions of the page, goes to the preview window.
        /// </summary>
        public void OnInitRectLocation(object sender, EventArgs e)
        {
            Rect pageRect = GetPageRect();
            Rect visibleRect = Rect.Intersect(pageRect, new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            if (visibleRect.IsEmpty)
            {
                return;
            }
            this.WorkSpaceViewModel.UpdatePreviewLocation(new Rect((visibleRect.Left - pageRect.Left) / pageRect.Width, (visibleRect.Top - pageRect.Top) / pageRect.Height,
                visibleRect.Width / pageRect.Width, visibleRect.Height / pageRect.Height));
        }

        /// <summary>
        /// Places the new page's components (PANOR, MAP, HYLNK, QUIZ) and its hot areas that lead
        /// to a page, and starts the page's background music.
        /// </summary>
        public void OnGetControlList(object sender, GetControlListEventArgs e)
        {
            this.controlCanvas.Children.Clear();
            BitmapSource pageSource = this.pageImage.Source as BitmapSource;
            if (pageSource != null)
            {
                this.controlCanvas.Width = pageSource.PixelWidth;
                this.controlCanvas.Height = pageSource.PixelHeight;
            }

            int dpi = MainViewModel.MainModel.Resolution;
            string resPath = MainViewModel.ExtendModel.AbsolutePluginResPath ? string.Empty : MainViewModel.MagazineFullPath + "\\JournalData\\";
            if (e.ControlList != null)
            {
                foreach (string exfcPath in e.ControlList)
                {
                    // The exfc is decoded into a copy beside it, read and the copy deleted, as the
                    // page-image generator does. A component that can't be read is logged and
                    // skipped; the others are still shown.
                    string decodeExfcPath = exfcPath + ".bak";
                    global::Service.EnDecode.ExfcDecode(exfcPath, decodeExfcPath, MainViewModel.ExtendModel.EncryptedExfc);
                    CommonBaseModel model;
                    try
                    {
                        model = new global::Service.XMLParser().GenerateModelObj(decodeExfcPath);
                    }
                    catch (Exception ex)
                    {
                        MainFrame.Service.Helper.WriteFPCViewerlog("Component not read [" + exfcPath + "]: " + ex.Message);
                        continue;
                    }
                    finally
                    {
                        File.Delete(decodeExfcPath);
                    }

                    FrameworkElement view = null;
                    if (model is PanorModel)
                    {
                        PanorModel panor = model as PanorModel;
                        view = new PanorView(resPath + (panor.Image_Loc ?? panor.Image_List[0].Image_Loc));
                    }
                    if (model is MapModel)
                    {
                        MapModel map = model as MapModel;
                        view = new MapView(map.Annotation_Text, map.Center_Latitude, map.Center_Longitude, map.Region_Size_In_KM);
                    }
                    if (model is HylnkModel)
                    {
                        HylnkModel hylnk = model as HylnkModel;
                        view = new HylnkView(hylnk.Local_File ? resPath + hylnk.URL : (hylnk.URL.StartsWith("http") ? hylnk.URL : "http://" + hylnk.URL));
                    }
                    if (model is QuizModel)
                    {
                        view = new QuizView(resPath + (model as QuizModel).Index_Loc);
                    }
                    if (view != null)
                    {
                        AddHotArea(global::Service.ServiceFun.BoundBox2PixelRect(model.Bound_Box, dpi), view);
                    }
                }
            }

            // Hot areas of the page XML that name a page ID lead to that page.
            PageModel pageModel = this.WorkSpaceViewModel.CurrentPageModel;
            if (pageModel.PageXmlPath != null)
            {
                PageXmlModel pageXml = new global::Service.PlistParser.PlistSerializer().Deserialize(pageModel.PageXmlPath, typeof(PageXmlModel)) as PageXmlModel;
                if (pageXml != null && pageXml.LinkArray != null)
                {
                    foreach (LinkModel link in pageXml.LinkArray)
                    {
                        int pageID;
                        if (int.TryParse(link.HotAreaInfo, out pageID))
                        {
                            AddHotArea(global::Service.ServiceFun.BoundBox2PixelRect(link.HotAreaBoundBox, dpi), pageID);
                        }
                    }
                }
            }

            PlayBGMusic(pageModel.BGMusicNameInPages, pageModel.BGMusicPlayLoop);
        }

        /// <summary>
        /// A transparent area over the page: a click shows the component view in the pop-up host,
        /// or goes to the page ID.
        /// </summary>
        private void AddHotArea(Rect rect, object target)
        {
            Border hotArea = new Border();
            hotArea.Background = Brushes.Transparent;
            hotArea.Cursor = Cursors.Hand;
            hotArea.Width = rect.Width;
            hotArea.Height = rect.Height;
            hotArea.Tag = target;
            Canvas.SetLeft(hotArea, rect.Left);
            Canvas.SetTop(hotArea, rect.Top);
            hotArea.MouseLeftButtonUp += this.HotArea_MouseLeftButtonUp;
            this.controlCanvas.Children.Add(hotArea);
        }

        private void HotArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            object target = (sender as Border).Tag;
            if (target is int)
            {
                this.WorkSpaceViewModel.GoToPageID((int)target);
            }
            else if (this.showControlHostInWindowEvent != null)
            {
                this.showControlHostInWindowEvent(this, new ShowControlHostInWindowEventArgs(target));
            }
            e.Handled = true;
        }

        /// <summary>
        /// Pans the page: a move of the preview frame, scaled from the frame to the visible part of
        /// the page, moves the page the other way.
        /// </summary>
        public void OnUpdatePageLocation(object sender, UpdatePageLocationEventArgs e)
        {
            Rect visibleRect = Rect.Intersect(GetPageRect(), new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            if (visibleRect.IsEmpty)
            {
                return;
            }
            this.WorkSpaceViewModel.PageTransformX -= e.MoveVec.X * visibleRect.Width / e.SizeVec.X;
            this.WorkSpaceViewModel.PageTransformY -= e.MoveVec.Y * visibleRect.Height / e.SizeVec.Y;
        }

        /// <summary>
        /// Other media pauses the background music while it plays; the music goes on afterwards
        /// unless it has been turned off.
        /// </summary>
        public void OnControlBGMusicByOtherMusic(object sender, ControlBGMusicEventArgs e)
        {
            if (e.IsPlaying)
            {
                this.bgMusic.Pause();
            }
            else if (!this.bgMusicStopped && this.bgMusic.Source != null)
            {
                this.bgMusic.Play();
            }
        }

        public void MovePageOutScreen()
        {
            this.outScreenTransform.X = -this.ActualWidth;
        }

        public void MovePageBackToScreen()
        {
            this.outScreenTransform.X = 0;
        }

        /// <summary>
        /// Removes the page's components and hot areas and stops its music.
        /// </summary>
        public void UnloadControl()
        {
            this.controlCanvas.Children.Clear();
            this.bgMusic.Stop();
            this.bgMusic.Source = null;
        }

        public void ControlBGMusic(bool stop)
        {
            this.bgMusicStopped = stop;
            if (stop)
            {
                this.bgMusic.Stop();
            }
            else if (this.bgMusic.Source != null)
            {
                this.bgMusic.Play();
            }
        }

        public void ControlEndorse(bool hide)
        {
            this.WorkSpaceViewModel.EndorseImageVisibility = hide ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Keeps the music running when the next page has the same one.
        /// </summary>
        private void PlayBGMusic(string musicPath, bool loop)
        {
            this.bgMusicLoop = loop;
            Uri source = (musicPath == null) ? null : new Uri(musicPath);
            if (source == this.bgMusic.Source)
            {
                return;
            }
            this.bgMusic.Stop();
            this.bgMusic.Source = source;
            if (source != null && !this.bgMusicStopped)
            {
                this.bgMusic.Play();
            }
        }

        private void BGMusic_MediaEnded(object sender, RoutedEventArgs e)
        {
            if (this.bgMusicLoop)
            {
                this.bgMusic.Position = TimeSpan.Zero;
                this.bgMusic.Play();
            }
        }

        /// <summary>
        /// The page's bounds in this control, after PageScale and PageTransform.
        /// </summary>
        private Rect GetPageRect()
        {
            return this.pageGrid.TransformToAncestor(this).TransformBounds(new Rect(0, 0, this.pageGrid.ActualWidth, this.pageGrid.ActualHeight));
        }
    }
}
