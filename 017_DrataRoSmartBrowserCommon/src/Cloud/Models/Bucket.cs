namespace DrataRo.SmartBrowser.Common.Cloud.Models
{
    /// <summary>
    /// A cloud library (bucket) as the library cloud web service describes it.
    /// </summary>
    public class Bucket
    {
        /// <summary>
        /// The bucket's id.
        /// </summary>
        public string _id { get; set; }

        /// <summary>
        /// The library name, unique in its workspace.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// The cover image's path or address.
        /// </summary>
        public string image { get; set; }

        /// <summary>
        /// The company name.
        /// </summary>
        public string company { get; set; }

        /// <summary>
        /// The short description.
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// The notes (modification description).
        /// </summary>
        public string notes { get; set; }

        /// <summary>
        /// Creation time, a DateTime.Parse-able text.
        /// </summary>
        public string createdAt { get; set; }

        /// <summary>
        /// Time of the last change, a DateTime.Parse-able text.
        /// </summary>
        public string updatedAt { get; set; }

        /// <summary>
        /// The user who created the bucket.
        /// </summary>
        public User founder { get; set; }

        /// <summary>
        /// Number of families and size of the files.
        /// </summary>
        public BucketStats stats { get; set; }
    }

    /// <summary>
    /// Figures of a bucket: the families in its index and the bytes of its files.
    /// </summary>
    public class BucketStats
    {
        /// <summary>
        /// Number of families in the library index.
        /// </summary>
        public int count { get; set; }

        /// <summary>
        /// Total size of the library's files in bytes.
        /// </summary>
        public long size { get; set; }
    }
}
