using DrataRo.Repository.Data.Factory.Interfaces;

namespace DrataRo.Repository.Data.Factory
{
    /// <summary>
    /// Gives a new, parameterless-constructed T: the plainest default a repository can fall back to.
    /// </summary>
    public class DefaultFactory<T> : IFactory<T> where T : new()
    {
        /// <summary>
        /// A new T.
        /// </summary>
        public T Construct()
        {
            return new T();
        }
    }
}
