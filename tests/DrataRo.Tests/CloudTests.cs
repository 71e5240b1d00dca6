/*
 * Runs the cloud clients and the cloud library reader against a StandInServer that the constructor
 * starts in-process and that keeps its files under the test's temp folder. The constructor writes
 * the server's base address into the API URL setting and then initializes ApiClient with the
 * test's own event aggregator, so client events reach any listener built on that aggregator. Each
 * test signs in through the ApiClient singleton, creates buckets with raw POST calls, and checks
 * what the higher-level clients return. The last test runs a whole library life: create,
 * synchronize, download and load from a second session. Dispose signs out, stops the server,
 * deletes the folders and resets ConfigAppDomain. The class is in the "AppDomain" collection, so
 * xUnit does not run it in parallel with the other classes there that also change ConfigAppDomain
 * and static client state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DrataRo.Common.Services.Caching;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Events;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Cloud.Utilities;
using DrataRo.SmartBrowser.Common.Constants;
using DrataRo.SmartBrowser.DAL.BucketGroupSelector;
using DrataRo.SmartBrowser.DAL.FamilyManagers;
using DrataRo.SmartBrowser.DAL.LibraryReaders.Cloud;
using DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using DrataRo.SmartBrowser.DAL.RfaReaders;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryStatusProviders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using DrataRo.Utilities.AppDomainUtils;
using Prism.Events;
using WebService;
using Xunit;

namespace DrataRo.Tests
{
    /// <summary>
    /// The cloud clients against the stand-in web service, started in-process on 127.0.0.1.
    /// </summary>
    [Collection("AppDomain")]
    public class CloudTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder: the
        /// server's storage under "service" and the family, extra and download folders of the last
        /// test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cloud" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Unique product name for ConfigAppDomain.InitAppDomain in the last test; Dispose deletes
        /// the application-data folder of that name.
        /// </summary>
        private readonly string _product = "DrataRoTests" + Guid.NewGuid().ToString("N");
        private readonly StandInServer _server;
        /// <summary>
        /// The same aggregator goes to ApiClient.Initialize and to the BucketSelector, which lets
        /// the selector react to the sign-in and sign-out events the client publishes.
        /// </summary>
        private readonly EventAggregator _events = new EventAggregator();

        public CloudTests()
        {
            _server = new StandInServer(Path.Combine(_folder, "service"));
            // No port is fixed here; the address actually in use is read back from BaseAddress
            // after Start.
            _server.Start(0);
            // Set before ApiClient.Initialize, which points the client at this test's server; the
            // tests build their request URLs from GlobalConstants.SBApiUrl.
            AppSettings.SetValue(GlobalConstants.SBApiUrlSetting, _server.BaseAddress);
            ApiClient.Initialize(_events);
        }

        public void Dispose()
        {
            // Signs out while the server is still running, so the next test's shared client starts
            // with no user.
            ApiClient.GetInstance().Logout();
            _server.Dispose();
            Directory.Delete(_folder, true);
            // Clears the product and session that the last test set, so other classes in the
            // collection start from empty values.
            ConfigAppDomain.InitAppDomain("en", "", "", "");
            // The folder exists only if a test opened a session for this product; a missing folder
            // throws, and the error is ignored.
            try { Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), _product), true); } catch { }
        }

        /// <summary>
        /// After sign-in the selector lists "local", "public", "favorites" and the id of the user's
        /// first workspace, in that order. After sign-out it keeps two groups and is local again,
        /// even though the workspace group was selected.
        /// </summary>
        [Fact]
        public void SignInAndOut_PublishesTheEvents_AndBucketSelectorFollows()
        {
            var selector = new BucketSelector(SmartBrowserType.SbInserter, _events);
            ApiClient api = ApiClient.GetInstance();

            Assert.True(api.Login("ann@example.com", "any").success);
            Assert.Equal("ann@example.com", api.CurrentUser.email);
            // The workspace id comes from the server, so the expected group list is built from it
            // and not written as a literal.
            string workspace = api.Workspaces().Get().data[0]._id;
            Assert.Equal(new[] { "local", "public", "favorites", workspace }, selector.Groups.Select(g => g.id));
            // Index 3 is the workspace group; selecting it first shows that IsLocal after sign-out
            // comes from the sign-out, not from the starting state.
            selector.SelectedBucket = selector.Groups[3];

            api.Logout();
            Assert.Null(api.CurrentUser);
            Assert.Equal(2, selector.Groups.Count);
            Assert.True(selector.IsLocal);
        }

        /// <summary>
        /// Of three buckets in one workspace, only "Doors" is public. The phrase "door" matches
        /// "Doors" and "Doors inside" but not "Windows", so the test expects a case-insensitive
        /// part-of-name match. The public, no-auth query then returns the public bucket alone.
        /// </summary>
        [Fact]
        public void BucketFilter_FindsCloudLibrariesByQueryAndPhrase_NoAuthOnlyPublicOnes()
        {
            ApiClient api = ApiClient.GetInstance();
            api.Login("eve@example.com", "any");
            string workspace = api.Workspaces().Get().data[0]._id;
            // @public is C#'s verbatim-identifier form, needed because public is a keyword; the
            // anonymous object's property is still named "public".
            api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Doors", workspace, @public = true });
            api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Doors inside", workspace });
            api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Windows", workspace });
            var filter = new BucketFilter(new CloudReader());

            // SetQuery returns the filter, so Search is chained on it; here the query only limits
            // results to the workspace.
            filter.SetQuery(HttpUtility.ParseQueryString("workspace=" + workspace)).Search("door");
            Assert.Equal(2, filter.results.Count);
            // Assert.Single after two earlier hits shows that each Search replaces the results
            // instead of adding to them.
            filter.SetQuery(HttpUtility.ParseQueryString("public=true&withPublic=true&noAuth=true")).Search();
            LibraryLocation found = Assert.Single(filter.results);
            // The storage location is built from the bucket's name, not from its id.
            Assert.Equal(GlobalConstants.SBApiUrl + "/buckets/Doors", found.StorageLocation);
            Assert.Equal(LibraryStorageType.Cloud, found.StorageType);
            Assert.Equal("eve@example.com", found.PersonCreated);
        }

        /// <summary>
        /// A bucket is created with a raw POST and then read, renamed, given notes, checked by name
        /// and deleted through BucketClient. Its cache keeps items for a 180-second sliding
        /// expiration.
        /// </summary>
        [Fact]
        public void BucketClient_GetsUpdatesAndDeletesABucket_AsTheOptionsScreenDoes()
        {
            ApiClient api = ApiClient.GetInstance();
            api.Login("bob@example.com", "any");
            string workspace = api.Workspaces().Get().data[0]._id;
            string id = api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Doors", workspace }).data._id;
            // SetBucketCacheService and the cache settings calls each return their own object, so
            // the whole setup is one chained expression.
            BucketClient buckets = BucketClient.GetInstance().SetBucketCacheService(MemoryCacheManager.Cache.GetInstance()
                .SetCacheItemSettings(MemoryCacheManager.CacheItemSettings.GetInstance().SetSlidingExpiration(TimeSpan.FromSeconds(180))));

            Bucket bucket = buckets.Get(id).data;
            Assert.Equal("bob@example.com", bucket.founder.email);
            bucket.name = "Doors 2";
            bucket.notes = "frames added";
            Assert.True(buckets.Update(bucket).success);
            // The second Get must return the updated notes, so the copy cached by the first Get is
            // not served stale after Update.
            Assert.Equal("frames added", buckets.Get(id).data.notes);
            ICollection<string> errors = null;
            // "doors 2" differs from the renamed "Doors 2" only in case, and the test expects it
            // to be rejected. errors starts as null and is filled by ref with one message.
            Assert.False(BucketUtility.ValidateBucketByName("doors 2", workspace, ref errors));
            Assert.Single(errors);

            buckets.Delete(id);
            // After deletion Get reports failure through success = false rather than by throwing.
            Assert.False(buckets.Get(id).success);
        }

        /// <summary>
        /// Three families plus a numbered backup copy go into a cloud library. Synchronize first
        /// adds a new family and then replaces a changed one. A download returns every family and
        /// the index, and a second session with no local data loads the changed family's two types
        /// from the bucket.
        /// </summary>
        [Fact]
        public void CloudLibrary_CreatedFromAFolderOfFamilies_KeepsItsStatusThroughSynchronize_IsLoadedByAnotherUserOnACleanMachine_AndDownloaded()
        {
            // Opens session "A" of this test's product; session "B" later stands for a clean data
            // folder.
            ConfigAppDomain.InitAppDomain("en", _product, "A", "");
            ApiClient api = ApiClient.GetInstance();
            api.Login("cid@example.com", "any");
            string families = Path.Combine(_folder, "Doors");
            // doorA's path is kept so the file can be rewritten and given a later write time
            // further on.
            string doorA = FamilyFile.Write(families, "Door A", "Doors", -2000023, "800 x 2100");
            FamilyFile.Write(families, "Door B", "Doors", -2000023, "900 x 2100");
            FamilyFile.Write(families, "DoorC", "Doors", -2000023, "1000 x 2100");
            // A numbered backup name; the download list at the end has no such file, so backups
            // are not uploaded.
            File.WriteAllText(Path.Combine(families, "DoorC.0001.rfa"), "backup");
            var library = new LibraryLocation(GlobalConstants.SBApiUrl + "/buckets/Doors")
            {
                StorageType = LibraryStorageType.Cloud,
                WorkspaceId = api.Workspaces().Get().data[0]._id,
                FamiliesLocations = new List<string> { families },
                ExtraFilesLocations = new List<string> { Path.Combine(_folder, "Extra") }
            };
            // Kept to show that the first cloud read gives the library a new ID.
            string firstId = library.ID;
            var messages = new RecordingMessageService();
            // One DocumentContainer is shared by the reader, the synchronizer and the connector.
            var doc = new DocumentContainer(new UIApplication());
            var factory = new FamiliesXmlLibraryRepositoryFactory();
            var progress = new ProgressDialogService();
            // The second argument is null. The test calls the reader first in Cloud mode and then
            // in Sync mode.
            var reader = new LibraryReader(doc, null, new RfaFamilyReader(doc, messages, progress, factory), new RfaFamilySynchronizer(doc, messages, progress, factory),
                new RfaCloudConnector(doc, messages, progress, factory), messages);
            // Only the mode and the status found before the read change between calls; library,
            // folders, configuration and XML information stay fixed.
            Func<ReaderMode, LibraryStatus, RfaReaderResult> read = (mode, found) => reader.Provide(new LibraryReaderArgs(mode,
                library, families, library.ExtraFilesLocations[0], new BrowserLibrariesConfiguration(), found, new XmlInformationDefaultFactory().Construct()));
            var status = new XmlLibrarySynchronizationStatusProvider(new XmlFamilyDatePathAndExternalPathReader());
            // Evaluated on each call, so every assertion sees the library status of the files as
            // they are at that moment.
            Func<LibraryStatus> statusNow = () => status.Provide(new LibraryStatusProviderArgs(library, true));

            Assert.Equal(ReadStatus.Success, read(ReaderMode.Cloud, LibraryStatus.None).State);
            Assert.NotEqual(firstId, library.ID);
            // None right after the upload means the index and the files agree.
            Assert.Equal(LibraryStatus.None, statusNow());

            // A new family: Synchronize keeps the three entries and uploads only the new family and its preview.
            FamilyFile.Write(families, "Door D", "Doors", -2000023, "700 x 2100");
            Assert.Equal(LibraryStatus.New, statusNow());
            string stored = Path.Combine(_folder, "service", "buckets", library.ID, "files");
            DateTime before = DateTime.Now.AddDays(-1);
            foreach (string file in Directory.GetFiles(stored))
            {
                File.SetLastWriteTime(file, before);
            }
            var created = factory.Construct(library).Load().Family.ToDictionary(f => f.FamilyName, f => f.DateCreated);
            // The result message counts 1 added of the 4 family files; the update count for the 3
            // existing entries is shown separately through the message service, hence
            // Messages.Last().
            Assert.Equal("1/4 Elements were added successfully.", read(ReaderMode.Sync, statusNow()).Message);
            Assert.StartsWith("0/3 Elements were updated successfully.", messages.Messages.Last());
            var index = factory.Construct(library).Load().Family;
            Assert.All(created, c => Assert.Equal(c.Value, index.Single(f => f.FamilyName == c.Key).DateCreated));
            // Only Door D's family file and preview are newer than the back-dated time, so nothing
            // else was uploaded again.
            Assert.Equal(new[] { "Door D.png", "Door D.rfa" }, Directory.GetFiles(stored).Where(f => File.GetLastWriteTime(f) > before).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(LibraryStatus.None, statusNow());
            // A second Synchronize with status None must not add duplicates; the count stays at 4.
            read(ReaderMode.Sync, statusNow());
            Assert.Equal(4, factory.Construct(library).Load().Family.Count);

            // A changed family: after Synchronize the bucket holds the new file.
            FamilyFile.Write(families, "Door A", "Doors", -2000023, "800 x 2100", "850 x 2100");
            // Moves the write time an hour ahead so the rewritten file is surely later than the
            // date the index holds.
            File.SetLastWriteTime(doorA, DateTime.Now.AddHours(1));
            Assert.Equal(LibraryStatus.Modified, statusNow());
            read(ReaderMode.Sync, statusNow());
            // The bucket copy must match the local rewritten file byte for byte.
            Assert.Equal(File.ReadAllBytes(doorA), File.ReadAllBytes(Path.Combine(stored, "Door A.rfa")));

            string target = Path.Combine(_folder, "download");
            Assert.True(api.Buckets().Download(library.ID, target));
            // Previews are filtered out. Ordinal order puts "Door D.rfa" before "DoorC.rfa"
            // because a space sorts before 'C', and "Doors.xml" last because 's' sorts after 'C'.
            Assert.Equal(new[] { "Door A.rfa", "Door B.rfa", "Door D.rfa", "DoorC.rfa", "Doors.xml" },
                Directory.GetFiles(target).Select(Path.GetFileName).Where(n => !n.EndsWith(".png")).OrderBy(n => n, StringComparer.Ordinal));
            api.Logout();
            // With the local families gone, the load below can only get Door A from the bucket.
            Directory.Delete(families, true);

            // Another user, on a clean data folder, reads the index from the bucket and loads the types.
            ConfigAppDomain.InitAppDomain("en", _product, "B", "");
            // Only the storage location, type and ID are copied, as a second user would have them.
            var cloud = new LibraryLocation(library.StorageLocation) { StorageType = LibraryStorageType.Cloud, ID = library.ID };
            oFamily door = new FamiliesXmlLibraryRepositoryFactory().Construct(cloud).Load().Family.Single(f => f.FamilyName == "Door A");
            string files = GlobalConstants.SBApiUrl + "/buckets/" + library.ID + "/files/";
            // Paths point to the bucket's files URL, with the space in the name percent-encoded as
            // %20.
            Assert.Equal(new[] { files + "Door%20A.rfa", files + "Door%20A.png" }, new[] { door.Path, door.PNGPath });
            messages.Messages.Clear();
            // A new active document gives LoadTypes somewhere to load the types.
            doc.UiApp.ActivateDocument(new Document());
            var dialog = new SelectTypesForLoadViewModel(new List<oFamily> { door });
            var symbols = new FamilyModelManager(doc, messages).LoadTypes(dialog.FamilyTypes[0].FamilyTypes.Select(t => t.Type).ToList());
            // Both types of the rewritten Door A come back; an empty message list means the load
            // reported no errors.
            Assert.Equal(new[] { "800 x 2100", "850 x 2100" }, symbols.Select(s => s.Name).OrderBy(n => n));
            Assert.Empty(messages.Messages);
        }
    }
}
