// Stand-in for the maker's progress bar library (Ac.ProgressBar): holds the progress state only,
// with no window. Cancel is what the window's cancel button does when the user presses it.
namespace Ac.ProgressBar
{
    public static class Progress
    {
        public static bool IsShown { get; private set; }
        public static string Message { get; private set; }
        public static bool IsIndeterminate { get; private set; }
        public static bool CancelButtonVisible { get; private set; } = true;
        public static string Comment { get; private set; }
        public static int Maximum { get; private set; }
        public static int Value { get; private set; }
        public static bool Canceled { get; private set; }

        public static void Show(string message, bool isIndeterminate)
        {
            Message = message;
            IsIndeterminate = isIndeterminate;
            IsShown = true;
            Canceled = false;
        }

        public static void Hide(bool force)
        {
            IsShown = false;
        }

        public static void ShowCancelButton()
        {
            CancelButtonVisible = true;
        }

        public static void HideCancelButton()
        {
            CancelButtonVisible = false;
        }

        public static void SetComment(string comment)
        {
            Comment = comment;
        }

        /// <summary>
        /// Switches to steps: maximum steps, none done yet.
        /// </summary>
        public static void Init(int maximum)
        {
            Maximum = maximum;
            Value = 0;
            IsIndeterminate = false;
        }

        public static void Next()
        {
            if (Value < Maximum)
            {
                Value++;
            }
        }

        public static void Marquee()
        {
            IsIndeterminate = true;
        }

        /// <summary>
        /// There is no window to raise.
        /// </summary>
        public static void BringToFront()
        {
        }

        /// <summary>
        /// The user pressing the cancel button: counts only while the window and its button show.
        /// </summary>
        public static void Cancel()
        {
            if (IsShown && CancelButtonVisible)
            {
                Canceled = true;
            }
        }
    }
}
