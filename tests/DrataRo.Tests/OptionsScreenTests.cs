/*
 * Runs the options screen's work without WPF: libraries are created, connected, edited and listed
 * through the same readers, repositories, view models and clients that the screen's commands use.
 * The inherited folder fixture supplies _root, _families, _extra, _doc and _messages. The tests
 * run in the AppDomain collection because they change process-wide settings such as the program
 * data folder and the API URL. CreateLibrary is the shared setup: it writes an index through
 * LibraryReader in AddInformation mode and registers the entry as active. The tests then read the
 * index back through Index, InformationRepository and the settings factories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Revit.UI;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.Global;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Revit.SmartBrowser.CommonFunctions;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Cloud.Utilities;
using DrataRo.SmartBrowser.Common.Constants;
using DrataRo.SmartBrowser.DAL.BrowserSettingsRepository;
using DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using DrataRo.SmartBrowser.DAL.RfaReaders;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.Wpf.UI.Base;
using Prism.Events;
using WebService;
using Xunit;

namespace DrataRo.Tests
{
    /// <summary>
    /// The options screen's jobs (006 OptionsViewModel) at the deepest level that runs without WPF:
    /// the screen's own plain classes, and the readers, repositories and clients built the way its
    /// commands build them, over libraries of stand-in family files in a temp folder.
    /// </summary>
    [Collection("AppDomain")]
    public class OptionsScreenTests : LibraryFolderFixture
    {
        /// <summary>
        /// Creates the extra-files folder before any test records it as a library's extra-files
        /// location; CreateDirectory does nothing when the folder already exists.
        /// </summary>
        public OptionsScreenTests()
        {
            Directory.CreateDirectory(_extra);
        }

        /// <summary>
        /// Builds a new LibraryReader on each call, with a family reader and a synchronizer that
        /// share one FamiliesXmlLibraryRepositoryFactory; the second and fifth constructor
        /// arguments are passed as null.
        /// </summary>
        private LibraryReader Reader()
        {
            var factory = new FamiliesXmlLibraryRepositoryFactory();
            return new LibraryReader(_doc, null, new RfaFamilyReader(_doc, _messages, new ProgressDialogService(), factory),
                new RfaFamilySynchronizer(_doc, _messages, new ProgressDialogService(), factory), null, _messages);
        }

        /// <summary>
        /// The last step of the create wizard as OptionsMainViewModel.CallReader runs it: a new entry
        /// "folder\name.xml" with the form's folders and the information with the count of the
        /// families folder.
        /// </summary>
        private LibraryLocation CreateLibrary(string name, BrowserLibrariesConfiguration settings)
        {
            // The index file is name.xml in _root, and NumbOfElements is the count of .rfa files
            // found for the families folder; the J2 test expects this count to include the Sub
            // folder, which gives 2 for Door and Gate.
            var lib = new LibraryLocation(Path.Combine(_root, name + ".xml"))
            {
                ExtraFilesLocations = new List<string> { _extra },
                FamiliesLocations = new List<string> { _families },
                StorageName = name,
                StorageType = LibraryStorageType.Local,
                NumbOfElements = CommonFunctions.CollectFilesByPattern(_families, "*.rfa").Count
            };
            // Starts from the default information record and overwrites only the fields the tests
            // check; NumbOfElements is stored as a string.
            XmlInformation info = new XmlInformationDefaultFactory().Construct();
            info.StorageName = name;
            info.CompanyName = "ACME";
            info.NumbOfElements = lib.NumbOfElements.ToString();
            // The reader writes the index, and any state other than Failure counts as success.
            // Only after that is the entry added to the given settings and made active by ID. The
            // settings are not saved here; callers such as J2 save them afterwards.
            var result = Reader().Provide(new LibraryReaderArgs(ReaderMode.AddInformation, lib, _families, _extra, settings, LibraryStatus.None, info));
            Assert.NotEqual(ReadStatus.Failure, result.State);
            settings.AvailableLibraries.Add(lib);
            settings.ActiveLibraryID = lib.ID;
            return lib;
        }

        /// <summary>
        /// The information repository of a library index as GetLibraryInformation and
        /// SaveLocalBucketInformation build it.
        /// </summary>
        private static XmlFileRepository<XmlInformation> InformationRepository(string path, RepositoryMode mode)
        {
            // XmlPartialReader is pointed at the XmlInformation element of the index, so this
            // repository handles the information part rather than the families; the tests load
            // with FolderShared and save with Library mode.
            return new XmlFileRepository<XmlInformation>(path, new XmlPartialReader<XmlInformation>(path, "XmlInformation"), new XmlInformationDefaultFactory()) { Mode = mode };
        }

        private static Families Index(LibraryLocation lib)
        {
            // Loads the whole families index of a library through the same factory the reader
            // uses.
            return new FamiliesXmlLibraryRepositoryFactory().Construct(lib).Load();
        }

        [Fact]
        public void J2_CreateWizard_WritesTheIndexWithTheFamiliesAndTheInformation_AndTheEntryIsSavedActive()
        {
            // One family sits at the top and one in a Sub folder, so creation is checked to pick
            // up families in subfolders too.
            FamilyFile.Write(_families, "Door", "Doors", -2000023, "800");
            FamilyFile.Write(Path.Combine(_families, "Sub"), "Gate", "Doors", -2000023, "800");
            var repository = new LibrariesConfigFactory().Construct();
            var settings = repository.Load();

            var lib = CreateLibrary("Doors", settings);
            // Saving the settings here is what lets a newly constructed configuration repository
            // report this library as active later on.
            repository.Save(settings);

            // The names are ordered because the scan order of the two folders is not what is being
            // checked.
            Assert.Equal(new[] { "Door", "Gate" }, Index(lib).Family.Select(f => f.FamilyName).OrderBy(n => n));
            var info = InformationRepository(lib.StorageLocation, RepositoryMode.FolderShared).Load();
            // 2 is the .rfa count from CreateLibrary, stored as text.
            Assert.Equal(new[] { "Doors", "ACME", "2" }, new[] { info.StorageName, info.CompanyName, info.NumbOfElements });
            Assert.Equal(lib.ID, new LibrariesConfigFactory().Construct().Load().ActiveLibrary().ID);
        }

        [Fact]
        public void J0_OpenScreen_GroupsTheConfiguredLibrariesByFolder_AndFindsTheActiveOnesGroup()
        {
            var settings = new BrowserLibrariesConfiguration();
            // Two libraries in folder X and one in folder Y, all under _root.
            foreach (var path in new[] { "X\\A.xml", "X\\B.xml", "Y\\C.xml" })
            {
                settings.AvailableLibraries.Add(new LibraryLocation(Path.Combine(_root, path)));
            }
            // The second entry, B, is made active so the test can look for the group that holds
            // it.
            settings.ActiveLibraryID = settings.AvailableLibraries[1].ID;
            // Saving and reloading makes the grouping run on the entries as they come back from
            // the configuration file.
            new LibrariesConfigFactory().Construct().Save(settings);
            settings = new LibrariesConfigFactory().Construct().Load();

            var groups = GroupedLibraryLocationViewModel.Construct(settings.AvailableLibraries.ToList());
            // A group is matched to the active library by comparing the group's StorageLocation
            // with the active entry's StorageDirectory; the null-conditional operator gives null
            // when no library is active.
            var active = groups.Find(x => x.StorageLocation == settings.ActiveLibrary()?.StorageDirectory);

            // One group per folder, in the order the folders first appear.
            Assert.Equal(new[] { "X", "Y" }, groups.Select(g => Path.GetFileName(g.StorageLocation)));
            // StorageName is the file name without its .xml extension.
            Assert.Equal(new[] { "A", "B" }, active.Libraries.Select(l => l.StorageName));
            // The tree's Local node keeps the list it is given, so entries added to it later show too.
            var local = settings.AvailableLibraries.Where(x => x.StorageType != LibraryStorageType.Cloud).ToList();
            var node = new StorageLoacationViewModel("Local", local);
            local.Add(new LibraryLocation(Path.Combine(_root, "D.xml")));
            // Three configured entries plus the one added after construction make four, which
            // shows the node holds the same list rather than a copy.
            Assert.Equal(4, node.LibraryLocations.Count);
        }


        [Fact]
        public void J3_ConnectExisting_TakesTheFamiliesAndPreviewFoldersFromTheChosenIndex()
        {
            FamilyFile.Write(_families, "Door", "Doors", -2000023, "800");
            var created = CreateLibrary("Doors", new BrowserLibrariesConfiguration());

            // Reads the families and extra-files folders recorded in the created index.
            var folders = new XmlRootAndExternalFoldersReader().Provide(created.StorageLocation);
            // A new LibraryLocation over the same file gets a different ID from the created one,
            // while its name still comes from the file name.
            var connected = new LibraryLocation(created.StorageLocation) { FamiliesLocations = folders.RootFolders, ExtraFilesLocations = folders.ExternalFolders };

            Assert.Equal("Doors", connected.StorageName);
            Assert.NotEqual(created.ID, connected.ID);
            Assert.Equal(new[] { _families }, connected.FamiliesLocations);
            Assert.Equal(new[] { _extra }, connected.ExtraFilesLocations);
        }


        [Fact]
        public void J6_EditedInformation_IsSavedIntoTheIndex_WhichKeepsItsFamilies()
        {
            FamilyFile.Write(_families, "Door", "Doors", -2000023, "800");
            var lib = CreateLibrary("Doors", new BrowserLibrariesConfiguration());
            // Library mode is used for the save, and the reload in FolderShared mode checks that
            // the two modes see the same information.
            var repository = InformationRepository(lib.StorageLocation, RepositoryMode.Library);

            var info = repository.Load();
            info.ShortDescription = "Steel doors";
            info.DateModified = "2024-05-06 07:08";
            // The save must rewrite only the information part, because the Door family is expected
            // to still be in the index afterwards.
            repository.Save(info);

            var again = InformationRepository(lib.StorageLocation, RepositoryMode.FolderShared).Load();
            Assert.Equal(new[] { "Doors", "Steel doors", "2024-05-06 07:08" }, new[] { again.StorageName, again.ShortDescription, again.DateModified });
            Assert.Equal("Door", Index(lib).Family.Single().FamilyName);
        }


        /// <summary>
        /// Takes the place of the file picker by returning the preset location whatever the
        /// arguments are.
        /// </summary>
        private class ChosenLibrary : IExistingLibraryLocationProvider
        {
            public LibraryLocation Chosen { get; set; }

            public LibraryLocation Provide(LibraryLocationFromLibraryXMLProviderArgs args)
            {
                return Chosen;
            }
        }

        /// <summary>
        /// Records each request to show information and returns null, as if the dialog produced no
        /// record.
        /// </summary>
        private class ShownInformation : IXmlInformationProvider
        {
            public List<XmlInformationProviderArgs> Shown { get; } = new List<XmlInformationProviderArgs>();

            public XmlInformation Provide(XmlInformationProviderArgs args)
            {
                Shown.Add(args);
                return null;
            }
        }

        [Fact]
        public void J9_CompanyList_LoadsAddsRemovesShowsAndCloses_ThroughItsViewModel()
        {
            // Sets the program data folder to the test root before any company configuration is
            // built or saved.
            ConfigAppDomain.SetComponentProgramDataForlder(_root);
            var paths = new[] { "X\\A.xml", "X\\B.xml", "Y\\C.xml", "Y\\D.xml" }.Select(p => Path.Combine(_root, p)).ToList();
            // Each index file is created with an empty Families root.
            paths.ForEach(p => { Directory.CreateDirectory(Path.GetDirectoryName(p)); File.WriteAllText(p, "<Families />"); });
            var stored = new BrowserLibrariesConfiguration();
            // Only A, B and C are stored, and D is the location the picker offers later.
            stored.AvailableLibraries.AddRange(paths.Take(3).Select(p => new LibraryLocation(p)));
            stored.ActiveLibraryID = stored.AvailableLibraries[1].ID;
            new CompanyLibrariesConfigFactory().Construct().Save(stored);
            var chosen = new ChosenLibrary { Chosen = new LibraryLocation(paths[3]) };
            var shown = new ShownInformation();
            var vm = new CompanyLibraryRepositoryViewModel(new CompanyLibrariesConfigFactory().Construct(), chosen, shown, _messages);
            bool? closed = null;
            vm.Close += result => closed = result;

            // Loading shows the group of the active library: B is active, so the list holds A and
            // B from folder X.
            vm.ViewLoaded();
            Assert.Equal("B", vm.ActiveLibraryLocation.StorageName);
            Assert.Equal(new[] { "A", "B" }, vm.AvailableLibraryLocations.Select(l => l.StorageName));

            // Picking D from folder Y makes D active and switches the list to Y's libraries, C and
            // D.
            vm.SelectExistingCommand.Execute(null);
            Assert.Equal(new[] { "C", "D" }, vm.AvailableLibraryLocations.Select(l => l.StorageName));
            Assert.Equal("D", vm.ActiveLibraryLocation.StorageName);

            // Removing the active D saves A, B and C, with the first remaining entry, A, as the
            // active one.
            vm.RemovePathCommand.Execute(null);
            var saved = new CompanyLibrariesConfigFactory().Construct().Load();
            Assert.Equal(new[] { "A", "B", "C" }, saved.AvailableLibraries.Select(l => l.StorageName));
            Assert.Equal("A", saved.ActiveLibrary().StorageName);

            vm.ShowEditDescriptionCommand.Execute(null);
            // The information view is opened for the new active entry A in view mode, with the
            // Normal repository mode.
            Assert.Equal(new object[] { paths[0], FormState.ViewMode, RepositoryMode.Normal }, new object[] { shown.Shown[0].Path, shown.Shown[0].FormState, shown.Shown[0].Mode });
            vm.CloseCommand.Execute(null);
            // The Close event is raised with true.
            Assert.True(closed);
        }

        [Fact]
        public void J12_NewCloudLibraryName_IsCheckedOnceAfterTypingSettles_AgainstTheWorkspacesBuckets()
        {
            using (var server = new StandInServer(Path.Combine(_root, "service")))
            {
                // Port 0 lets the server take a free port, and its BaseAddress is then stored as
                // the API URL before the client is initialized.
                server.Start(0);
                AppSettings.SetValue(GlobalConstants.SBApiUrlSetting, server.BaseAddress);
                ApiClient.Initialize(new EventAggregator());
                ApiClient api = ApiClient.GetInstance();
                try
                {
                    api.Login("eve@example.com", "any");
                    // Takes the first workspace of the logged-in account and creates a bucket
                    // named Doors in it, so the name check has a clash to find.
                    string workspace = api.Workspaces().Get().data[0]._id;
                    api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Doors", workspace });
                    // A 100 ms debouncer, so three calls made in quick succession should run only
                    // the last action.
                    var debouncer = new Debouncer(100);
                    var checkedNames = new List<string>();
                    ICollection<string> errors = null;
                    var done = new ManualResetEventSlim();

                    foreach (var typed in new[] { "D", "Doo", "Doors" })
                    {
                        // Each action captures its own typed value, and the second argument is the
                        // callback, which here signals done.
                        debouncer.Debounce(() =>
                        {
                            checkedNames.Add(typed);
                            BucketUtility.ValidateBucketByName(typed, workspace, ref errors);
                        }, done.Set);
                    }

                    // Waits up to ten seconds for the debounced action to finish.
                    Assert.True(done.Wait(10000));
                    // Only the last text, Doors, was checked, because each earlier call was
                    // followed by another within 100 ms.
                    Assert.Equal(new[] { "Doors" }, checkedNames);
                }
                finally
                {
                    // Logout runs even when an assertion fails, so the singleton client is not
                    // left logged in for later tests.
                    api.Logout();
                }
            }
        }
    }
}
