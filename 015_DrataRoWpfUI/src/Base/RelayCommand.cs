using System;
using System.Windows.Input;

namespace DrataRo
{
    /// <summary>
    /// Command that runs an action; executable always, or while the given predicate holds.
    /// CanExecuteChanged is raised by OnCanExecuteChanged.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        /// <summary>
        /// Raised by OnCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// A command that can always execute.
        /// </summary>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// A command that can execute while canExecute returns true (always when it is null).
        /// </summary>
        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// True when there is no predicate or it holds for the parameter.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Runs the action with the parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Tells bound controls to ask CanExecute again.
        /// </summary>
        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Command whose CanExecuteChanged follows WPF's CommandManager.RequerySuggested, so bound
    /// controls re-check CanExecute after user input without an explicit raise.
    /// </summary>
    public class RelayCommandWithRS : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        /// <summary>
        /// A command that can always execute.
        /// </summary>
        public RelayCommandWithRS(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// A command that can execute while canExecute returns true (always when it is null).
        /// </summary>
        public RelayCommandWithRS(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// Handlers are attached to CommandManager.RequerySuggested.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// True when there is no predicate or it holds for the parameter.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Runs the action with the parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
