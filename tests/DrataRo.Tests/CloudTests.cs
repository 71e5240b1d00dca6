using System;
using System.Collections.Generic;
using System.IO;
using DrataRo.Common.Services.Caching;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Events;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Cloud.Utilities;
using DrataRo.SmartBrowser.Common.Constants;
using DrataRo.Utilities.AppDomainUtils;
using Prism.Events;
using WebService;
using Xunit;

namespace DrataRo.Tests
{
    public class CloudIndex
    {
        public List<string> Family { get; set; } = new List<string>();
    }

    public class CloudIndexFactory : IFactory<CloudIndex>
    {
        public CloudIndex Construct()
        {
            return new CloudIndex();
        }
    }

    /// <summary>
    /// The cloud clients against the stand-in web service, started in-process on 127.0.0.1.
    /// </summary>
    [Collection("AppDomain")]
    public class CloudTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cloud" + Guid.NewGuid().ToString("N"));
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
        }

        [Fact]
        public void ApiClient_SignsInAndOut_PublishingTheEvents()
        {
            User signedIn = null;
            bool signedOut = false;
            _events.GetEvent<OnLoginEvent<User>>().Subscribe(user => signedIn = user);
            _events.GetEvent<OnLogoutEvent>().Subscribe(() => signedOut = true);
            ApiClient api = ApiClient.GetInstance();

            Assert.True(api.Login("ann@example.com", "any").success);
            Assert.Equal("ann@example.com", signedIn.email);
            Assert.Equal("ann@example.com", api.CurrentUser.email);
            Assert.Equal("ann@example.com", api.Workspaces().Get().data[0].name);

            api.Logout();
            Assert.True(signedOut);
            Assert.Null(api.CurrentUser);
            Assert.False(api.Workspaces().Get().success);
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
        public void XmlCloudRepository_CreatesTheBucketOnFirstSave_AndLoadsTheIndexBack()
        {
            ApiClient api = ApiClient.GetInstance();
            api.Login("cid@example.com", "any");
            string family = Path.Combine(_folder, "Door.rfa");
            File.WriteAllText(family, "family");
            string newId = null;
            var reader = new XmlCloudReader<CloudIndex>
            {
                BucketName = "Windows",
                BucketId = "not-created-yet",
                Workspace = api.Workspaces().Get().data[0]._id,
                Api = api,
                OnIdChanged = id => newId = id
            };
            var repository = new XmlCloudRepository<CloudIndex>(GlobalConstants.SBApiUrl + "/buckets/", reader, new CloudIndexFactory());
            Assert.Empty(repository.Load().Family);

            reader.AddFilePath(family);
            Assert.True(repository.Save(new CloudIndex { Family = { family } }));
            Assert.NotNull(newId);

            var again = new XmlCloudRepository<CloudIndex>(GlobalConstants.SBApiUrl + "/buckets/", new XmlCloudReader<CloudIndex> { BucketId = newId }, new CloudIndexFactory());
            Assert.Equal(family, again.Load().Family[0]);
            Assert.Equal(6, BucketClient.GetInstance().Get(newId).data.stats.size);
        }
    }
}
