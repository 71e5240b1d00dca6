namespace DrataRo.Common.Filtering.Interfaces
{
    /// <summary>
    /// Tells whether a value matches a search criteria (e.g. a text that contains the typed text).
    /// </summary>
    public interface ISearchFilter<T>
    {
        /// <summary>
        /// True when value matches criteria.
        /// </summary>
        bool Belongs(T value, object criteria);
    }

    /// <summary>
    /// Reads, from an item, the value that items are filtered or sorted by (e.g. a type's value of
    /// one parameter).
    /// </summary>
    public interface IFilterBy<TItem, TFilterBy, TValue>
    {
        /// <summary>
        /// What the items are filtered by.
        /// </summary>
        TFilterBy FilterBy { get; }

        /// <summary>
        /// The item's value.
        /// </summary>
        TValue GetValue(TItem item);
    }
}
