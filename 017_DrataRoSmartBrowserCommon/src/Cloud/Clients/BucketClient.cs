using System.Collections.Generic;
using System.IO;
using System.Net;
using DrataRo.SmartBrowser.Common.Cloud.Misc;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Constants;

namespace DrataRo.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// Client of the /buckets resource (cloud libraries) of the library cloud web service.
    /// </summary>
    public class BucketClient
    {
        private static BucketClient _instance;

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
        /// The bucket with this id.
        /// </summary>
        public ApiResponse<Bucket> Get(string id)
        {
            return Api.Send<Bucket>("GET", BucketsAddress + "/" + id);
        }

        /// <summary>
        /// Stores the bucket's name, company, description, notes and image; returns it as stored.
        /// </summary>
        public ApiResponse<Bucket> Update(Bucket bucket)
        {
            return Api.Send<Bucket>("PUT", BucketsAddress + "/" + bucket._id, bucket);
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
            return Api.Send<Bucket>("PUT", BucketsAddress + "/" + id + "/cover", File.ReadAllBytes(imagePath));
        }

        /// <summary>
        /// Deletes the bucket with its index and files.
        /// </summary>
        public ApiResponse<object> Delete(string id)
        {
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
