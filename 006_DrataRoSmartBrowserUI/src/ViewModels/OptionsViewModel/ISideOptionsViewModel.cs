using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// Options view model
    /// </summary>
    public class ISideOptionsViewModel : ViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ISideOptionsViewModel"/> class.
        /// </summary>
        public ISideOptionsViewModel()
        {
        }
    }
}
