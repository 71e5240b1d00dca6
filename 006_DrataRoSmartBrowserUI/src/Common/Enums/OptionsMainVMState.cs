namespace DrataRo.SmartBrowser.UI.Common.Enums
{
    /// <summary>
    /// Whether the options screen is creating or connecting a library (New) or working on the
    /// configured ones (Edit).
    /// </summary>
    public enum OptionsMainVMState
    {
        /// <summary>
        /// Working on the configured libraries.
        /// </summary>
        Edit,

        /// <summary>
        /// Creating or connecting a library.
        /// </summary>
        New
    }
}
