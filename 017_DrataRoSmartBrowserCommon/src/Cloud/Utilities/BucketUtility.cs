using System.Collections.Generic;
using System.Linq;
using System.Web;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Mui;

namespace DrataRo.SmartBrowser.Common.Cloud.Utilities
{
    /// <summary>
    /// Checks of cloud library (bucket) names.
    /// </summary>
    public static class BucketUtility
    {
        /// <summary>
        /// Characters a bucket name may not hold: the name is the last part of the bucket's
        /// address and the file name of its local information file.
        /// </summary>
        private const string ForbiddenCharacters = "\\/:*?\"<>|#%&";

        /// <summary>
        /// The buckets of the workspace (any visible bucket when workspaceId is empty) with this
        /// name, compared ignoring case; empty when the service cannot be asked.
        /// </summary>
        public static IEnumerable<Bucket> GetBucketsByName(string name, string workspaceId)
        {
            var query = HttpUtility.ParseQueryString(string.Empty);
            query["name"] = name;
            if (!string.IsNullOrEmpty(workspaceId))
            {
                query["workspace"] = workspaceId;
            }
            var response = BucketClient.GetInstance().Fetch(query.ToString(), false);
            return response.success && response.data != null ? response.data : new List<Bucket>();
        }

        /// <summary>
        /// False, with the reasons added to errors (created when null), when the name is empty,
        /// holds a forbidden character or is already used in the workspace.
        /// </summary>
        public static bool ValidateBucketByName(string name, string workspaceId, ref ICollection<string> errors)
        {
            errors = errors ?? new List<string>();
            if (string.IsNullOrWhiteSpace(name))
            {
                errors.Add(SmartBrowserMui.GetString("labelLibraryNameCannotBeEmpty", "The library name cannot be empty."));
            }
            else if (name.Any(c => char.IsControl(c) || ForbiddenCharacters.IndexOf(c) >= 0))
            {
                errors.Add(SmartBrowserMui.GetString("labelLibraryNameInvalidCharacters", "The library name may not contain any of " + ForbiddenCharacters));
            }
            else if (GetBucketsByName(name, workspaceId).Any())
            {
                errors.Add(SmartBrowserMui.GetString("labelLibraryNameAlreadyExists", "A library with this name already exists."));
            }
            return errors.Count == 0;
        }
    }
}
