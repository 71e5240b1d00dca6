using System.Configuration;

namespace DrataRo.SmartBrowser.Common.Constants
{
    /// <summary>
    /// Constants of the browser's cloud libraries.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// The appSettings key that points the cloud clients at another web service, e.g.
        /// &lt;add key="SBApiUrl" value="http://127.0.0.1:8085" /&gt; in the host's config file.
        /// </summary>
        public const string SBApiUrlSetting = "SBApiUrl";

        /// <summary>
        /// The address of the library cloud web service when the setting is absent; the options
        /// screen builds bucket addresses from the same base.
        /// </summary>
        public const string DefaultSBApiUrl = "http://api.library-cloud.example";

        /// <summary>
        /// Base address of the library cloud web service, without a trailing slash; read from the
        /// SBApiUrl setting of the program's config file on each use (the file itself, not the
        /// cached ConfigurationManager.AppSettings, which Mono does not refresh after
        /// AppSettings.SetValue), so a changed setting takes effect at once.
        /// </summary>
        public static string SBApiUrl
        {
            get
            {
                string url = null;
                try
                {
                    url = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[SBApiUrlSetting]?.Value;
                }
                catch
                {
                }
                return string.IsNullOrWhiteSpace(url) ? DefaultSBApiUrl : url.TrimEnd('/');
            }
        }
    }
}
