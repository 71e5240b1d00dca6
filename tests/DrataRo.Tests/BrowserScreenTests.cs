/*
 * Drives the browser pane's view models the way a user would. The families come from a
 * three-family index written to the fixture's folder. The constructor creates the UI application
 * through the initialization event and activates a project. It also registers one local library
 * and saves an index with two door families and one chair family. Screen wires the same view-model
 * graph for every test, and OpenedLibrary loads it, selects the only bucket and opens it. Tests
 * then check what the family list, tree, project, saved records or cloud bucket groups show, and
 * all of them share the inherited _root folder and _messages recorder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DrataRo.Common.Filtering.Interfaces;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.Global;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Revit.SmartBrowserDock;
using DrataRo.Revit.SmartBrowserDock.Common.Construction;
using DrataRo.SmartBrowser.BusinessLogic.SmartBrowserViewModelsProviders;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Constants;
using DrataRo.SmartBrowser.DAL.BrowserSettingsRepository;
using DrataRo.SmartBrowser.DAL.BucketGroupSelector;
using DrataRo.SmartBrowser.DAL.FamilyManagers;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using DrataRo.SmartBrowser.UI.ViewModels.LibraryInformation;
using DrataRo.SmartBrowser.UI.Wrappers;
using DrataRo.Utilities.AppDomainUtils;
using Newtonsoft.Json.Linq;
using Prism.Events;
using WebService;
using Xunit;

namespace DrataRo.Tests
{
    /// <summary>
    /// The browser pane's view models (006 ViewModels.Browser) as the provider joins them, over a
    /// library index in a temp folder, the Revit stand-in and the cloud stand-in.
    /// </summary>
    [Collection("AppDomain")]
    public class BrowserScreenTests : LibraryFolderFixture
    {
        /// <summary>
        /// One aggregator is passed to every view model Screen builds, so events one of them
        /// publishes reach the others. xUnit makes a new instance for each test, so nothing carries
        /// over between tests.
        /// </summary>
        private readonly EventAggregator _events = new EventAggregator();
        /// <summary>
        /// Set only inside the ApplicationInitialized handler, so it stays null until the
        /// constructor raises that event.
        /// </summary>
        private UIApplication _ui;
        /// <summary>
        /// The project the host activates; the load test queries it for the FamilySymbol the
        /// browser loads.
        /// </summary>
        private readonly Document _project = new Document();
        private readonly LibraryLocation _lib;

        /// <summary>
        /// The order matters: the handler must be attached before the event is raised or _ui stays
        /// null. The libraries configuration and the index must be saved before any test calls
        /// Screen, which reads both.
        /// </summary>
        public BrowserScreenTests()
        {
            // The add-in's UI application, made as 019 makes it; the host opens the project.
            var host = new UIControlledApplication();
            // The sender is cast with as, so a sender that is not an Application would give a
            // UIApplication built on null.
            host.ControlledApplication.ApplicationInitialized += (sender, e) => _ui = new UIApplication(sender as Autodesk.Revit.ApplicationServices.Application);
            // Activating _project is what makes _ui.ActiveUIDocument refer to it, which the load
            // test checks for the posted placement type.
            host.RaiseApplicationInitialized().ActivateDocument(_project);
            // StorageName is what the bucket list shows as the bucket's name, which the first test
            // asserts as "Library".
            _lib = new LibraryLocation(Path.Combine(_root, "Library.xml")) { StorageName = "Library", StorageType = LibraryStorageType.Local };
            // The configuration lists only _lib, so the bucket list has exactly one entry and the
            // Single() calls in the tests hold.
            new LibrariesConfigFactory().Construct().Save(new BrowserLibrariesConfiguration { AvailableLibraries = { _lib } });

            // Doors go under a Doors folder and the chair under a Chairs folder; these folder
            // names become the top tree groups once the organizer test adds the Folder level.
            string doors = Path.Combine(_root, "Doors");
            // Door A has two types, Door B one and Chair one. Only Door B's type name contains
            // "2000", which the quick-search test relies on.
            var families = new Families
            {
                XmlInformation = new XmlInformation(),
                Family =
                {
                    Family(FamilyFile.Write(doors, "Door A", "Doors", -2000023, "800 x 2100", "900 x 2100"), "Doors", "800 x 2100", "900 x 2100"),
                    Family(FamilyFile.Write(doors, "Door B", "Doors", -2000023, "1000 x 2000"), "Doors", "1000 x 2000"),
                    Family(FamilyFile.Write(Path.Combine(_root, "Chairs"), "Chair", "Furniture", -2000080, "Oak"), "Furniture", "Oak")
                }
            };
            // Writes the index to _lib's location, where the bucket list's Open reads it back.
            new FamiliesXmlLibraryRepositoryFactory().Construct(_lib).Save(families);
        }

        /// <summary>
        /// Builds one index record; FamilyName is taken from the written file's name without
        /// extension, so the name shown in the list follows the file FamilyFile.Write returned.
        /// </summary>
        private static oFamily Family(string path, string category, params string[] types)
        {
            return new oFamily
            {
                Path = path,
                FamilyName = Path.GetFileNameWithoutExtension(path),
                Category = category,
                Types = types.Select(t => new oType { Name = t }).ToList()
            };
        }

        /// <summary>
        /// The view-model graph as SmartBrowserMainViewModelProvider builds it (without the options
        /// screen and the 003 services the jobs here do not reach). The provider itself builds the
        /// options screen's view model, whose WPF types Mono can't load.
        /// </summary>
        private SmartBrowserMainViewModel Screen(SmartBrowserType type = SmartBrowserType.SbBrowser, ApiClient api = null, LoginViewModel login = null)
        {
            // Every call builds a fresh graph, but the document container, executor and progress
            // service are shared by all the view models in it.
            var doc = new DocumentContainer(_ui);
            var executor = new ExternalEventExecutor { UiApp = _ui };
            var progress = new ProgressDialogService();
            // The same selector is passed to both the favorites view model and the main view
            // model, so a group chosen through one is seen by the other.
            var selector = new BucketSelector(type, _events);
            // The selected-family view model is also handed to the list below, so the list and the
            // load command act on the same selection.
            var selected = new SelectedFamilyViewModel(type, doc, _events, executor, _messages, progress, new FamilyModelManager(doc, _messages));
            var organizer = new BrowserTreeOrganizerViewModel(type, doc, _events, executor, _messages, progress, new FilterFactoryDisplayModelRepository(doc));
            var tree = new FamiliesTreeViewModel(type, doc, _events, executor, _messages, progress, organizer, new FilterTreeSearcherFactory<oFamily>());
            var list = new FamilyListViewModel(type, doc, _events, executor, _messages, progress, selected);
            var search = new FamilySearchViewModel(type, doc, _events, executor, _messages, progress, new FamilyValueGetterModelRepository(),
                new SearchModelRepository(), new FamilyModelSearcherFactory(), new FamilyTypeModelSearcherFactory(), new SearchSettings());
            // Reads the user, company and cloud library configurations; the user one is the
            // configuration the constructor saved.
            var libraries = new SmartBrowserLibraresConfigurationProvider(type, new BrowserLibraryLocationRepositoryFactory(type).Construct(), new LibrariesConfigFactory().Construct(),
                new CompanyLibrariesConfigFactory().Construct(), new CloudLibrariesConfigFactory().Construct());
            // With api left null, no cloud client is given, so only the local library appears as a
            // bucket.
            return new SmartBrowserMainViewModel(type, _events, executor, doc, _messages, progress, null, null, libraries,
                new FamiliesXmlLibraryRepositoryFactory(), null, tree, list, selected, search, null, null,
                login ?? new LoginViewModel(_events), new FavoritesViewModel(_events, selector, _messages), selector, api);
        }

        /// <summary>
        /// ViewLoaded must run first, because it fills the bucket list. SelectedFamilyRepository
        /// must be set before Open, since Open acts on that selection.
        /// </summary>
        private SmartBrowserMainViewModel OpenedLibrary()
        {
            var screen = Screen();
            screen.ViewLoaded();
            screen.SelectedFamilyRepository = screen.BucketListVm.Buckets.Single();
            screen.BucketListVm.Open();
            return screen;
        }

        /// <summary>
        /// Tree group nodes print as "Name(Count)", for example "Doors(2)". Any other item is cast
        /// to oFamily and printed by name, so an item of another type throws InvalidCastException.
        /// </summary>
        private static string[] Names(IEnumerable<object> nodes)
        {
            return nodes.Select(n => n is FamilyTreeNodeViewModel node ? node.Name + "(" + node.Count + ")" : ((oFamily)n).FamilyName).ToArray();
        }

        [Fact]
        public void ActiveLibrary_OpensFromTheBucketList_AsFamilyListAndAsTreeByCategory()
        {
            // Before any library is opened, the bucket list is the main control.
            var screen = Screen();
            screen.ViewLoaded();
            Assert.Same(screen.BucketListVm, screen.MainControlVm);
            Assert.Equal("Library", screen.BucketListVm.Buckets.Single().Name);

            screen.SelectedFamilyRepository = screen.BucketListVm.Buckets.Single();
            // Opening the bucket switches the main control to the family list and saves the opened
            // library as the active one in the user configuration.
            screen.BucketListVm.Open();

            Assert.Same(screen.FamilyListVm, screen.MainControlVm);
            Assert.Equal(_lib.ID, new LibrariesConfigFactory().Construct().Load().ActiveLibraryID);
            // Families appear in the order they were written to the index.
            Assert.Equal(new[] { "Door A", "Door B", "Chair" }, screen.FamilyListVm.FilteredFamilies.Select(f => f.FamilyName));

            // The default tree groups by category (TreeFilteringRepositoryFactory's default).
            screen.ShowTree = true;
            // Setting ShowTree swaps the main control to the tree view model.
            Assert.Same(screen.FamiliesTreeVm, screen.MainControlVm);
            Assert.Equal(new[] { "Doors(2)", "Furniture(1)" }, Names(screen.FamiliesTreeVm.Nodes));
            // The first group's children are the families themselves, not further groups, since
            // only the Category level is set.
            Assert.Equal(new[] { "Door A", "Door B" }, Names(((FamilyTreeNodeViewModel)screen.FamiliesTreeVm.Nodes[0]).Children));
        }

        [Fact]
        public void QuickSearch_AsTheSearchBoxBuildsIt_ShowsFamiliesMatchingNameTypeOrParameter()
        {
            var screen = OpenedLibrary();
            // Builds the three criteria the search box combines: containment in the family name,
            // in any type name, and in a type parameter's name with an inner search on that
            // parameter's value.
            Func<string, List<SearchModel>> quickSearch = text =>
            {
                // One containment filter factory is shared by all four SearchModels; each
                // QuickFactory ignores its argument except the innermost one.
                var contains = new SearchFilterFactory { Factory = new QuickFactory<ISearchFilter<object>, object>(o => new ContainsSearchFilter()) };
                var typeName = new ValueGetter<oType>(t => t.Name);
                return new List<SearchModel>
                {
                    new SearchModel { SearchCriteria = text, SearchFilterFactory = contains, FamilyValueGetterFactory = new FamilyValuesGetterFactory { FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new ValueGetter<oFamily>(f => f.FamilyName)) } },
                    new SearchModel { SearchCriteria = text, SearchFilterFactory = contains, FamilyValueGetterFactory = new FamilyValuesGetterFactory { FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new FamilyTypeValuesGetter(typeName)) } },
                    new SearchModel
                    {
                        SearchCriteria = text, SearchFilterFactory = contains,
                        FamilyValueGetterFactory = new FamilyValuesGetterFactory
                        {
                            FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new FamilyTypeParameterValuesGetter(p => p.ParameterName)),
                            InnerSearch = new SearchModel
                            {
                                SearchCriteria = text, SearchFilterFactory = contains,
                                FamilyValueGetterFactory = new FamilyValuesGetterFactory { FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new FamilyTypeParameterValueGetter(new TypeParameterValueGetter(o.ToString()), o.ToString())) }
                            }
                        }
                    }
                };
            };

            // "2000" matches only Door B's type "1000 x 2000"; Door A's types "800 x 2100" and
            // "900 x 2100" do not contain it.
            screen.FamilySearchVM.ExecuteSearchCommand(quickSearch("2000"));
            Assert.Equal(new[] { "Door B" }, screen.FamilyListVm.FilteredFamilies.Select(f => f.FamilyName));
            // The lower-case text is expected to find the family named "Chair".
            screen.FamilySearchVM.ExecuteSearchCommand(quickSearch("chair"));
            Assert.Equal(new[] { "Chair" }, screen.FamilyListVm.FilteredFamilies.Select(f => f.FamilyName));
            // Empty text leaves all three families in the list.
            screen.FamilySearchVM.ExecuteSearchCommand(quickSearch(""));
            Assert.Equal(3, screen.FamilyListVm.FilteredFamilies.Count());
        }

        [Fact]
        public void TypesTickedForLoad_AreLoadedIntoTheActiveProject_AndTheFirstIsPlaced()
        {
            var screen = OpenedLibrary();
            var doorA = screen.FamilyListVm.FilteredFamilies.First();
            // The dialog lists the types of the families passed in, here only Door A's two types.
            var dialog = new SelectTypesForLoadViewModel(new List<oFamily> { doorA });
            // The header follows the family row's tick and its types' ticks.
            dialog.FamilyTypes[0].AllSelected = true;
            // Ticking the family row ticks the header as well.
            Assert.True(dialog.AllSelected);
            dialog.FamilyTypes[0].FamilyTypes.Single(t => t.Name == "800 x 2100").IsSelected = false;
            // Unticking one type clears the header tick while "900 x 2100" stays ticked.
            Assert.False(dialog.AllSelected);
            Assert.True(dialog.LoadCommand.CanExecute(null));

            // The second argument asks for placement; the assertions below expect the first loaded
            // type to be posted for placing.
            screen.SelectedFamilyVm.LoadSelectedTypes(dialog, true);

            // Single() proves only the one ticked type reached the project.
            var symbol = new FilteredElementCollector(_project).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single();
            Assert.Equal("Door A", symbol.FamilyName);
            Assert.Equal("900 x 2100", symbol.Name);
            Assert.Equal("Doors", symbol.Category.Name);
            // The same symbol object the project holds is the one posted for placement.
            Assert.Same(symbol, _ui.ActiveUIDocument.PostedPlacementType);
            // No message was raised while loading.
            Assert.Empty(_messages.Messages);
        }

        [Fact]
        public void TreeOrganizer_SavesTheChosenLevels_AndTheTreeGroupsByThem()
        {
            var screen = OpenedLibrary();
            var organizer = screen.FamiliesTreeVm.OrganizerVm;
            // ViewLoaded reads the saved levels; with nothing saved, the only level is Category.
            organizer.ViewLoaded();
            Assert.Equal(new[] { "Category" }, organizer.SelectedFilters.Select(f => f.Name));

            organizer.SelectedAvailableFilter = organizer.AvailableFilters.Single(f => f.Name == "Folder");
            // Adding a filter appends it as the last level.
            organizer.AddCommand.Execute(null);
            organizer.SelectedLevel = organizer.SelectedFilters.Last();
            // Moving the last level up puts Folder first, above Category.
            organizer.MoveUpCommand.Execute(null);
            // OK saves the levels; BuildTree below is needed to rebuild the nodes from them.
            organizer.OkCommand.Execute(null);
            screen.FamiliesTreeVm.BuildTree();

            Assert.Equal(new[] { "Folder", "Category" }, screen.FamiliesTreeVm.LevelNames);
            // Groups are now folders: Chairs holds one family and Doors two, with Chairs first
            // although the chair was written last.
            Assert.Equal(new[] { "Chairs(1)", "Doors(2)" }, Names(screen.FamiliesTreeVm.Nodes));
            // Under the Doors folder, the second level groups by category.
            Assert.Equal(new[] { "Doors(2)" }, Names(((FamilyTreeNodeViewModel)screen.FamiliesTreeVm.Nodes[1]).Children));
        }

        [Fact]
        public void FileInformation_EditedAndConfirmed_IsStampedAndSaved()
        {
            // An in-memory repository, so the saved record can be read back through Load.
            var repository = new RepositoryAsSimpleProvider<XmlInformation>(new XmlInformation { ShortDescription = "Doors" });
            var vm = new FileInformationViewModel(_messages, repository, FormState.Edit);
            vm.ViewLoaded();
            // In edit mode OK stays disabled until something has been changed.
            Assert.False(vm.OkCommand.CanExecute(null));

            vm.FileInformation.ModificationDescription = "Door B added";
            Assert.True(vm.OkCommand.CanExecute(null));
            // OK writes the edited record into the repository, stamps the date and clears the
            // changed flag.
            vm.OkCommand.Execute(null);

            Assert.Equal("Door B added", repository.Load().ModificationDescription);
            // Only the first ten characters, the date in yyyy-MM-dd form, are compared, so the
            // time of day in DateModified is ignored.
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), repository.Load().DateModified.Substring(0, 10));
            Assert.False(vm.FileInformation.IsChanged);
            // Opened to view only, the same record shows no missing-data errors.
            Assert.False(new XmlInformationWrapper(new XmlInformation(), FormState.ViewMode).HasErrors);
        }

        [Fact]
        public void SignIn_AddsFavoritesAndWorkspaceGroups_AndEachGroupListsItsCloudBuckets()
        {
            // The service keeps its data as files in this folder, which lets the test edit
            // users.json directly below.
            string service = Path.Combine(_root, "service");
            using (var server = new StandInServer(service))
            {
                server.Start(0);
                // The base address must be set before ApiClient.Initialize, which sets up the
                // shared client.
                AppSettings.SetValue(GlobalConstants.SBApiUrlSetting, server.BaseAddress);
                ApiClient.Initialize(_events);
                // GetInstance returns the client shared by the whole test run, which is why the
                // finally block logs out.
                ApiClient api = ApiClient.GetInstance();
                try
                {
                    api.Login("ann@example.com", "any");
                    string workspace = api.Workspaces().Get().data[0]._id;
                    // Three buckets are created in the first workspace: Doors and Stairs private,
                    // Windows public. The Doors id is kept to mark it as a favorite.
                    string doors = api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Doors", workspace }).data._id;
                    api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Windows", workspace, @public = true });
                    api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Stairs", workspace });
                    // Logging out here means the screen starts signed out.
                    api.Logout();
                    // The stand-in has no request that marks a favorite; it keeps them with the user.
                    var users = JArray.Parse(File.ReadAllText(Path.Combine(service, "users.json")));
                    ((JArray)users[0]["favorites"]).Add(doors);
                    // Written back before the screen signs in, so the favorites list is read with
                    // Doors in it.
                    File.WriteAllText(Path.Combine(service, "users.json"), users.ToString());

                    var login = new LoginViewModel(_events);
                    // The inserter screen is given the cloud client and the login view model whose
                    // command the test runs.
                    var screen = Screen(SmartBrowserType.SbInserter, api, login);
                    screen.ViewLoaded();
                    screen.BucketSelector.SelectedBucket = screen.BucketSelector.Groups.Single(g => g.id == "public");
                    screen.RefreshBucketList(true);
                    // While signed out, the public group shows only Windows and the favorite
                    // button stays hidden.
                    Assert.Equal(new[] { "Windows" }, screen.BucketListVm.Buckets.Select(b => b.Name));
                    Assert.False(screen.FavoritesVM.FavoriteButtonVisible);

                    bool? closed = null;
                    // Close reports the dialog's result; it stays null if the login command never
                    // closes it.
                    login.Close += result => closed = result;
                    login.Email = "ann@example.com";
                    login.Password = "any";
                    login.LoginCommand.Execute(null);

                    // A successful sign-in closes the dialog with true.
                    Assert.True(closed);
                    Assert.True(screen.IsLoggedIn);
                    screen.BucketSelector.SelectedBucket = screen.BucketSelector.Groups.Single(g => g.id == "favorites");
                    // The favorite button's visibility is checked again explicitly, after the
                    // favorites group is chosen.
                    screen.FavoriteButtonVisibilityChecker();
                    screen.RefreshBucketList(true);
                    // The favorites group lists only the bucket added to the user's favorites.
                    Assert.Equal(new[] { "Doors" }, screen.BucketListVm.Buckets.Select(b => b.Name));
                    Assert.True(screen.FavoritesVM.FavoriteButtonVisible);
                    screen.BucketSelector.SelectedBucket = screen.BucketSelector.Groups.Last();
                    screen.RefreshBucketList(true);
                    // The last group is the workspace, which lists all three buckets; the names
                    // are sorted because their order is not asserted.
                    Assert.Equal(new[] { "Doors", "Stairs", "Windows" }, screen.BucketListVm.Buckets.Select(b => b.Name).OrderBy(n => n));
                }
                finally
                {
                    // Logs out even if an assertion fails, so the shared client does not stay
                    // signed in for later tests.
                    api.Logout();
                }
            }
        }
    }
}
