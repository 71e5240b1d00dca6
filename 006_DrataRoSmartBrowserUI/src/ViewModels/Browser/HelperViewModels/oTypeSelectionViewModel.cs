/*
 * Wraps one oType so its name, family name and family path can be bound for display, alongside a
 * selection flag that is set through BindableBase.SetProperty.
 */
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels
{
    public class oTypeSelectionViewModel : BindableBase
    {
        #region Constructors

        /// <summary>
        /// The type is stored as given; a null type is accepted, and then FamilyName, FamilyPath
        /// and Name all return null instead of throwing.
        /// </summary>
        public oTypeSelectionViewModel(oType type)
        {
            _type = type;
        }

        #endregion Constructors

        #region Fields

        private bool _isSelected;
        private oType _type;

        #endregion Fields

        #region Properties

        public string FamilyName => _type?.Family.FamilyName;

        public string FamilyPath => _type?.Family.Path;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public string Name => _type?.Name;

        public oType Type => _type;

        #endregion Properties
    }
}
