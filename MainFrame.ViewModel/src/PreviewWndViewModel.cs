/*
 * Holds the state of a preview window: image paths for the background, endorsement and thumbnail,
 * and a preview border kept as four values that are fractions of the image size. ViewAreaRect is
 * derived from these, multiplying each fraction by ImageRect's width or height. Every setter that
 * changes the border or ImageRect recomputes it before raising its own notification.
 * UpdatePreviewBorderRect feeds a new border in, and moves of the preview are passed on to the
 * linked WorkSpaceViewModel.
 */
using System.Windows;
using MainFrame.Foundation;

namespace MainFrame.ViewModel
{
    public class PreviewWndViewModel : BaseViewModel
    {
        private double _previewRectLeft;
        private double _previewRectTop;
        private double _previewRectWidth;
        private double _previewRectHeight;
        private string _backgroudImage;
        private string _endorseImage;
        private string _thumbImage;
        private Rect _imageRect;
        private Rect _viewAreaRect;

        /// <summary>
        /// Must be assigned before UpdatePreviewRectMoveLength is called, since that method calls
        /// into it without a null check.
        /// </summary>
        public WorkSpaceViewModel WorkSpaceViewModel
        {
            get;
            set;
        }

        public double PreviewRectLeft
        {
            get { return _previewRectLeft; }
            set
            {
                if (value == _previewRectLeft)
                {
                    return;
                }
                _previewRectLeft = value;
                // Left 0.25, Top 0.1, Width 0.5 and Height 0.4 on an 800×600 image give a view
                // area at (200, 60) sized 400×240. A negative width or height fraction makes the
                // Rect constructor throw.
                ViewAreaRect = new Rect(PreviewRectLeft*ImageRect.Width, PreviewRectTop*ImageRect.Height, PreviewRectWidth*ImageRect.Width, PreviewRectHeight*ImageRect.Height);               
                OnPropertyChanged("PreviewRectLeft");
            }
        }

        public double PreviewRectTop
        {
            get { return _previewRectTop; }
            set
            {
                if (value == _previewRectTop)
                {
                    return;
                }
                _previewRectTop = value;
                ViewAreaRect = new Rect(PreviewRectLeft*ImageRect.Width, PreviewRectTop*ImageRect.Height, PreviewRectWidth*ImageRect.Width, PreviewRectHeight*ImageRect.Height);
                OnPropertyChanged("PreviewRectTop");
            }
        }

        public double PreviewRectWidth
        {
            get { return _previewRectWidth; }
            set
            {
                if (value == _previewRectWidth)
                {
                    return;
                }
                _previewRectWidth = value;
                ViewAreaRect = new Rect(PreviewRectLeft*ImageRect.Width, PreviewRectTop*ImageRect.Height, PreviewRectWidth*ImageRect.Width, PreviewRectHeight*ImageRect.Height);
                OnPropertyChanged("PreviewRectWidth");
            }
        }

        public double PreviewRectHeight
        {
            get { return _previewRectHeight; }
            set
            {
                if (value == _previewRectHeight)
                {
                    return;
                }
                _previewRectHeight = value;
                ViewAreaRect = new Rect(PreviewRectLeft*ImageRect.Width, PreviewRectTop*ImageRect.Height, PreviewRectWidth*ImageRect.Width, PreviewRectHeight*ImageRect.Height);
                OnPropertyChanged("PreviewRectHeight");
            }
        }

        public string BackgroudImage
        {
            get { return _backgroudImage; }
            set
            {
                if (value == _backgroudImage)
                {
                    return;
                }
                _backgroudImage = value;
                OnPropertyChanged("BackgroudImage");
            }
        }

        public string EndorseImage
        {
            get { return _endorseImage; }
            set
            {
                if (value == _endorseImage)
                {
                    return;
                }
                _endorseImage = value;
                OnPropertyChanged("EndorseImage");
            }
        }

        public string ThumbImage
        {
            get { return _thumbImage; }
            set
            {
                if (value == _thumbImage)
                {
                    return;
                }
                _thumbImage = value;
                OnPropertyChanged("ThumbImage");
            }
        }

        /// <summary>
        /// Only the width and height of this rect enter the view area calculation; its position is
        /// ignored.
        /// </summary>
        public Rect ImageRect
        {
            get { return _imageRect; }
            set
            {
                // Rect equality compares position and size, so assigning an identical rect skips
                // both the recalculation and the notification.
                if (value == _imageRect)
                {
                    return;
                }
                _imageRect = value;
                ViewAreaRect = new Rect(PreviewRectLeft*ImageRect.Width, PreviewRectTop*ImageRect.Height, PreviewRectWidth*ImageRect.Width, PreviewRectHeight*ImageRect.Height);
                OnPropertyChanged("ImageRect");
            }
        }

        public Rect ViewAreaRect
        {
            get { return _viewAreaRect; }
            set
            {
                // Because every border setter reassigns this, a value equal to the current one is
                // dropped here and causes no extra notification.
                if (value == _viewAreaRect)
                {
                    return;
                }
                _viewAreaRect = value;
                OnPropertyChanged("ViewAreaRect");
            }
        }

        /// <summary>
        /// Assigns the four border values one at a time, so ViewAreaRect can be recomputed and
        /// announced up to four times, with intermediate mixes of old and new fractions. Values
        /// that are unchanged are skipped by their setters.
        /// </summary>
        public void UpdatePreviewBorderRect(Rect rect)
        {
            PreviewRectLeft = rect.Left;
            PreviewRectTop = rect.Top;
            PreviewRectWidth = rect.Width;
            PreviewRectHeight = rect.Height;
        }

        /// <summary>
        /// Does not touch this model's own border; the move and size vectors go straight to the
        /// workspace, which updates the page transform.
        /// </summary>
        public void UpdatePreviewRectMoveLength( Vector moveVec, Vector sizeVec)
        {
            WorkSpaceViewModel.UpdatePageTransform(moveVec, sizeVec);
        }
    }
}
