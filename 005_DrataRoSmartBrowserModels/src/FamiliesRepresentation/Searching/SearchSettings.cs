namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching
{
    /// <summary>
    /// Options of the browser's family search; the search uses none yet.
    /// </summary>
    public class SearchSettings
    {
    }
}
