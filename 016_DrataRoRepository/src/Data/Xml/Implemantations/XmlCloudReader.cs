using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.Utilities.WebUtils;

namespace DrataRo.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes a library index kept in a cloud bucket at Url + BucketId + "/xml". Writing
    /// creates the bucket when it has none yet (reporting the new id through OnIdChanged),
    /// uploads the files registered with AddFilePath, naming each in the index by its address in
    /// the bucket and keeping each in the download cache, and keeps a local copy at OriginalXMLPath.
    /// </summary>
    public class XmlCloudReader<T> : IXmlReader<T>
    {
        private readonly List<string> _filePaths = new List<string>();
        private readonly Dictionary<string, string> _addresses = new Dictionary<string, string>();
        private Dictionary<string, object> _properties = new Dictionary<string, object>();

        /// <summary>
        /// Address of the buckets resource, e.g. "http://host/buckets/".
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Name given to the bucket when it is created.
        /// </summary>
        public string BucketName { get; set; }

        /// <summary>
        /// The bucket is public: it is read without the sign-in and created as public.
        /// </summary>
        public bool PublicBucket { get; set; }

        /// <summary>
        /// Id of the bucket; a value the service does not know means the bucket is created on the
        /// first write.
        /// </summary>
        public string BucketId { get; set; }

        /// <summary>
        /// Local copy of the index, read when the bucket cannot be; empty for none.
        /// </summary>
        public string OriginalXMLPath { get; set; }

        /// <summary>
        /// Picture uploaded as the cover of a new bucket (BucketClient.SetCover).
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// Description of a new bucket.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Company name of a new bucket.
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// Notes of a new bucket.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Workspace id of a new bucket.
        /// </summary>
        public string Workspace { get; set; }

        /// <summary>
        /// Applied to the value after it is read, when set.
        /// </summary>
        public Func<T, T> LoadProcessingFunc { get; set; }

        /// <summary>
        /// Applied to the value before it is written, when set.
        /// </summary>
        public Func<T, T> SaveProcessingFunc { get; set; }

        /// <summary>
        /// Turns the index XML text into T; when not set, XmlSerializer reads it.
        /// </summary>
        public Func<string, T> DeserializeFunc { get; set; }

        /// <summary>
        /// The client the requests go through (signed in for writes).
        /// </summary>
        public ApiClient Api { get; set; }

        /// <summary>
        /// Called with the id of a bucket created by a write.
        /// </summary>
        public Action<string> OnIdChanged { get; set; }

        /// <summary>
        /// Extra properties sent when the bucket is created.
        /// </summary>
        public void SetProperties(Dictionary<string, object> properties)
        {
            _properties = properties ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// Sets the local copy of the index.
        /// </summary>
        public void SetOriginalXMLPath(string path)
        {
            OriginalXMLPath = path;
        }

        /// <summary>
        /// Registers a local file to upload into the bucket on the next write; missing files are
        /// skipped then.
        /// </summary>
        public void AddFilePath(string path)
        {
            if (!string.IsNullOrEmpty(path) && !_filePaths.Contains(path))
            {
                _filePaths.Add(path);
            }
        }

        private ApiClient Client
        {
            get { return Api ?? ApiClient.GetInstance(); }
        }

        private string BucketAddress(string id)
        {
            return Url.TrimEnd('/') + "/" + id;
        }

        /// <summary>
        /// The bucket's index, else the local copy, else default(T).
        /// </summary>
        public T Read()
        {
            string xml = null;
            try
            {
                if (!string.IsNullOrEmpty(BucketId))
                {
                    // The reader drops a byte order mark, as File.ReadAllText does for the local copy.
                    using (var reader = new StreamReader(new MemoryStream(Client.Transfer("GET", BucketAddress(BucketId) + "/xml", null, PublicBucket))))
                    {
                        xml = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException)
            {
            }
            try
            {
                if (xml == null && !string.IsNullOrEmpty(OriginalXMLPath) && File.Exists(OriginalXMLPath))
                {
                    xml = File.ReadAllText(OriginalXMLPath);
                }
                if (xml == null)
                {
                    return default(T);
                }
                T value = DeserializeFunc != null ? DeserializeFunc(xml) : (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
                return LoadProcessingFunc != null ? LoadProcessingFunc(value) : value;
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Uploads the registered files and the index (creating the bucket when the service does
        /// not know BucketId), and writes the local copy. Failures throw, so callers can retry.
        /// </summary>
        public bool Write(T value)
        {
            if (SaveProcessingFunc != null)
            {
                value = SaveProcessingFunc(value);
            }
            var index = new XDocument();
            using (XmlWriter writer = index.CreateWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }

            if (string.IsNullOrEmpty(BucketId) || !Client.Buckets().Get(BucketId).success)
            {
                var bucket = new Dictionary<string, object>(_properties)
                {
                    ["name"] = BucketName,
                    ["workspace"] = Workspace,
                    ["public"] = PublicBucket,
                    ["description"] = Description,
                    ["company"] = CompanyName,
                    ["notes"] = Notes
                };
                var created = Client.Send<Bucket>("POST", Url.TrimEnd('/'), bucket);
                if (!created.success)
                {
                    throw new WebException("The bucket " + BucketName + " could not be created.");
                }
                BucketId = created.data._id;
                Client.Buckets().SetCover(BucketId, Image);
                OnIdChanged?.Invoke(BucketId);
            }

            foreach (string path in _filePaths.Where(File.Exists).ToList())
            {
                _addresses[path] = BucketAddress(BucketId) + "/files/" + Uri.EscapeDataString(Path.GetFileName(path));
                byte[] bytes = File.ReadAllBytes(path);
                Client.Transfer("PUT", _addresses[path], bytes);
                _filePaths.Remove(path);
                // The uploader keeps the copy a download would leave in the cache, where the
                // library status looks for the files an index names by address.
                try
                {
                    string cached = URLUtils.GetCachedFilePath(_addresses[path]);
                    Directory.CreateDirectory(Path.GetDirectoryName(cached));
                    File.WriteAllBytes(cached, bytes);
                }
                catch
                {
                }
            }
            // Another machine reads the files from the bucket: the index names each uploaded file
            // (a family, its preview) by its address there instead of the uploader's path.
            foreach (XElement element in index.Descendants().Where(e => !e.HasElements && _addresses.ContainsKey(e.Value)))
            {
                element.Value = _addresses[element.Value];
            }
            byte[] xml;
            using (var memory = new MemoryStream())
            {
                index.Save(memory);
                xml = memory.ToArray();
            }
            Client.Transfer("PUT", BucketAddress(BucketId) + "/xml", xml);

            if (!string.IsNullOrEmpty(OriginalXMLPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(OriginalXMLPath)));
                File.WriteAllBytes(OriginalXMLPath, xml);
            }
            return true;
        }
    }
}
