namespace DrataRo.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Builds a value, e.g. the default a repository returns when nothing can be read.
    /// </summary>
    public interface IFactory<T>
    {
        /// <summary>
        /// Builds a new value.
        /// </summary>
        T Construct();
    }
}
