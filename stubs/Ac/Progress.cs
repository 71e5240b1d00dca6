// Stand-in for the maker's progress bar library (Ac.ProgressBar): there is no window, so it keeps only
// whether the progress shows; with no cancel button to press, the user never cancels.
namespace Ac.ProgressBar
{
    public static class Progress
    {
        public static bool IsShown { get; private set; }
        public static bool Canceled { get; }

        public static void Show(string message, bool isIndeterminate)
        {
            IsShown = true;
        }

        public static void Hide(bool force)
        {
            IsShown = false;
        }

        public static void ShowCancelButton()
        {
        }

        public static void HideCancelButton()
        {
        }

        public static void SetComment(string comment)
        {
        }

        public static void Init(int maximum)
        {
        }

        public static void Next()
        {
        }

        public static void Marquee()
        {
        }

        /// <summary>
        /// There is no window to raise.
        /// </summary>
        public static void BringToFront()
        {
        }
    }
}
