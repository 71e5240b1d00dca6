using System.Collections.Specialized;
using System.Web;

namespace DrataRo.SmartBrowser.Common.Cloud.Misc
{
    /// <summary>
    /// Query helpers of the cloud clients.
    /// </summary>
    public static class NameValueCollectionExtensions
    {
        /// <summary>
        /// A copy whose ToString() is the URL query string of the entries (as the copy is sent
        /// as the query of a bucket search).
        /// </summary>
        public static NameValueCollection Copy(this NameValueCollection source)
        {
            NameValueCollection copy = HttpUtility.ParseQueryString(string.Empty);
            copy.Add(source);
            return copy;
        }
    }
}
