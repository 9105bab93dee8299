/*
 * Wraps a parameterless delegate as an ICommand that can always execute. The parameter is ignored,
 * and CanExecuteChanged is never raised here because CanExecute always returns true.
 */
using System;
using System.Threading;
using System.Windows.Input;

namespace NorreZo.Utils.Mvvm
{
    public class SimpleCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;
        private readonly ThreadStart _method;

        public SimpleCommand(ThreadStart method)
        {
            if (method == null) throw new ArgumentNullException("method");
            _method = method;
        }

        public void Execute(object parameter)
        {
            _method();
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
