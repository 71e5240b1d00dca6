// Stand-in for Prism.Core's Prism.Commands: a delegate-backed command. Files import the namespace.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Command that runs an action while an optional condition holds.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        /// <summary>
        /// Raised by RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Runs executeMethod while canExecuteMethod (when given) returns true.
        /// </summary>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// True when no condition was given or it holds.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecuteMethod == null || _canExecuteMethod();
        }

        /// <summary>
        /// Runs the action.
        /// </summary>
        public void Execute(object parameter)
        {
            _executeMethod();
        }

        /// <summary>
        /// Tells bound controls to ask CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
