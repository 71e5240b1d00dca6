namespace DrataRo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Loads and stores one value.
    /// </summary>
    public interface IRepository<T>
    {
        /// <summary>
        /// How the repository may be used; read-only modes store nothing.
        /// </summary>
        RepositoryMode Mode { get; set; }

        /// <summary>
        /// The stored value, or a default one when nothing is stored.
        /// </summary>
        T Load();

        /// <summary>
        /// Stores the value; true when stored.
        /// </summary>
        bool Save(T item);

        /// <summary>
        /// Removes the stored value; true when removed.
        /// </summary>
        bool Delete();
    }
}
