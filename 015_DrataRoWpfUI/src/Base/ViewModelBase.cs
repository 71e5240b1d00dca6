using System;

namespace DrataRo
{
    /// <summary>
    /// The outcome a view model reports when its dialog is confirmed.
    /// </summary>
    public enum ViewModelResult
    {
        Ok,
        Cancel
    }

    /// <summary>
    /// Base of dialog view models: the view calls ViewLoaded once, asks CanClose before closing, and
    /// closes itself with the given dialog result when the view model raises Close.
    /// </summary>
    public class ViewModelBase : BindableBase
    {
        private ViewModelResult _vmResult = ViewModelResult.Cancel;

        /// <summary>
        /// Raised by CloseView with the dialog result the view should close with.
        /// </summary>
        public event Action<bool> Close;

        /// <summary>
        /// Ok after CloseView(true), Cancel after CloseView(false) and before any close.
        /// </summary>
        public ViewModelResult VmResult
        {
            get => _vmResult;
            protected set => SetProperty(ref _vmResult, value);
        }

        /// <summary>
        /// Called once by the view when it has loaded. Does nothing by default.
        /// </summary>
        public virtual void ViewLoaded()
        {
        }

        /// <summary>
        /// Asked by the view before it closes; false keeps the view open. True by default.
        /// </summary>
        public virtual bool CanClose(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Records the result and asks the view to close with it.
        /// </summary>
        public void CloseView(bool result)
        {
            VmResult = result ? ViewModelResult.Ok : ViewModelResult.Cancel;
            Close?.Invoke(result);
        }
    }
}
