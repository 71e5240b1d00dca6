namespace DrataRo.BimCore.Enums
{
    /// <summary>
    /// Where a library parameter comes from. Parameter lists are ordered by it: the calculated
    /// name parameters first, then built-in, shared and family-defined parameters.
    /// </summary>
    public enum ParameterSource
    {
        Calculated,
        BuiltIn,
        Shared,
        Family
    }
}
