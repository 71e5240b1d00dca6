namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView
{
    /// <summary>
    /// Lets the user pick a path (a folder or a file).
    /// </summary>
    public interface IBrowseForItem
    {
        /// <summary>
        /// The chosen path, or null when the user cancels; previousPath is where to start.
        /// </summary>
        string Browse(string previousPath);
    }
}
