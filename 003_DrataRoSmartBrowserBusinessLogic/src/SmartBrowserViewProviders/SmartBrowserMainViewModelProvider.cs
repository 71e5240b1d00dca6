/*
 * Builds the complete object graph behind the smart browser's main window and returns it as a
 * single SmartBrowserMainViewModel. Each call to Provide wraps the executor's UI application in a
 * new document container and creates one message dialog service and one progress dialog service.
 * It then passes these, together with the event aggregator and task executor held by the provider,
 * to every child view model it builds. Children are created before the objects that take them as
 * constructor arguments. The API client singleton is initialized with the event aggregator before
 * its instance is fetched and handed on.
 */
using System;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.Common.ValueProviders.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.CommonControls.UI.ReportService;
using DrataRo.ElementExtentions;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering;
using DrataRo.SmartBrowser.BusinessLogic.FamilyLoadManagers;
using DrataRo.SmartBrowser.BusinessLogic.ModifyFamiliesInvokers;
using DrataRo.SmartBrowser.BusinessLogic.SmartBrowserViewModelsProviders;
using DrataRo.SmartBrowser.BusinessLogic.XmlInformationProviders;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.DAL.BrowserSettingsRepository;
using DrataRo.SmartBrowser.DAL.BucketGroupSelector;
using DrataRo.SmartBrowser.DAL.FamilyManagers;
using DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using DrataRo.SmartBrowser.DAL.RfaReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryStatusProviders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using DrataRo.Wpf.UI;
using Prism.Events;


namespace DrataRo.SmartBrowser.BusinessLogic.SmartBrowserViewProviders
{
    /// <summary>
    /// Supplies the main view model through IProvider and keeps only the settings needed to wire
    /// each new graph: browser type, executor and event aggregator.
    /// </summary>
    public class SmartBrowserMainViewModelProvider : IProvider<SmartBrowserMainViewModel>
    {
        /// <summary>
        /// Gives Provide the UI application for the document container, and is also passed to the
        /// view models, invoker and numberer that take an executor.
        /// </summary>
        private IExecutor<Action> _taskExecutor;
      
        /// <summary>
        /// Selects which browser variant the library location repository, bucket selector and most
        /// view models are configured for.
        /// </summary>
        private SmartBrowserType _browserType;

        /// <summary>
        /// One aggregator is shared by every view model and by the API client, so events published
        /// by one of them can reach the others.
        /// </summary>
        private IEventAggregator _eventAggregator;
        
        public SmartBrowserMainViewModelProvider(SmartBrowserType browserType, IExecutor<Action> taskExecutor, IEventAggregator eventaggregator)
        {
            // The created WpfStylesSHack instance is not stored; only its construction takes place
            // here.
            new WpfStylesSHack();
            this._browserType = browserType;
            this._taskExecutor = taskExecutor;
            this._eventAggregator = eventaggregator;
        }

