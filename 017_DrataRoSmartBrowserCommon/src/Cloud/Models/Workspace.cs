namespace DrataRo.SmartBrowser.Common.Cloud.Models
{
    /// <summary>
    /// A workspace of the signed-in user; cloud libraries (buckets) are kept in workspaces.
    /// </summary>
    public class Workspace
    {
        /// <summary>
        /// The workspace's id.
        /// </summary>
        public string _id { get; set; }

        /// <summary>
        /// The workspace's name.
        /// </summary>
        public string name { get; set; }
    }
}
