namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto
{
    /// <summary>
    /// One level of the families tree: the id of the filter factory that groups the families, and
    /// where the grouping value comes from.
    /// </summary>
    public class TreeFilter
    {
        public TreeFilter()
        {
        }

        public TreeFilter(string factoryId, FilterSource source)
        {
            FactoryId = factoryId;
            Source = source;
        }

        public string FactoryId { get; set; }

        public FilterSource Source { get; set; }
    }
}
