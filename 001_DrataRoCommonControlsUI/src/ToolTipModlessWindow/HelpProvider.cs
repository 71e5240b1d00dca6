using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.CommonControls.UI.ToolTipModlessWindow
{
    /// <summary>
    /// Reads the help pages from the help site whose address ConfigAppDomain holds (the help URL).
    /// The site lists its pages in HelpItems.xml (a HelpItemsList giving the keys) and serves each
    /// page as &lt;key&gt;.html; image references in a page are relative to the site.
    /// </summary>
    public class HelpProvider
    {
        /// <summary>
        /// Name of the site's page list.
        /// </summary>
        public const string IndexFileName = "HelpItems.xml";

        private static readonly Regex ImageSource = new Regex("(<img\\b[^>]*?\\bsrc\\s*=\\s*)([\"'])(.*?)\\2", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Downloads every page the site lists, stamped with the time of the download.
        /// </summary>
        public HelpItemsList GetHelpOnlineContent()
        {
            using (var client = CreateClient())
            {
                HelpItemsList index;
                using (var reader = new StringReader(client.DownloadString(new Uri(HelpSite(), IndexFileName))))
                {
                    index = (HelpItemsList)new XmlSerializer(typeof(HelpItemsList)).Deserialize(reader);
                }
                var result = new HelpItemsList { LastSyncDate = DateTime.Now };
                foreach (var item in index.Items.Where(i => !string.IsNullOrWhiteSpace(i.Key)))
                {
                    result.Items.Add(new HelpItem { Key = item.Key, Content = client.DownloadString(PageAddress(item.Key)) });
                }
                return result;
            }
        }

        /// <summary>
        /// Downloads the images the page refers to into imagesFolder and points the references at
        /// those files, so the page shows without a network. An image that cannot be downloaded
        /// keeps its reference.
        /// </summary>
        public string ChangeToOfflineImages(string content, string imagesFolder)
        {
            if (string.IsNullOrEmpty(content))
            {
                return content;
            }
            Uri site = HelpSite();
            using (var client = CreateClient())
            {
                return ImageSource.Replace(content, match =>
                {
                    try
                    {
                        var image = new Uri(site, WebUtility.HtmlDecode(match.Groups[3].Value));
                        if (image.Scheme == "data")
                        {
                            return match.Value;
                        }
                        string file = Path.Combine(imagesFolder, Path.GetFileName(Uri.UnescapeDataString(image.AbsolutePath)));
                        client.DownloadFile(image, file);
                        return match.Groups[1].Value + match.Groups[2].Value + new Uri(file).AbsoluteUri + match.Groups[2].Value;
                    }
                    catch
                    {
                        return match.Value;
                    }
                });
            }
        }

        /// <summary>
        /// The stored page for key; the default page when the key is null or not stored.
        /// </summary>
        public string GetHelpOfflinePageSource(HelpItemsList list, string key, string helpFilesFolder, string defaultImagePath)
        {
            HelpItem item = key == null ? null : list?.Items?.FirstOrDefault(i => i.Key == key);
            return item?.Content ?? DefaultPage(defaultImagePath);
        }

        /// <summary>
        /// The site's page for key, made to load its images from the site; the default page when
        /// the key is null or the page cannot be downloaded.
        /// </summary>
        public string GetHelpOnlinePageSource(string key, string defaultImagePath)
        {
            if (key == null)
            {
                return DefaultPage(defaultImagePath);
            }
            try
            {
                using (var client = CreateClient())
                {
                    string page = client.DownloadString(PageAddress(key));
                    // The page is shown from a string, so relative references need the site as base.
                    string baseTag = "<base href=\"" + WebUtility.HtmlEncode(HelpSite().AbsoluteUri) + "\">";
                    var head = new Regex("<head[^>]*>", RegexOptions.IgnoreCase).Match(page);
                    return head.Success ? page.Insert(head.Index + head.Length, baseTag) : baseTag + page;
                }
            }
            catch
            {
                return DefaultPage(defaultImagePath);
            }
        }

        /// <summary>
        /// The page shown when there is no help topic: the default image alone.
        /// </summary>
        private static string DefaultPage(string defaultImagePath)
        {
            return "<html><body style=\"margin:0\"><img src=\"" + new Uri(defaultImagePath).AbsoluteUri + "\" style=\"width:100%\"></body></html>";
        }

        private static WebClient CreateClient()
        {
            return new WebClient { Encoding = Encoding.UTF8 };
        }

        /// <summary>
        /// The help URL as a folder address (ending with a slash).
        /// </summary>
        private static Uri HelpSite()
        {
            string url = ConfigAppDomain.GetHelpUrl();
            return new Uri(url.EndsWith("/") ? url : url + "/");
        }

        private static Uri PageAddress(string key)
        {
            return new Uri(HelpSite(), Uri.EscapeDataString(key) + ".html");
        }
    }
}
