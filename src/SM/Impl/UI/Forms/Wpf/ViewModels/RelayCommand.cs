/*
 * Adapts two delegates to ICommand for WPF bindings; both are called without a null check, so
 * callers must pass both.
 */
using System;
using System.Windows.Input;

namespace SM.Impl.UI.Forms.Wpf.ViewModels
{
    public class RelayCommand : ICommand
    {
        private Predicate<object> _canExecute;
        private Action<object> _execute;

        public RelayCommand(Predicate<object> canExecute, Action<object> execute)
        {
            _canExecute = canExecute;
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Forwarding to CommandManager.RequerySuggested lets WPF re-query CanExecute when it
            // detects input or focus changes, without the command raising anything itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        
        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
