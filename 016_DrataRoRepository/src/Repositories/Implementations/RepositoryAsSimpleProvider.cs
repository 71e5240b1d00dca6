using DrataRo.Repository.Repositories.Interfaces;

namespace DrataRo.Repository.Repositories.Implementations
{
    /// <summary>
    /// Repository of a value held in memory: Load returns the value, Save keeps the new one.
    /// </summary>
    public class RepositoryAsSimpleProvider<T> : IRepository<T>
    {
        private T _item;

        /// <summary>
        /// Repository of the given value.
        /// </summary>
        public RepositoryAsSimpleProvider(T item)
        {
            _item = item;
        }

        /// <summary>
        /// Normal by default; ReadOnly and ReadOnlyFile keep the value as it is.
        /// </summary>
        public RepositoryMode Mode { get; set; }

        /// <summary>
        /// The value held.
        /// </summary>
        public T Load()
        {
            return _item;
        }

        /// <summary>
        /// Keeps the new value; false in a read-only mode.
        /// </summary>
        public bool Save(T item)
        {
            if (Mode == RepositoryMode.ReadOnly || Mode == RepositoryMode.ReadOnlyFile)
            {
                return false;
            }
            _item = item;
            return true;
        }

        /// <summary>
        /// Forgets the value.
        /// </summary>
        public bool Delete()
        {
            _item = default(T);
            return true;
        }
    }
}
