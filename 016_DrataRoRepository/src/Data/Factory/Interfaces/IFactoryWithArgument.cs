namespace DrataRo.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Builds a value from an argument, e.g. a search filter from the search text.
    /// </summary>
    public interface IFactory<TResult, TArg>
    {
        /// <summary>
        /// Builds a new value for the argument.
        /// </summary>
        TResult Construct(TArg argument);
    }
}
