namespace DrataRo.SmartBrowser.Models.Buckets
{
    /// <summary>
    /// A group of cloud libraries (buckets) the browser lists together, such as local libraries,
    /// favourites or one workspace: its display name, the query that fetches its buckets and an id.
    /// </summary>
    public class BucketGroup
    {
        public BucketGroup(string name, string query, string id)
        {
            this.name = name;
            this.query = query;
            this.id = id;
        }

        public string name { get; }
        public string query { get; }
        public string id { get; }

        public override string ToString()
        {
            return name;
        }
    }
}
