/*
 * Hosts the browser as a Revit dockable pane and turns typing in the search box into a set of
 * family searches. The view model is not built in the constructor: the Loaded handler asks the
 * provider for it once, sets it as DataContext and calls ViewLoaded, and the other handlers depend
 * on that having happened because they cast DataContext to SmartBrowserMainViewModel. Each text
 * change in the family list builds three "contains" search entries from the same text and passes
 * them to the family search view model. A change in the library combo box resets bucket, favorites
 * and search state on the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using DrataRo.Common.Filtering.Interfaces;
using DrataRo.Common.ValueProviders.Interfaces;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Revit.SmartBrowserDock.Common.Construction;
using DrataRo.SmartBrowser.Models.Buckets;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using SearchModel = DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.SearchModel;
using TextBox = System.Windows.Controls.TextBox;
using DrataRo.SmartBrowser.Mui;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class SmartBrowserMainView : IDockablePaneProvider
    {
        #region Private fields 
        /// <summary>
        /// Kept so the view model can be requested lazily in MainView_Loaded rather than during
        /// construction.
        /// </summary>
        private IProvider<SmartBrowserMainViewModel> _mainViewModelProvider;
        #endregion

        #region Public properties
        public FamilySearchWrapper FamilySearch { get; private set; }
        public IEnumerable<FamilyValuesGetterFactoryWrapper> FamilyValueGetterModels { get; private set; }
        public IEnumerable<SearchFilterFactory> SearchFilters { get; private set; }
        public IEnumerable<SearchFilterFactory> InnerSearchFilters { get; private set; }
        public IEnumerable<FamilyValuesGetterFactoryWrapper> InnerFamilyValueGetterModels { get; private set; }
        #endregion

        #region Constructors
        public SmartBrowserMainView(IProvider<SmartBrowserMainViewModel> mainViewModelProvider)
        {
            try
            {
                _mainViewModelProvider = mainViewModelProvider;
                InitializeComponent();
                // Defers obtaining the view model until the control is first loaded into the
                // visual tree.
                Loaded += MainView_Loaded;
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// WPF can raise Loaded again when an element is re-added to a tree, so the handler
        /// detaches itself at the end; without that, each re-load would request a fresh view model
        /// and attach MouseEnter again.
        /// </summary>
        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            var model = _mainViewModelProvider.Provide();

            MouseEnter += model.SmartBrowserMainView_MouseEnter;
            // DataContext is assigned before ViewLoaded runs, so bindings already point at the
            // model it initialises.
            this.DataContext = model;
            ((SmartBrowserMainViewModel)this.DataContext).ViewLoaded();
            Loaded -= MainView_Loaded;
        }
        #endregion

        #region Public methods
        #region IDockablePaneProvider`s
        /// <summary>
        /// Called by Revit when the pane is registered: the view supplies itself as the pane
        /// content, starts 650 wide and 420 high, docks at the bottom and is hidden until shown.
        /// </summary>
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;

            data.FrameworkElement.Height = 420;
            data.FrameworkElement.Width = 650;
            data.InitialState.DockPosition = DockPosition.Bottom;
            // The Revit rectangle takes left, top, right, bottom, so the floating window spans
            // 700-100 = 600 by 520-100 = 420.
            var r = new Autodesk.Revit.DB.Rectangle(100, 100, 700, 520);
            data.InitialState.SetFloatingRectangle(r);
            data.VisibleByDefault = false;
        }
        #endregion

        #endregion

        #region Private methods
        /// <summary>
        /// Only the family list reacts to typing; with any other main control the text change is
        /// ignored.
        /// </summary>
        private void SearchInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((SmartBrowserMainViewModel)this.DataContext).MainControlVm is FamilyListViewModel)
                OnTextChangedEventHandler(sender, e);
            else
                return;
        }
        /// <summary>
        /// Builds one search entry per field, each using the same box text and the same contains
        /// filter, then runs them together.
        /// </summary>
        private void OnTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            try
            {
                var searches = new List<SearchModel>();

                var famSearchViewModel = ((SmartBrowserMainViewModel)this.DataContext).FamilySearchVM;

                // One type-name getter, shared by the family-level and type-level factories of the
                // Family Type entry.
                ValueGetter<oType> familyTypeNameGetter = new ValueGetter<oType>(t => t.Name);

                // The factory argument is turned into a parameter name with ToString; this getter
                // is used only as the inner search of the Parameter Name entry.
                var parValGetter = new FamilyValuesGetterFactory()
                {
                    Name = SmartBrowserMui.GetString("comboBoxItemSearchParameterValue", "Parameter Value"),
                    FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o =>
                        new FamilyTypeParameterValueGetter(
                            new TypeParameterValueGetter(o.ToString()),
                            o.ToString())),
                    TypeValueGetterFactory = new QuickFactory<IManyFactory<object, oType>, object>(o =>
                        new TypeParameterValueGetter(o.ToString())),
                    Type = FamilyValuesGetterFactory.ValueGetterType.Factory
                };
                // A single filter factory instance is reused by all three entries and the inner
                // search.
                var containsSearchFilterFactory = new SearchFilterFactory
                {
                    Name = SmartBrowserMui.GetString("comboBoxItemSearchContains", "Contains"),
                    Factory = new QuickFactory<ISearchFilter<object>, object>(o =>
                        new DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters.ContainsSearchFilter()),
                    Type = SearchFilterFactory.FilterType.Factory
                };
                // First entry: matches the text against the family name.
                var entry = new SearchModel();
                entry.SearchFilterFactory = containsSearchFilterFactory;
                entry.FamilyValueGetterFactory = new FamilyValuesGetterFactory()
                {
                    Name = SmartBrowserMui.GetString("comboBoxItemSearchFamilyName", "Family Name"),
                    FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new ValueGetter<oFamily>(f => f.FamilyName))
                };

                // Assumes the event comes from a TextBox; any other sender makes the cast throw.
                entry.SearchCriteria = ((TextBox)sender).Text;
                searches.Add(entry);

                // Second entry: at family level the type-name getter is wrapped in
                // FamilyTypeValuesGetter to run over the family's types, and at type level it is
                // used directly.
                entry = new SearchModel();
                entry.SearchFilterFactory = containsSearchFilterFactory;
                entry.FamilyValueGetterFactory = new FamilyValuesGetterFactory()
                {
                    Name = SmartBrowserMui.GetString("comboBoxItemSearchFamilyType", "Family Type"),
                    FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new FamilyTypeValuesGetter(familyTypeNameGetter)),
                    TypeValueGetterFactory = new QuickFactory<IManyFactory<object, oType>, object>(o => familyTypeNameGetter)
                };
                entry.SearchCriteria = ((TextBox)sender).Text;
                searches.Add(entry);

                // Third entry: matches parameter names and carries an inner search on parameter
                // values with the same text, so typing "Width" feeds both the name and the value
                // searches.
                entry = new SearchModel();
                entry.SearchFilterFactory = containsSearchFilterFactory;
                entry.FamilyValueGetterFactory = new FamilyValuesGetterFactory()
                {
                    Name = SmartBrowserMui.GetString("comboBoxItemSearchParameterName", "Parameter Name"),
                    FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new FamilyTypeParameterValuesGetter(p => p.ParameterName)),
                    InnerSearch = new SearchModel()
                    {
                        SearchCriteria = ((TextBox)sender).Text,
                        FamilyValueGetterFactory = parValGetter,
                        SearchFilterFactory = containsSearchFilterFactory
                    }
                };
                entry.SearchCriteria = ((TextBox)sender).Text;
                searches.Add(entry);

                // How the three entries are combined into results is decided by the family search
                // view model.
                famSearchViewModel.ExecuteSearchCommand(searches);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Handles a new choice in the library repository combo box.
        /// </summary>
        private void OptionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as SmartBrowserMainViewModel;

            // The "as" cast yields null when nothing is selected or the item is not a BucketGroup,
            // and that null is stored as the selected bucket.
            var item = cbLibraryRepository.SelectedItem as BucketGroup;
            vm.BucketSelector.SelectedBucket = item;
            // Clears the favorites bucket before the favorite button visibility is recomputed,
            // then switches to the bucket list, clears the search phrase and reloads the buckets.
            vm.FavoritesVM.SetBucketId(null);
            vm.FavoriteButtonVisibilityChecker();
            vm.ShowBucketsListView();
            vm.SearchPhrase = null;
            vm.RefreshBucketList(true);
        }
        #endregion
    }
}
