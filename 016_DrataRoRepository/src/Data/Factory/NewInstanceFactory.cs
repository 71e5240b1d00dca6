using DrataRo.Repository.Data.Factory.Interfaces;

namespace DrataRo.Repository.Data.Factory
{
    /// <summary>
    /// Factory that builds a value with the type's parameterless constructor.
    /// </summary>
    public class NewInstanceFactory<T> : IFactory<T> where T : new()
    {
        /// <summary>
        /// Returns new T().
        /// </summary>
        public T Construct()
        {
            return new T();
        }
    }
}
