/*
 * Wraps an ICommand with a display name and two change-notifying flags, Enable and IsChecked, so a
 * view can bind a button or menu item to one object. The constructor requires a non-null command,
 * and each flag raises PropertyChanged only when its value really changes.
 */
using System;
using System.Windows.Input;
using MainFrame.Foundation;

namespace MainFrame.ViewModel
{
    public class CommandViewModel : BaseViewModel
    {
        private bool _enable;
        private bool _isChecked;

        public ICommand Command { get; set; }

        public virtual string DisplayName
        {
            get; protected set;
        }
        public bool Enable { get { return _enable; }
            set
            {
                if (value == _enable)
                {
                    return;
                }
                _enable = value;
                OnPropertyChanged("Enable");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (value == _isChecked)
                {
                    return;
                }
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// Enable starts true and raises a notification here, since the field defaults to false;
        /// IsChecked is already false, so assigning it raises nothing.
        /// </summary>
        public CommandViewModel(string displayName, ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            DisplayName = displayName;
            Command = command;
            Enable = true;
            IsChecked = false;
        }
    }
}
