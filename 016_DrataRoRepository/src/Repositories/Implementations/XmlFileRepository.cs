using System.IO;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.Repository.Repositories.Interfaces;

namespace DrataRo.Repository.Repositories.Implementations
{
    /// <summary>
    /// Repository of one value kept in an XML file: its reader reads and writes the file, and the
    /// default factory supplies the value when nothing can be read.
    /// </summary>
    public partial class XmlFileRepository<T> : IRepository<T>
    {
        private readonly string _path;
        private readonly IFactory<T> _defaultFactory;

        /// <summary>
        /// Repository of the file at path, read and written through reader.
        /// </summary>
        public XmlFileRepository(string path, IXmlReader<T> reader, IFactory<T> defaultFactory)
        {
            _path = path;
            DataReader = reader;
            _defaultFactory = defaultFactory;
        }

        /// <summary>
        /// The reader the value is read and written through.
        /// </summary>
        public IXmlReader<T> DataReader { get; }

        /// <summary>
        /// Normal by default; ReadOnly and ReadOnlyFile store nothing.
        /// </summary>
        public RepositoryMode Mode { get; set; }

        /// <summary>
        /// The value read from the file, or the default factory's value when nothing can be read.
        /// </summary>
        public virtual T Load()
        {
            T item = DataReader.Read();
            if (item == null && _defaultFactory != null)
            {
                item = _defaultFactory.Construct();
            }
            return item;
        }

        /// <summary>
        /// Writes the value through the reader; false in a read-only mode. IO failures throw, so
        /// callers can retry.
        /// </summary>
        public virtual bool Save(T item)
        {
            if (Mode == RepositoryMode.ReadOnly || Mode == RepositoryMode.ReadOnlyFile)
            {
                return false;
            }
            return DataReader.Write(item);
        }

        /// <summary>
        /// Deletes the file; true when it is gone afterwards, false in a read-only mode.
        /// </summary>
        public virtual bool Delete()
        {
            if (Mode == RepositoryMode.ReadOnly || Mode == RepositoryMode.ReadOnlyFile)
            {
                return false;
            }
            try
            {
                if (File.Exists(_path))
                {
                    File.Delete(_path);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
