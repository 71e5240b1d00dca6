/*
 * Backs a dialog where the user ticks which families and family types to load, with a header tick
 * that selects or clears everything. The constructor sorts the incoming families and their types,
 * then wraps each family in a row view model that owns its own type rows. Selection flows both
 * ways: setting AllSelected pushes the value down to every family and type row, while any change a
 * family row reports recomputes AllSelected from the rows. During that recomputation
 * _executeSelection is cleared so the value is not pushed back down. LoadCommand and CancelCommand
 * both close the view and differ only in the flag they pass.
 */
namespace DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer {
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using CollectionExtensions;
    using Models.BrowserSettings;
    using Models.FamilyLibrary;
    using Revit.WPFStyles.Collections;
    using Utilities;
    using Utilities.Comparers;
    using Wpf.UI.Base;
    using HelperViewModels;

    public class SelectTypesForLoadViewModel : ViewModelBase {
        #region Fields

        private IList<oFamily> _families;
        private bool _allSelected;
        private TrulyObservableCollection<oFamilyForTypesSelectionViewModel> _familyTypes;
        private oFamilyForTypesSelectionViewModel _selectedType;

        #endregion

        #region Properties

        public bool AllSelected {
            get => _allSelected;
            set {
                SetProperty(ref _allSelected, value);
                // Skipped while FamilyTypesOnItemPropertyChanged recomputes the header, so
                // unticking one row does not tick or clear all the others.
                if (_executeSelection) {
                    FamilyTypes.ForEachExt(x => {
                        x.IsSelected = value;
                        x.FamilyTypes.ForEachExt(t => {
                            t.IsSelected = value;
                        });
                    });
                }
            }
        }

        public TrulyObservableCollection<oFamilyForTypesSelectionViewModel> FamilyTypes {
            get => _familyTypes;
            set => SetProperty(ref _familyTypes, value);
        }

        public oFamilyForTypesSelectionViewModel SelectedType {
            get => _selectedType;
            set => SetProperty(ref _selectedType, value);
        }

        public RelayCommandWithRS LoadCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        private bool _executeSelection = true;

        #endregion

        #region Constructors

        public SelectTypesForLoadViewModel(IList<oFamily> families) {
            // Sort families and types
            if (!CollectionUtils.IsEmptyIList(families)) {
                // If families is null or empty, _families stays null, so the loop in LoadTypes
                // throws, its catch swallows the exception and FamilyTypes stays null;
                // IsAnySelected then returns false.
                _families = families.OrderBy(x => x.FamilyName, new AlphanumComparatorFast<string>(false)).ToList();

                foreach (var family in _families) {
                    // Lists with zero or one type keep their order; longer ones are replaced by a
                    // sorted copy on the same oFamily object the caller passed in.
                    if (family.Types?.Count > 1) {
                        family.Types = family.Types.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
                    }
                }
            }

            InitializeCommands();
            LoadTypes();
        }

        private void LoadTypes() {
            try {
                var collection = new List<oFamilyForTypesSelectionViewModel>();
                foreach (var family in _families) {
                    collection.Add(new oFamilyForTypesSelectionViewModel(family));
                }

                FamilyTypes = new TrulyObservableCollection<oFamilyForTypesSelectionViewModel>(collection);
                FamilyTypes.ItemPropertyChanged += FamilyTypesOnItemPropertyChanged;
            }
            catch {
                // ignored
            }
        }

        private void FamilyTypesOnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            _executeSelection = false;
            AllSelected = FamilyTypes.All(x => x.IsSelected);
            _executeSelection = true;
        }

        #endregion

        #region Command Implementation

        private void InitializeCommands() {
            LoadCommand = new RelayCommandWithRS(ExecuteLoadCommand, IsAnySelected);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        private bool IsAnySelected(object obj) {
            // True as soon as one type row in any family is ticked; the family rows' own
            // IsSelected is not consulted, and a null FamilyTypes or type list counts as nothing
            // selected.
            return FamilyTypes?.Any(x => x.FamilyTypes?.Any(y => y.IsSelected) == true) == true;
        }

        private void ExecuteLoadCommand(object obj) {
            CloseView(true);
        }

        private void ExecuteCancelCommand(object obj) {
            CloseView(false);
        }

        #endregion
    }
}
