using System.Windows;

namespace DrataRo.CommonControls.UI.DialogService
{
    /// <summary>
    /// What the user answered in a message dialog; OK and Ok are the same value under two names.
    /// Error marks a message as an error when passed to ShowOkDialog.
    /// </summary>
    public enum MessageDialogResult
    {
        OK,
        Ok = OK,
        Yes,
        No,
        Cancel,
        Error
    }

    /// <summary>
    /// Shows message dialogs and returns the user's answer.
    /// </summary>
    public interface IMessageDialogService
    {
        /// <summary>
        /// Shows a message with an OK button; kind Error shows it as an error.
        /// </summary>
        MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult kind = MessageDialogResult.OK);

        /// <summary>
        /// Asks a yes/no question; defaultResult is the preselected answer.
        /// </summary>
        MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes);

        /// <summary>
        /// Asks a yes/no/cancel question; defaultResult is the preselected answer.
        /// </summary>
        MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes);
    }

    /// <summary>
    /// Message dialogs shown as WPF message boxes.
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        /// <summary>
        /// Shows a message with an OK button; kind Error shows it as an error.
        /// </summary>
        public MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult kind = MessageDialogResult.OK)
        {
            MessageBoxImage image = kind == MessageDialogResult.Error ? MessageBoxImage.Error : MessageBoxImage.Information;
            MessageBox.Show(text, title, MessageBoxButton.OK, image);
            return MessageDialogResult.OK;
        }

        /// <summary>
        /// Asks a yes/no question; defaultResult is the preselected answer.
        /// </summary>
        public MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes)
        {
            return Ask(title, text, MessageBoxButton.YesNo, defaultResult);
        }

        /// <summary>
        /// Asks a yes/no/cancel question; defaultResult is the preselected answer.
        /// </summary>
        public MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes)
        {
            return Ask(title, text, MessageBoxButton.YesNoCancel, defaultResult);
        }

        private static MessageDialogResult Ask(string title, string text, MessageBoxButton buttons, MessageDialogResult defaultResult)
        {
            MessageBoxResult preselected = defaultResult == MessageDialogResult.No ? MessageBoxResult.No
                : defaultResult == MessageDialogResult.Cancel && buttons == MessageBoxButton.YesNoCancel ? MessageBoxResult.Cancel
                : MessageBoxResult.Yes;
            switch (MessageBox.Show(text, title, buttons, MessageBoxImage.Question, preselected))
            {
                case MessageBoxResult.Yes:
                    return MessageDialogResult.Yes;
                case MessageBoxResult.No:
                    return MessageDialogResult.No;
                default:
                    // Closing the box without an answer counts as No when there is no Cancel.
                    return buttons == MessageBoxButton.YesNoCancel ? MessageDialogResult.Cancel : MessageDialogResult.No;
            }
        }
    }
}
