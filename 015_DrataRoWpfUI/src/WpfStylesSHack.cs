namespace DrataRo.Wpf.UI
{
    /// <summary>
    /// Creating one makes sure this library is loaded before a view that uses it parses its XAML.
    /// </summary>
    public class WpfStylesSHack
    {
        /// <summary>
        /// Does nothing beyond loading the assembly.
        /// </summary>
        public WpfStylesSHack()
        {
        }
    }
}
