using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching
{
    /// <summary>
    /// Picks the items that match a search.
    /// </summary>
    public interface ISearcher<T>
    {
        IEnumerable<T> Search(IEnumerable<T> items);
    }
}
