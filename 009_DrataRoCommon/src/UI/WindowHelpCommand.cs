using System.Windows;
using System.Windows.Input;
using Ac.Gui.Controls;

namespace DrataRo.Common.UI
{
    /// <summary>
    /// Gives a window a Help command (F1) that opens a help page.
    /// </summary>
    public static class WindowHelpCommand
    {
        /// <summary>
        /// F1 in the window opens helpUrl; a blank address adds nothing.
        /// </summary>
        public static void SetWindowHelpCommand(Window window, string helpUrl)
        {
            if (string.IsNullOrWhiteSpace(helpUrl))
            {
                return;
            }
            window.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (sender, e) =>
            {
                HttpLinkLauncher.OpenLink(helpUrl);
                e.Handled = true;
            }));
        }
    }
}
