namespace DrataRo.ElementExtentions.StorageClasses.CNC.DataClasses
{
    /// <summary>
    /// The kind of a cutting instruction.
    /// </summary>
    public enum CncCommand
    {
        None
    }
}
