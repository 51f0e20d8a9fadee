// Replacement of the outside library AISS.XForms.Controls, written from its callers.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AISS.XForms.Controls.Mvvm
{
    /// <summary>
    /// A command over a handler. Unless doNotLock is set, it ignores executions while its
    /// previous one (sync or async) still runs, so a double tap runs the handler once.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;
        private readonly bool _doNotLock;
        private bool _isRunning;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
            : this(p => { execute(p); return Task.CompletedTask; }, canExecute, doNotLock)
        {
        }

        public RelayCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
        {
            _execute = execute;
            _canExecute = canExecute;
            _doNotLock = doNotLock;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) =>
            (_doNotLock || !_isRunning) && (_canExecute?.Invoke(Cast(parameter)) ?? true);

        public async void Execute(object parameter) => await ExecuteAsync(parameter);

        public async Task ExecuteAsync(object parameter)
        {
            if (!CanExecute(parameter))
                return;
            _isRunning = true;
            try
            {
                await _execute(Cast(parameter));
            }
            finally
            {
                _isRunning = false;
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        private static T Cast(object parameter) => parameter is T value ? value : default;
    }

    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null, bool doNotLock = false)
            : base(_ => execute(), canExecute == null ? null : _ => canExecute(), doNotLock)
        {
        }

        public RelayCommand(Func<Task> execute, Func<bool> canExecute = null, bool doNotLock = false)
            : base(_ => execute(), canExecute == null ? null : _ => canExecute(), doNotLock)
        {
        }
    }
}
