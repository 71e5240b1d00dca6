using System;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Data.Xml.Interfaces;

namespace DrataRo.Repository.Repositories.Implementations
{
    public partial class XmlFileRepository<T>
    {
        /// <summary>
        /// Repository of the file at path through reader, with a deserialize function that turns
        /// the file's text into T and processing applied after loading and before saving. The
        /// functions go to the reader, which must then be an XmlFullReaderAdditionalReaders; a
        /// function left null keeps the reader's own.
        /// </summary>
        public XmlFileRepository(string path, IXmlReader<T> reader, IFactory<T> defaultFactory,
            Func<T, T> loadProcessingFunc, Func<T, T> saveProcessingFunc, Func<string, T> deserializeFunc)
            : this(path, reader, defaultFactory)
        {
            if (loadProcessingFunc == null && saveProcessingFunc == null && deserializeFunc == null)
            {
                return;
            }
            var fullReader = reader as XmlFullReaderAdditionalReaders<T>;
            if (fullReader == null)
            {
                throw new ArgumentException("Processing and deserialize functions need an XmlFullReaderAdditionalReaders reader.", nameof(reader));
            }
            fullReader.LoadProcessingFunc = loadProcessingFunc ?? fullReader.LoadProcessingFunc;
            fullReader.SaveProcessingFunc = saveProcessingFunc ?? fullReader.SaveProcessingFunc;
            fullReader.DeserializeFunc = deserializeFunc ?? fullReader.DeserializeFunc;
        }
    }
}
