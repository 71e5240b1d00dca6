namespace DrataRo.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Gives a result for an argument.
    /// </summary>
    public interface IValueProvider<TArgs, TResult>
    {
        /// <summary>
        /// The result for args.
        /// </summary>
        TResult Provide(TArgs args);
    }

    /// <summary>
    /// Gives a value.
    /// </summary>
    public interface IProvider<T>
    {
        /// <summary>
        /// The value.
        /// </summary>
        T Provide();
    }
}
