namespace DrataRo.SmartBrowser.Models
{
    /// <summary>
    /// What a library read does: create a new library, synchronize one with its folders, connect a
    /// cloud library, add folders, or add library information.
    /// </summary>
    public enum ReaderMode
    {
        New,
        Sync,
        Cloud,
        AddFolders,
        AddInformation
    }
}
