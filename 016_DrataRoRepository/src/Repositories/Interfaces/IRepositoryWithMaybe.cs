namespace DrataRo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A repository whose store may hold no value yet; only named as a type so far.
    /// </summary>
    public interface IRepositoryWithMaybe<T> : IRepository<T>
    {
    }
}
