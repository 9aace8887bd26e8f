using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MainFrame.Foundation;
using MainFrame.Service.CustomEventArgs;

namespace MainFrame.ViewModel
{
    public class SysToolViewModel : BaseViewModel
    {
        private bool _enable;
        private ReadOnlyCollection<CommandViewModel> _commands;

        /// <summary>The toolbar takes clicks only while a package is open</summary>
        public bool Enable
        {
            get { return _enable; }
            set
            {
                if (value == _enable)
                    return;
                _enable = value;
                OnPropertyChanged("Enable");
            }
        }

        /// <summary>
        /// The toolbar commands, in this order: Home, PageNavigation, Undo, Redo, Reverse, Help, Exit
        /// </summary>
        public ReadOnlyCollection<CommandViewModel> Commands
        {
            get
            {
                if (_commands == null)
                {
                    List<CommandViewModel> commands = this.CreateCommands();
                    _commands = new ReadOnlyCollection<CommandViewModel>(commands);
                }
                return _commands;
            }
        }

        public event EventHandler navigationCheckedEvent;
        public event EventHandler returnToWelcomeEvent;
        public event EventHandler helpEvent;
        public event EventHandler undoClickedEvent;
        public event EventHandler redoClickedEvent;
        public event EventHandler reverseScreenClickedEvent;
        public event EventHandler zoomInEvent;
        public event EventHandler zoomOutEvent;
        public event EventHandler exitAppEvent;

        private List<CommandViewModel> CreateCommands()
        {
            return new List<CommandViewModel>
                {
                    new CommandViewModel("Home", new RelayCommand(param => this.RaiseEvent(this.returnToWelcomeEvent))),
                    new CommandViewModel("PageNavigation", new RelayCommand(param => this.OnPageNavigation())),
                    new CommandViewModel("Undo", new RelayCommand(param => this.RaiseEvent(this.undoClickedEvent))),
                    new CommandViewModel("Redo", new RelayCommand(param => this.RaiseEvent(this.redoClickedEvent))),
                    new CommandViewModel("Reverse", new RelayCommand(param => this.OnReverseScreen())),
                    new CommandViewModel("Help", new RelayCommand(param => this.RaiseEvent(this.helpEvent))),
                    new CommandViewModel("Exit", new RelayCommand(param => this.RaiseEvent(this.exitAppEvent)))
                };
        }

        /// <summary>Copies the state sent for a toolbar entry onto the entry of the same name</summary>
        public void OnUpdateToolBarState(object sender, UpdateSysBarStateEventArgs e)
        {
            CommandViewModel command = this.GetCommand(e.Command.DisplayName);
            if (command != null)
            {
                command.Enable = e.Command.Enable;
                command.IsChecked = e.Command.IsChecked;
            }
        }

        /// <summary>The navigator toggle runs this after it has changed IsChecked</summary>
        private void OnPageNavigation()
        {
            if (this.GetCommand("PageNavigation").IsChecked)
            {
                this.RaiseEvent(this.navigationCheckedEvent);
            }
        }

        /// <summary>Screen reversal is only offered when PageDirection is "2", as on Ctrl+R</summary>
        private void OnReverseScreen()
        {
            if (MainViewModel.MainModel.PageDirection == "2")
            {
                this.RaiseEvent(this.reverseScreenClickedEvent);
            }
        }

        private CommandViewModel GetCommand(string displayName)
        {
            foreach (CommandViewModel command in this.Commands)
            {
                if (command.DisplayName == displayName)
                    return command;
            }
            return null;
        }
    }
}
