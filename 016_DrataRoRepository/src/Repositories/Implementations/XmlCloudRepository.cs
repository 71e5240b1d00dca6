using System;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Interfaces;

namespace DrataRo.Repository.Repositories.Implementations
{
    /// <summary>
    /// Repository of a library index kept in a cloud bucket, read and written through its
    /// XmlCloudReader; the default factory supplies the value when nothing can be read.
    /// </summary>
    public class XmlCloudRepository<T> : IRepository<T>
    {
        private readonly IFactory<T> _defaultFactory;

        /// <summary>
        /// Repository of the bucket index at url (the buckets resource) through reader; the
        /// processing and deserialize functions, when given, replace the reader's.
        /// </summary>
        public XmlCloudRepository(string url, XmlCloudReader<T> reader, IFactory<T> defaultFactory,
            Func<T, T> loadProcessingFunc = null, Func<T, T> saveProcessingFunc = null, Func<string, T> deserializeFunc = null)
        {
            DataReader = reader;
            _defaultFactory = defaultFactory;
            reader.Url = reader.Url ?? url;
            reader.LoadProcessingFunc = loadProcessingFunc ?? reader.LoadProcessingFunc;
            reader.SaveProcessingFunc = saveProcessingFunc ?? reader.SaveProcessingFunc;
            reader.DeserializeFunc = deserializeFunc ?? reader.DeserializeFunc;
        }

        /// <summary>
        /// The reader the index is read and written through.
        /// </summary>
        public XmlCloudReader<T> DataReader { get; }

        /// <summary>
        /// Normal by default; ReadOnly and ReadOnlyFile store nothing.
        /// </summary>
        public RepositoryMode Mode { get; set; }

        /// <summary>
        /// The bucket's index, or the default factory's value when nothing can be read.
        /// </summary>
        public T Load()
        {
            T item = DataReader.Read();
            if (item == null && _defaultFactory != null)
            {
                item = _defaultFactory.Construct();
            }
            return item;
        }

        /// <summary>
        /// Uploads the index and registered files; false in a read-only mode. Failures throw, so
        /// callers can retry.
        /// </summary>
        public bool Save(T item)
        {
            if (Mode == RepositoryMode.ReadOnly || Mode == RepositoryMode.ReadOnlyFile)
            {
                return false;
            }
            return DataReader.Write(item);
        }

        /// <summary>
        /// Deletes the bucket; false in a read-only mode or when the service refuses.
        /// </summary>
        public bool Delete()
        {
            if (Mode == RepositoryMode.ReadOnly || Mode == RepositoryMode.ReadOnlyFile || string.IsNullOrEmpty(DataReader.BucketId))
            {
                return false;
            }
            return (DataReader.Api ?? SmartBrowser.Common.Cloud.Clients.ApiClient.GetInstance()).Buckets().Delete(DataReader.BucketId).success;
        }
    }
}
