namespace DrataRo.SmartBrowser.Common.Cloud.Models
{
    /// <summary>
    /// A user of the library cloud web service (JSON names as the service sends them).
    /// </summary>
    public class User
    {
        /// <summary>
        /// The user's e-mail, shown as the library's creator.
        /// </summary>
        public string email { get; set; }
    }
}
