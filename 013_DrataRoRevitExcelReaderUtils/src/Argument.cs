namespace DrataRo.Revit.ExcelReader.Utils
{
    /// <summary>
    /// Implements arguments interface.
    /// </summary>
    /// <param name="value">Argument value.</param>
    class Argument<T> : IArgument<T>
    {
        private T _value;

        public Argument(T value)
        {
            _value = value;
        }

        /// <summary>
        /// Explicit implementation, so Value is readable only through IArgument&lt;T&gt;.
        /// </summary>
        T IArgument<T>.Value => _value;
    }
}