        /// <summary>
        /// Returns a new, independent view model graph on each call; nothing built here is cached
        /// between calls.
        /// </summary>
        public SmartBrowserMainViewModel Provide()
        {
            // This one container is passed to every component that takes a document, so all of
            // them share it.
            DocumentContainer document = new DocumentContainer(_taskExecutor.UiApp);

            // Both dialog services are created once per graph and shared by all consumers instead
            // of being created per view model.
            MessageDialogService messageDialogService = new MessageDialogService();
            ProgressDialogService progressDialogService = new ProgressDialogService();
            // Initialize must run before GetInstance so that the instance returned on the next
            // line is set up with this provider's event aggregator.
            ApiClient.Initialize(_eventAggregator);

            ApiClient apiClient = ApiClient.GetInstance();

            // These repositories and configurations are used only by the libraries configuration
            // provider built further down.
            var browserLibraryLocationRepository = new BrowserLibraryLocationRepositoryFactory(this._browserType).Construct();
            var browserLibrariesConfiguration = new LibrariesConfigFactory().Construct();
            var companyLibrariesConfiguration = new CompanyLibrariesConfigFactory().Construct();
            var cloudLibrariesConfiguration = new CloudLibrariesConfigFactory().Construct();
            var existingLibrariesDateAndPathReader = new XmlFamilyDatePathAndExternalPathReader();
            var librarySynchronizationStatusProvider = new XmlLibrarySynchronizationStatusProvider(existingLibrariesDateAndPathReader);
            
            var familiesXmlLibraryRepositoryFactory = new FamiliesXmlLibraryRepositoryFactory();
            ReportService reportService = new ReportService();


            var xmlInformationProvider = new XmlInformationProvider();

            // Shared by the favorites view model and the main view model, so both use the same
            // bucket selector.
            var bucketFamiliesSelector = new BucketSelector(_browserType, _eventAggregator);

            var familyModelManager = new FamilyModelManager(document, messageDialogService);

            // Built before the family list view model because that constructor takes it as an
            // argument; it also receives the family model manager created just above.
            var selectedFamilyViewModel = new SelectedFamilyViewModel(_browserType, document,  _eventAggregator, _taskExecutor, messageDialogService, progressDialogService, familyModelManager);

            var familyListViewModel = new FamilyListViewModel(_browserType, document, _eventAggregator, _taskExecutor, messageDialogService, progressDialogService, selectedFamilyViewModel);

            var loginViewModel = new LoginViewModel(_eventAggregator);

            var favoritesViewModel = new FavoritesViewModel(_eventAggregator, bucketFamiliesSelector, messageDialogService);

            // The options view model is configured with Core.SmartBrowserVersion rather than the
            // provider's browser type. Apart from the shared document, dialogs, family list view
            // model, aggregator and API client, it gets its own newly constructed configuration,
            // location repository, status provider, XML information provider and library reader.
            var optionsVm = new OptionsMainViewModel(Core.SmartBrowserVersion, new LibrariesConfigFactory().Construct(), new BrowserLibraryLocationRepositoryFactory(Core.SmartBrowserVersion).Construct(), messageDialogService, new LibraryLocationFromLibraryXMLProvider(messageDialogService, new XmlRootAndExternalFoldersReader()),
                new XmlLibrarySynchronizationStatusProvider(new XmlFamilyDatePathAndExternalPathReader()), new XmlInformationProvider(), new LibraryReader(document, xmlInformationProvider, new RfaFamilyReader(document, messageDialogService, progressDialogService, familiesXmlLibraryRepositoryFactory, null), new RfaFamilySynchronizer(document, messageDialogService, progressDialogService, familiesXmlLibraryRepositoryFactory, null), new RfaCloudConnector(document, messageDialogService, progressDialogService, familiesXmlLibraryRepositoryFactory), messageDialogService), familyListViewModel, _eventAggregator, apiClient);

            // Uses its own new company libraries configuration instead of the instance created
            // earlier in this method, while sharing the XML information provider.
            var companyLibraryRepositoryViewModel = new CompanyLibraryRepositoryViewModel(new CompanyLibrariesConfigFactory().Construct(), new LibraryLocationFromLibraryXMLProvider(messageDialogService, new XmlRootAndExternalFoldersReader()), xmlInformationProvider, messageDialogService);

            // Combines the browser location repository with the browser, company and cloud library
            // configurations for the selected browser type.
            SmartBrowserLibraresConfigurationProvider smartBrowserLibraresConfigurationProvider = new SmartBrowserLibraresConfigurationProvider(this._browserType, browserLibraryLocationRepository, browserLibrariesConfiguration, companyLibrariesConfiguration, cloudLibrariesConfiguration);

            var libraryReader = new LibraryReader(document, xmlInformationProvider, new RfaFamilyReader(document, messageDialogService, progressDialogService, familiesXmlLibraryRepositoryFactory, null), new RfaFamilySynchronizer(document, messageDialogService, progressDialogService, familiesXmlLibraryRepositoryFactory, null), new RfaCloudConnector(document, messageDialogService, progressDialogService, familiesXmlLibraryRepositoryFactory), messageDialogService);

            // The tree organizer reads its filter and display models from this document-bound
            // repository.
            FilterFactoryDisplayModelRepository filterAndDisplayModelRepository = new FilterFactoryDisplayModelRepository(document);

            // Must exist before the families tree view model, which takes it as a constructor
            // argument.
            BrowserTreeOrganizerViewModel browserTreeOrganizerViewModel = new BrowserTreeOrganizerViewModel(this._browserType, document, _eventAggregator, this._taskExecutor, messageDialogService, progressDialogService, filterAndDisplayModelRepository);

            FamiliesTreeViewModel familiesTreeViewModel = new FamiliesTreeViewModel(_browserType, document, _eventAggregator, _taskExecutor, messageDialogService, progressDialogService, browserTreeOrganizerViewModel, new FilterTreeSearcherFactory<oFamily>());

            // Each model repository and searcher factory, and the search settings, are created
            // here solely for this search view model.
            FamilySearchViewModel familySearchViewModel = new FamilySearchViewModel(
                _browserType,
                document,
                _eventAggregator,
                _taskExecutor, 
                messageDialogService, 
                progressDialogService, 
                new FamilyValueGetterModelRepository(),    
                new SearchModelRepository(),
                new FamilyModelSearcherFactory(),
                new FamilyTypeModelSearcherFactory(), new SearchSettings());

            // Shares the XML information provider and the repository factory with the other
            // consumers in this graph.
            ModifyFamiliesInvoker modifyFamiliesInvoker = new ModifyFamiliesInvoker(
                this._browserType, 
                document,
                this._eventAggregator, 
                this._taskExecutor, 
                messageDialogService, 
                progressDialogService,
                xmlInformationProvider,
                familiesXmlLibraryRepositoryFactory);

            // Gets the same document, aggregator, executor and dialog services as the view models,
            // but no repositories.
            SortMarkFamiliesNumberer familiesNumberer = new SortMarkFamiliesNumberer(document, _eventAggregator, _taskExecutor, messageDialogService, progressDialogService);

           

            // Passes the shared services and every component built above, except the local library
            // reader, into the main view model.
            return new SmartBrowserMainViewModel(this._browserType, this._eventAggregator, this._taskExecutor, document, messageDialogService, progressDialogService,
                                                 optionsVm, companyLibraryRepositoryViewModel, smartBrowserLibraresConfigurationProvider, familiesXmlLibraryRepositoryFactory, librarySynchronizationStatusProvider, familiesTreeViewModel, familyListViewModel, selectedFamilyViewModel, familySearchViewModel, modifyFamiliesInvoker, familiesNumberer, loginViewModel, favoritesViewModel, bucketFamiliesSelector, apiClient);
        }      
    }
}
