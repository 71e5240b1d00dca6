using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Misc;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.Cloud
{
    /// <summary>
    /// Simple class for fetching results bassed on set query.
    /// </summary>
    public class BucketFilter
    {
        /// <summary>
        /// Cloud data Reader
        /// </summary>
        private CloudReader _reader;

        /// <summary>
        /// Property for set and get cloud reader
        /// </summary>
        public CloudReader Reader
        {
            get { return _reader; }
            set { _reader = value; }
        }

        /// <summary>
        /// Client for communication with
        /// Smart Browser API resource /buckets
        /// </summary>
        public BucketClient client = BucketClient.GetInstance();

        /// <summary>
        /// Results get from LibrariesLoader
        /// </summary>
        public List<LibraryLocation> results = new List<LibraryLocation>();

        /// <summary>
        /// Query to send to the API
        /// </summary>
        public NameValueCollection query = HttpUtility.ParseQueryString(string.Empty);

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="reader"></param>
        public BucketFilter(CloudReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// Set query and copy query from the Query wnd for search
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public BucketFilter SetQuery(NameValueCollection query)
        {
            this.query = query.Copy();
            // Returns this so calls can be chained, e.g. SetQuery(q).Search("doors").
            return this;
        }

        /// <summary>
        /// Search query by pharase, result is stored in results list
        /// </summary>
        /// <param name="phrase"></param>
        public void Search(string phrase = "")
        {
            // Set replaces any earlier phrase rather than adding a second value; the default sends
            // an empty phrase.
            query.Set("phrase", phrase);
            GetResults();
        }

        /// <summary>
        /// Fetches buckets for the current query, result is stored in results list
        /// </summary>
        public List<LibraryLocation> GetResults()
        {
            // noAuth is passed to Fetch as a separate argument and removed from a copy of the query
            // that is sent, so a later call on the same query fetches with the same noAuth.
            bool noAuth = query.Get("noAuth") == "true";
            NameValueCollection sentQuery = query.Copy();
            sentQuery.Remove("noAuth");

            ApiResponse<List<Common.Cloud.Models.Bucket>> response = client.Fetch(sentQuery.ToString(), noAuth);
            // On an unsuccessful response, results keep their previous value, so callers get the
            // last successful list (empty at first).
            if (response.success == true)
            {
                results = _reader.GetLibraryLocations(response.data);
            }
            return results;
        }

    }
}
