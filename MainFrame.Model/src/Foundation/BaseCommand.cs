/*
 * Base for commands: CanExecute returns true unless a subclass overrides it, and each subclass
 * supplies Execute.
 */
using System;
using System.Windows.Input;

namespace MainFrame.Foundation
{
    public abstract class BaseCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);

    }
}
