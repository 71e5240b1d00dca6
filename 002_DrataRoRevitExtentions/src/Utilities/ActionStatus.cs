namespace DrataRo.Revit.Extentions.Utilities
{
    /// <summary>
    /// What a modification does to a family type or parameter. None (0) is the value of a record
    /// that nothing was done to, so it is written to XML as such.
    /// </summary>
    public enum ActionStatus
    {
        None,
        New,
        Modified,
        Renamed,
        Deleted
    }
}
