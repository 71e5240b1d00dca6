namespace DrataRo.Repository.Data.Xml.Interfaces
{
    /// <summary>
    /// Reads a value from its XML source, and writes a value back to the same source, for a
    /// repository.
    /// </summary>
    public interface IXmlReader<T>
    {
        /// <summary>
        /// The value in the source, or default(T) when nothing can be read.
        /// </summary>
        T Read();

        /// <summary>
        /// Writes the value to the source. Returns true when written; IO failures throw.
        /// </summary>
        bool Write(T value);
    }
}
