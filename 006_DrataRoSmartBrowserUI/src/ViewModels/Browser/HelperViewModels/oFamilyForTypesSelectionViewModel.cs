/*
 * Represents one family row in the type-selection dialog, owning one row view model per family
 * type plus a family-level tick. Ticking AllSelected copies the value to every type row. A type
 * row change recomputes AllSelected from all of them with _executeSelection cleared, so only the
 * family tick follows instead of overwriting the other types.
 */
namespace DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels {
    using System.Linq;
    using CollectionExtensions;
    using Models.FamilyLibrary;
    using Revit.WPFStyles.Collections;
    using Wpf.UI.Base;

    public class oFamilyForTypesSelectionViewModel : BindableBase {
        #region Fields

        private oFamily _family;
        private bool _isSelected;
        private bool _executeSelection;
        private bool _allSelected;
        private TrulyObservableCollection<oTypeSelectionViewModel> _familyTypes;

        #endregion    

        #region Properties

        public oFamily Family => _family;
        
        public string Name => _family?.FamilyName;

        public bool IsSelected {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool AllSelected {
            get => _allSelected;
            set {
                SetProperty(ref _allSelected, value);
                // The family row's tick, which the dialog's header follows.
                IsSelected = value;
                if (_executeSelection) {
                    FamilyTypes.ForEachExt(x => { x.IsSelected = value; });
                }
            }
        }

        public TrulyObservableCollection<oTypeSelectionViewModel> FamilyTypes {
            get => _familyTypes;
            set => SetProperty(ref _familyTypes, value);
        }

        #endregion

        #region Constructors

        public oFamilyForTypesSelectionViewModel(oFamily family) {
            // bool fields default to false, so this must be set for AllSelected to reach the type
            // rows.
            _executeSelection = true;
            
            try {
                _family = family;

                var converted = new System.Collections.Generic.List<oTypeSelectionViewModel>();
                // Each type gets a back-reference to its family before it is wrapped; a null
                // family or type list throws here, the catch swallows it and FamilyTypes stays
                // null.
                _family.Types.ForEach(t => {
                    t.Family = family;
                    converted.Add(new oTypeSelectionViewModel(t));
                });

                FamilyTypes = new TrulyObservableCollection<oTypeSelectionViewModel>(converted);
                FamilyTypes.ItemPropertyChanged += FamilyTypesOnItemPropertyChanged;
            }
            catch {
                // ignored
            }
        }

        private void FamilyTypesOnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            _executeSelection = false;
            // Example: with three types ticked, unticking one makes All false, so AllSelected and
            // IsSelected drop to false while the other two stay ticked.
            AllSelected = FamilyTypes.All(x => x.IsSelected);
            _executeSelection = true;
        }

        #endregion
    }
}
