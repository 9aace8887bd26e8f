/*
 * Command that passes its parameter to a delegate given at construction and, as BaseCommand
 * allows, can always execute.
 */
using System;

namespace MainFrame.Foundation
{
    public class RelayCommand : BaseCommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public override void Execute(object parameter)
        {
            // A null delegate makes Execute do nothing.
            if (_execute != null)
                _execute(parameter);
        }
    }
}
