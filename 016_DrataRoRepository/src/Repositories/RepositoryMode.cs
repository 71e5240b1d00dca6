namespace DrataRo.Repository.Repositories
{
    /// <summary>
    /// How a repository may be used. The default, Normal, reads and writes; ReadOnly and
    /// ReadOnlyFile only read.
    /// </summary>
    public enum RepositoryMode
    {
        Normal = 0,
        Full,
        Edit,
        Library,
        FolderShared,
        ReadOnly,
        ReadOnlyFile
    }
}
