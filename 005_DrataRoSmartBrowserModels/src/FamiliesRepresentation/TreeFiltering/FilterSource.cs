namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering
{
    /// <summary>
    /// Where a tree level reads its grouping value from: InfernalRevitColumn is a column the
    /// browser keeps itself for every family (such as its category).
    /// </summary>
    public enum FilterSource
    {
        InfernalRevitColumn
    }
}
