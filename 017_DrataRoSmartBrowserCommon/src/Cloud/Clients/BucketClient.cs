using System.Collections.Generic;
using System.IO;
using System.Net;
using DrataRo.Common.Services.Caching;
using DrataRo.SmartBrowser.Common.Cloud.Misc;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Constants;
using Newtonsoft.Json;

namespace DrataRo.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// Client of the /buckets resource (cloud libraries) of the library cloud web service.
    /// </summary>
    public class BucketClient
    {
        private static BucketClient _instance;
        private MemoryCacheManager.Cache _cache;

        /// <summary>
        /// The one bucket client of the process.
        /// </summary>
        public static BucketClient GetInstance()
        {
            return _instance ?? (_instance = new BucketClient());
        }

        private static string BucketsAddress
        {
            get { return GlobalConstants.SBApiUrl + "/buckets"; }
        }

        private static ApiClient Api
        {
            get { return ApiClient.GetInstance(); }
        }

        /// <summary>
        /// The buckets matching the query string (e.g. "workspace=id&amp;phrase=doors"); noAuth
        /// sends it without the sign-in.
        /// </summary>
        public ApiResponse<List<Bucket>> Fetch(string query, bool noAuth)
        {
            return Api.Send<List<Bucket>>("GET", BucketsAddress + "?" + query, null, noAuth);
        }

        /// <summary>
        /// Keeps the buckets that Get reads in cache, under the cache's item settings; returns
        /// this client.
        /// </summary>
        public BucketClient SetBucketCacheService(MemoryCacheManager.Cache cache)
        {
            _cache = cache;
            return this;
        }

        /// <summary>
        /// The bucket with this id, from the cache when one is set and holds it.
        /// </summary>
        public ApiResponse<Bucket> Get(string id)
        {
            // The cache holds the bucket's JSON, so callers that change the returned bucket do
            // not change the cached one; an empty text marks a deleted bucket.
            if (_cache?.Get(CacheKey(id)) is string json && json.Length > 0)
            {
                return new ApiResponse<Bucket> { success = true, data = JsonConvert.DeserializeObject<Bucket>(json) };
            }
            return Cached(id, Api.Send<Bucket>("GET", BucketsAddress + "/" + id));
        }

        /// <summary>
        /// Stores the bucket's name, company, description and notes (SetCover sets the image);
        /// returns it as stored.
        /// </summary>
        public ApiResponse<Bucket> Update(Bucket bucket)
        {
            return Cached(bucket._id, Api.Send<Bucket>("PUT", BucketsAddress + "/" + bucket._id, bucket));
        }

        private static string CacheKey(string id)
        {
            return "DrataRo.SmartBrowser.Bucket." + id;
        }

        private ApiResponse<Bucket> Cached(string id, ApiResponse<Bucket> response)
        {
            if (response.success && _cache != null)
            {
                _cache.Set(CacheKey(id), JsonConvert.SerializeObject(response.data));
            }
            return response;
        }

        /// <summary>
        /// Uploads the image file as the bucket's cover; success is false when the file cannot be
        /// read or the upload fails.
        /// </summary>
        public ApiResponse<Bucket> SetCover(string id, string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath))
            {
                return new ApiResponse<Bucket>();
            }
            return Cached(id, Api.Send<Bucket>("PUT", BucketsAddress + "/" + id + "/cover", File.ReadAllBytes(imagePath)));
        }

        /// <summary>
        /// Deletes the bucket with its index and files.
        /// </summary>
        public ApiResponse<object> Delete(string id)
        {
            _cache?.Set(CacheKey(id), string.Empty);
            return Api.Send<object>("DELETE", BucketsAddress + "/" + id);
        }

        /// <summary>
        /// Writes the bucket's files into folder, and its index as "&lt;name&gt;.xml"; false when
        /// the bucket cannot be read or a file cannot be written.
        /// </summary>
        public bool Download(string id, string folder)
        {
            var bucket = Get(id);
            var files = Api.Send<List<string>>("GET", BucketsAddress + "/" + id + "/files");
            if (!bucket.success || !files.success)
            {
                return false;
            }
            try
            {
                Directory.CreateDirectory(folder);
                foreach (string name in files.data)
                {
                    File.WriteAllBytes(Path.Combine(folder, name), Api.Transfer("GET", BucketsAddress + "/" + id + "/files/" + System.Uri.EscapeDataString(name)));
                }
                try
                {
                    File.WriteAllBytes(Path.Combine(folder, bucket.data.name + ".xml"), Api.Transfer("GET", BucketsAddress + "/" + id + "/xml"));
                }
                catch (WebException)
                {
                    // A bucket saved without an index has only its files.
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
