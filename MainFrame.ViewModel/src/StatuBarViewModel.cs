/*
 * Holds the status bar's visibility and the checked state of its move, switch and endorse buttons
 * for binding. Each setter raises PropertyChanged only when the value actually changes. The three
 * button flags are independent of each other and of Visibility, and nothing here enforces that
 * only one button is checked.
 */
using System.Windows;
using MainFrame.Foundation;

namespace MainFrame.ViewModel
{
    public class StatuBarViewModel:BaseViewModel
    {
        private Visibility _visibility;

        public StatuBarViewModel()
        {
            // The bar starts hidden; Collapsed differs from the enum default Visible, so this
            // assignment raises a notification.
            Visibility = Visibility.Collapsed;
        }

        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                if (value == _visibility)
                {
                    return;
                }
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        private bool _moveBtnChecked;
        /// <summary>
        /// Starts false, like the other two button flags, because no constructor sets it.
        /// </summary>
        public bool MoveBtnChecked
        {
            get { return _moveBtnChecked; }
            set
            {
                if (value == _moveBtnChecked)
                {
                    return;
                }
                _moveBtnChecked = value;
                OnPropertyChanged("MoveBtnChecked");
            }
        }

        private bool _switchBtnChecked;
        public bool SwitchBtnChecked
        {
            get { return _switchBtnChecked; }
            set
            {
                if (value == _switchBtnChecked)
                {
                    return;
                }
                _switchBtnChecked = value;
                OnPropertyChanged("SwitchBtnChecked");
            }
        }

        private bool _endorseBtnChecked;
        public bool EndorseBtnChecked
        {
            get { return _endorseBtnChecked; }
            set
            {
                if (value == _endorseBtnChecked)
                {
                    return;
                }
                _endorseBtnChecked = value;
                OnPropertyChanged("EndorseBtnChecked");
            }
        }
    }
}
