/*
 * An empty view model that adds nothing to ViewModelBase.
 */
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class INavigationViewModel : ViewModelBase
    {
        public INavigationViewModel()
        {
        }
    }
}
