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
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cloud" + Guid.NewGuid().ToString("N"));
        private readonly string _product = "DrataRoTests" + Guid.NewGuid().ToString("N");
        private readonly StandInServer _server;
        private readonly EventAggregator _events = new EventAggregator();

        public CloudTests()
        {
            _server = new StandInServer(Path.Combine(_folder, "service"));
            _server.Start(0);
            AppSettings.SetValue(GlobalConstants.SBApiUrlSetting, _server.BaseAddress);
            ApiClient.Initialize(_events);
        }

        public void Dispose()
        {
            ApiClient.GetInstance().Logout();
            _server.Dispose();
            Directory.Delete(_folder, true);
            ConfigAppDomain.InitAppDomain("en", "", "", "");
            try { Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), _product), true); } catch { }
        }

        [Fact]
        public void SignInAndOut_PublishesTheEvents_AndBucketSelectorFollows()
        {
            var selector = new BucketSelector(SmartBrowserType.SbInserter, _events);
            ApiClient api = ApiClient.GetInstance();

            Assert.True(api.Login("ann@example.com", "any").success);
            Assert.Equal("ann@example.com", api.CurrentUser.email);
            string workspace = api.Workspaces().Get().data[0]._id;
            Assert.Equal(new[] { "local", "public", "favorites", workspace }, selector.Groups.Select(g => g.id));
            selector.SelectedBucket = selector.Groups[3];

            api.Logout();
            Assert.Null(api.CurrentUser);
            Assert.Equal(2, selector.Groups.Count);
            Assert.True(selector.IsLocal);
        }

        [Fact]
        public void BucketFilter_FindsCloudLibrariesByQueryAndPhrase_NoAuthOnlyPublicOnes()
        {
            ApiClient api = ApiClient.GetInstance();
            api.Login("eve@example.com", "any");
            string workspace = api.Workspaces().Get().data[0]._id;
            api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Doors", workspace, @public = true });
            api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Doors inside", workspace });
            api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Windows", workspace });
            var filter = new BucketFilter(new CloudReader());

            filter.SetQuery(HttpUtility.ParseQueryString("workspace=" + workspace)).Search("door");
            Assert.Equal(2, filter.results.Count);
            filter.SetQuery(HttpUtility.ParseQueryString("public=true&withPublic=true&noAuth=true")).Search();
            LibraryLocation found = Assert.Single(filter.results);
            Assert.Equal(GlobalConstants.SBApiUrl + "/buckets/Doors", found.StorageLocation);
            Assert.Equal(LibraryStorageType.Cloud, found.StorageType);
            Assert.Equal("eve@example.com", found.PersonCreated);
        }

        [Fact]
        public void BucketClient_GetsUpdatesAndDeletesABucket_AsTheOptionsScreenDoes()
        {
            ApiClient api = ApiClient.GetInstance();
            api.Login("bob@example.com", "any");
            string workspace = api.Workspaces().Get().data[0]._id;
            string id = api.Send<Bucket>("POST", GlobalConstants.SBApiUrl + "/buckets", new { name = "Doors", workspace }).data._id;
            BucketClient buckets = BucketClient.GetInstance().SetBucketCacheService(MemoryCacheManager.Cache.GetInstance()
                .SetCacheItemSettings(MemoryCacheManager.CacheItemSettings.GetInstance().SetSlidingExpiration(TimeSpan.FromSeconds(180))));

            Bucket bucket = buckets.Get(id).data;
            Assert.Equal("bob@example.com", bucket.founder.email);
            bucket.name = "Doors 2";
            bucket.notes = "frames added";
            Assert.True(buckets.Update(bucket).success);
            Assert.Equal("frames added", buckets.Get(id).data.notes);
            ICollection<string> errors = null;
            Assert.False(BucketUtility.ValidateBucketByName("doors 2", workspace, ref errors));
            Assert.Single(errors);

            buckets.Delete(id);
            Assert.False(buckets.Get(id).success);
        }

        [Fact]
        public void CloudLibrary_CreatedFromAFolderOfFamilies_IsLoadedByAnotherUserOnACleanMachine_AndDownloaded()
        {
            ConfigAppDomain.InitAppDomain("en", _product, "A", "");
            ApiClient api = ApiClient.GetInstance();
            api.Login("cid@example.com", "any");
            string families = Path.Combine(_folder, "Doors");
            FamilyFile.Write(families, "Door Single", "Doors", -2000023, "800 x 2100");
            var library = new LibraryLocation(GlobalConstants.SBApiUrl + "/buckets/Doors")
            {
                StorageType = LibraryStorageType.Cloud,
                WorkspaceId = api.Workspaces().Get().data[0]._id,
                FamiliesLocations = new List<string> { families }
            };
            string firstId = library.ID;
            var messages = new RecordingMessageService();
            var doc = new DocumentContainer(new UIApplication());
            var connector = new RfaCloudConnector(doc, messages, new ProgressDialogService(), new FamiliesXmlLibraryRepositoryFactory());
            Assert.Equal(ReadStatus.Success, new LibraryReader(doc, null, null, null, connector, messages).Provide(new LibraryReaderArgs(ReaderMode.Cloud,
                library, families, Path.Combine(_folder, "Extra"), new BrowserLibrariesConfiguration(), LibraryStatus.None, new XmlInformationDefaultFactory().Construct())).State);
            Assert.NotEqual(firstId, library.ID);
            string target = Path.Combine(_folder, "download");
            Assert.True(api.Buckets().Download(library.ID, target));
            Assert.True(File.Exists(Path.Combine(target, "Door Single.rfa")));
            Assert.True(File.Exists(Path.Combine(target, "Doors.xml")));
            api.Logout();
            Directory.Delete(families, true);

            // Another user, on a clean data folder, reads the index from the bucket and loads a type.
            ConfigAppDomain.InitAppDomain("en", _product, "B", "");
            var cloud = new LibraryLocation(library.StorageLocation) { StorageType = LibraryStorageType.Cloud, ID = library.ID };
            oFamily door = new FamiliesXmlLibraryRepositoryFactory().Construct(cloud).Load().Family.Single();
            string files = GlobalConstants.SBApiUrl + "/buckets/" + library.ID + "/files/";
            Assert.Equal(new[] { files + "Door%20Single.rfa", files + "Door%20Single.png" }, new[] { door.Path, door.PNGPath });
            doc.UiApp.ActivateDocument(new Document());
            var dialog = new SelectTypesForLoadViewModel(new List<oFamily> { door });
            FamilySymbol symbol = new FamilyModelManager(doc, messages).LoadTypes(dialog.FamilyTypes[0].FamilyTypes.Select(t => t.Type).ToList()).Single();
            Assert.Equal(new[] { "Door Single", "800 x 2100" }, new[] { symbol.FamilyName, symbol.Name });
            Assert.Empty(messages.Messages);
        }
    }
}
