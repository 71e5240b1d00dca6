using System;
using System.IO;
using System.Net;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.Utilities.WebUtils
{
    /// <summary>
    /// Helpers for paths that may be web addresses: checks, address parts and the local cache of
    /// downloaded files.
    /// </summary>
    public static class URLUtils
    {
        /// <summary>
        /// True for an absolute http or https address.
        /// </summary>
        public static bool IsValidURL(this string url)
        {
            Uri uri;
            return !string.IsNullOrEmpty(url)
                && Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// The text after the last '/' or '\', unescaped, e.g. the file name of a path or address:
        /// ".../files/Door%20A.rfa" gives "Door A.rfa".
        /// </summary>
        public static string LastPart(this string path)
        {
            if (path == null)
            {
                return null;
            }
            return Uri.UnescapeDataString(path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1));
        }

        /// <summary>
        /// The address without its last part, keeping the trailing '/': ".../buckets/lib1" gives
        /// ".../buckets/".
        /// </summary>
        public static string RTrim(this string url)
        {
            if (url == null)
            {
                return null;
            }
            return url.Substring(0, url.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// True when the address answers a HEAD request with success. Any failure gives false.
        /// </summary>
        public static bool FileExists(string url)
        {
            if (!IsValidURL(url))
            {
                return false;
            }
            try
            {
                var request = WebRequest.Create(url);
                request.Method = "HEAD";
                request.Timeout = 10000;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return (int)response.StatusCode < 400;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the file at the address: asks the server with a DELETE request and removes the
        /// downloaded copy from the local cache. True when the server accepted; any failure gives
        /// false.
        /// </summary>
        public static bool DeleteFile(string url)
        {
            if (!IsValidURL(url))
            {
                return false;
            }
            try
            {
                string cached = GetCachedFilePath(url);
                if (File.Exists(cached))
                {
                    File.Delete(cached);
                }
            }
            catch
            {
            }
            try
            {
                var request = WebRequest.Create(url);
                request.Method = "DELETE";
                request.Timeout = 10000;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return (int)response.StatusCode < 400;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when a downloaded copy of the address is kept in the local cache folder.
        /// </summary>
        public static bool CachedFileExists(this string url)
        {
            try
            {
                return IsValidURL(url) && File.Exists(GetCachedFilePath(url));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Where the cached copy of an address lives: "Cache\host\path" in the tool's application
        /// data folder.
        /// </summary>
        public static string GetCachedFilePath(string url)
        {
            var uri = new Uri(url);
            string relative = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/').Replace('/', '\\');
            return Path.Combine(ApplicationData.GetFolderInApplicationDataAndToolFolder("Cache", false), uri.Host, relative);
        }
    }
}
