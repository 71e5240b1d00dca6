namespace DrataRo.BimCore.Parameters.Enum
{
    /// <summary>
    /// The pseudo-parameters the browser computes rather than reads from a family: family name,
    /// type name, the running sort-mark number and the "by configuration" mark target.
    /// </summary>
    public enum CalculatedParameter
    {
        FamilyName,
        TypeName,
        SortMarkNumber,
        ByConfiguration
    }
}
