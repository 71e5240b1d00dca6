using AcProgress = Ac.ProgressBar.Progress;

namespace DrataRo.CommonControls.UI.Progress
{
    /// <summary>
    /// A progress window for long tasks: a message, a comment, a step count or a running marquee,
    /// and a cancel button the user can press.
    /// </summary>
    public interface IProgressDialogService
    {
        /// <summary>
        /// Shows the window again with its last message.
        /// </summary>
        void Show();

        /// <summary>
        /// Shows the window with the message; isIndeterminate shows a marquee instead of steps.
        /// </summary>
        void Show(string message, bool isIndeterminate);

        /// <summary>
        /// Hides the window.
        /// </summary>
        void Hide();

        /// <summary>
        /// Hides the window; force closes it even while it is busy.
        /// </summary>
        void Hide(bool force);

        /// <summary>
        /// Puts the window in front of the others.
        /// </summary>
        void BringToFront();

        /// <summary>
        /// Switches to the running marquee.
        /// </summary>
        void ProgressMargue();

        /// <summary>
        /// Shows the cancel button.
        /// </summary>
        void ShowCancelButton();

        /// <summary>
        /// True while the window is shown.
        /// </summary>
        bool IsShown();

        /// <summary>
        /// True when the user pressed cancel since the window was shown.
        /// </summary>
        bool WasTerminatedByUser();

        /// <summary>
        /// Sets the line shown under the message.
        /// </summary>
        void SetComment(string comment);

        /// <summary>
        /// Switches to steps: count steps, none done yet.
        /// </summary>
        void ProgressInit(int count);

        /// <summary>
        /// Marks one more step done.
        /// </summary>
        void ProgressNext();
    }

    /// <summary>
    /// The progress window of the maker's progress bar library (Ac.ProgressBar).
    /// </summary>
    public class ProgressDialogService : IProgressDialogService
    {
        private string _message = "";
        private bool _isIndeterminate = true;

        /// <inheritdoc />
        public void Show()
        {
            AcProgress.Show(_message, _isIndeterminate);
        }

        /// <inheritdoc />
        public void Show(string message, bool isIndeterminate)
        {
            _message = message;
            _isIndeterminate = isIndeterminate;
            AcProgress.Show(message, isIndeterminate);
        }

        /// <inheritdoc />
        public void Hide()
        {
            AcProgress.Hide(false);
        }

        /// <inheritdoc />
        public void Hide(bool force)
        {
            AcProgress.Hide(force);
        }

        /// <inheritdoc />
        public void BringToFront()
        {
            AcProgress.BringToFront();
        }

        /// <inheritdoc />
        public void ProgressMargue()
        {
            _isIndeterminate = true;
            AcProgress.Marquee();
        }

        /// <inheritdoc />
        public void ShowCancelButton()
        {
            AcProgress.ShowCancelButton();
        }

        /// <inheritdoc />
        public bool IsShown()
        {
            return AcProgress.IsShown;
        }

        /// <inheritdoc />
        public bool WasTerminatedByUser()
        {
            return AcProgress.Canceled;
        }

        /// <inheritdoc />
        public void SetComment(string comment)
        {
            AcProgress.SetComment(comment);
        }

        /// <inheritdoc />
        public void ProgressInit(int count)
        {
            _isIndeterminate = false;
            AcProgress.Init(count);
        }

        /// <inheritdoc />
        public void ProgressNext()
        {
            AcProgress.Next();
        }
    }
}
