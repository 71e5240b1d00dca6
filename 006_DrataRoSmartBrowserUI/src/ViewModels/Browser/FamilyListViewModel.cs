using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// The opened library's families as a list (FamilyListView): all of them, or those the last
    /// search found. The view mirrors its selection into Selected; Load and a drop load the
    /// selected families' types.
    /// </summary>
    public class FamilyListViewModel : ViewModelBase
    {
        #region Fields

        private IEventAggregator _eventAggregator;
        private SelectedFamilyViewModel _selectedFamilyVm;

        private List<oFamily> _families = new List<oFamily>();
        private IEnumerable<oFamily> _filteredFamilies = new List<oFamily>();
        private ObservableCollection<oFamily> _selected = new ObservableCollection<oFamily>();

        #endregion

        #region Properties

        /// <summary>
        /// The families shown: the library's, or the last search's result.
        /// </summary>
        public IEnumerable<oFamily> FilteredFamilies
        {
            get => _filteredFamilies;
            private set => SetProperty(ref _filteredFamilies, value);
        }

        /// <summary>
        /// The families selected in the list.
        /// </summary>
        public ObservableCollection<oFamily> Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        public RelayCommand LoadCommand { get; private set; }

        #endregion

        #region Constructors

        public FamilyListViewModel(SmartBrowserType browserType, DocumentContainer document, IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor, IMessageDialogService messageDialogService, IProgressDialogService progressDialogService,
            SelectedFamilyViewModel selectedFamilyVm)
        {
            _eventAggregator = eventAggregator;
            _selectedFamilyVm = selectedFamilyVm;

            LoadCommand = new RelayCommand(o => _selectedFamilyVm.LoadFamilies(Selected?.ToList()));

            _eventAggregator.GetEvent<FamiliesFoundEvent>().Subscribe(found => FilteredFamilies = found);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows all families of a newly opened library, with nothing selected.
        /// </summary>
        public void SetFamilies(List<oFamily> families)
        {
            _families = families ?? new List<oFamily>();
            Selected = new ObservableCollection<oFamily>();
            FilteredFamilies = _families;
        }

        /// <summary>
        /// Runs after the dragged family was dropped: the first selected family, the dragged one,
        /// is loaded and its first chosen type is handed to Revit for placing.
        /// </summary>
        public void OnDragDrop(MouseEventArgs e)
        {
            var family = Selected?.FirstOrDefault();
            if (family != null)
            {
                _selectedFamilyVm.LoadFamilies(new List<oFamily> { family }, true);
            }
        }

        #endregion
    }
}
