// Stand-in for the maker's progress bar library (Ac.ProgressBar): holds the progress state only,
// with no window.
namespace Ac.ProgressBar
{
    public static class Progress
    {
        public static bool IsShown { get; private set; }
        public static string Message { get; private set; }
        public static bool IsIndeterminate { get; private set; }
        public static bool CancelButtonVisible { get; private set; } = true;

        public static void Show(string message, bool isIndeterminate)
        {
            Message = message;
            IsIndeterminate = isIndeterminate;
            IsShown = true;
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
    }
}
