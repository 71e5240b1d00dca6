namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    /// <summary>
    /// One search: the text, how values are compared with it, and which values of a family (and
    /// of its types) are compared.
    /// </summary>
    public class SearchModel
    {
        public string SearchCriteria { get; set; }

        public SearchFilterFactory SearchFilterFactory { get; set; }

        public FamilyValuesGetterFactory FamilyValueGetterFactory { get; set; }
    }
}
