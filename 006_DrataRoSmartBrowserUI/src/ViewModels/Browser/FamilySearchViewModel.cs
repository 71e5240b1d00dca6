using System;
using System.Collections.Generic;
using System.Linq;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// Searches the opened library's families, for the quick search box and for the search window
    /// (FamilySearchMainView). The families found are published with FamiliesFoundEvent, which the
    /// family list shows.
    /// </summary>
    public class FamilySearchViewModel : ViewModelBase
    {
        #region Fields

        private IEventAggregator _eventAggregator;
        private FamilyValueGetterModelRepository _familyValueGetterModelRepository;
        private SearchModelRepository _searchModelRepository;
        private FamilyModelSearcherFactory _familySearcherFactory;

        private List<oFamily> _families = new List<oFamily>();
        private FamilySearchWrapper _familySearch;
        private FamilyValuesGetterFactoryWrapper _selectedFamilyValueGetterModel;

        #endregion

        #region Properties

        /// <summary>
        /// The search window's search: what to look in, the condition and the text.
        /// </summary>
        public FamilySearchWrapper FamilySearch
        {
            get => _familySearch;
            set => SetProperty(ref _familySearch, value);
        }

        /// <summary>
        /// What the search window can look in.
        /// </summary>
        public IEnumerable<FamilyValuesGetterFactoryWrapper> FamilyValueGetterModels { get; private set; }

        /// <summary>
        /// The search window's conditions.
        /// </summary>
        public IEnumerable<SearchFilterFactory> SearchFilters { get; private set; }

        /// <summary>
        /// The chosen entry of FamilyValueGetterModels; it becomes FamilySearch's.
        /// </summary>
        public FamilyValuesGetterFactoryWrapper SelectedFamilyValueGetterModel
        {
            get => _selectedFamilyValueGetterModel;
            set
            {
                if (SetProperty(ref _selectedFamilyValueGetterModel, value) && FamilySearch != null && value != null)
                {
                    FamilySearch.FamilyValueGetterFactory = value;
                }
            }
        }

        public RelayCommand SearchCommand { get; private set; }
        public RelayCommand ClearCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }

        #endregion

        #region Constructors

        public FamilySearchViewModel(SmartBrowserType browserType, DocumentContainer document, IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor, IMessageDialogService messageDialogService, IProgressDialogService progressDialogService,
            FamilyValueGetterModelRepository familyValueGetterModelRepository, SearchModelRepository searchModelRepository,
            FamilyModelSearcherFactory familySearcherFactory, FamilyTypeModelSearcherFactory typeSearcherFactory, SearchSettings searchSettings)
        {
            _eventAggregator = eventAggregator;
            _familyValueGetterModelRepository = familyValueGetterModelRepository;
            _searchModelRepository = searchModelRepository;
            _familySearcherFactory = familySearcherFactory;

            SearchCommand = new RelayCommand(o => ExecuteSearchCommand(new List<SearchModel> { FamilySearch.Model }));
            ClearCommand = new RelayCommand(o => ShowAll());
            CloseCommand = new RelayCommand(o => CloseView(false));

            InitializeSearch();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Keeps the families of a newly opened library to search in.
        /// </summary>
        public void SetFamilies(List<oFamily> families)
        {
            _families = families ?? new List<oFamily>();
        }

        /// <summary>
        /// The families that match any of the searches, in library order. An empty text matches
        /// every family.
        /// </summary>
        public void ExecuteSearchCommand(List<SearchModel> searches)
        {
            List<oFamily> found;
            if (searches == null || searches.All(s => string.IsNullOrEmpty(s.SearchCriteria)))
            {
                found = _families.ToList();
            }
            else
            {
                var matched = new HashSet<oFamily>();
                foreach (var search in searches.Where(s => !string.IsNullOrEmpty(s.SearchCriteria)))
                {
                    ISearcher<oFamily> searcher = _familySearcherFactory.Construct(search);
                    matched.UnionWith(searcher.Search(_families));
                }
                found = _families.Where(matched.Contains).ToList();
            }

            _eventAggregator.GetEvent<FamiliesFoundEvent>().Publish(found);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fills the search window's choices; its search starts with the first place to look in.
        /// </summary>
        private void InitializeSearch()
        {
            FamilyValueGetterModels = _familyValueGetterModelRepository.Load().Select(m => new FamilyValuesGetterFactoryWrapper(m)).ToList();

            SearchModel search = _searchModelRepository.Load();
            search.FamilyValueGetterFactory = FamilyValueGetterModels.FirstOrDefault()?.Model;
            SearchFilters = new List<SearchFilterFactory> { search.SearchFilterFactory };
            FamilySearch = new FamilySearchWrapper(search);
            SelectedFamilyValueGetterModel = FamilyValueGetterModels.FirstOrDefault();
        }

        private void ShowAll()
        {
            _eventAggregator.GetEvent<FamiliesFoundEvent>().Publish(_families.ToList());
        }

        #endregion
    }
}
