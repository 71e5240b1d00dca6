using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using System;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.Cloud
{
    /// <summary>
    /// Reader class for Libraries loaded from API
    /// </summary>
    public class CloudReader
    {
        /// <summary>
        /// Constant for composition of bucket url's
        /// </summary>
        private readonly string _fullBucketsAdress = Common.Constants.GlobalConstants.SBApiUrl + "/buckets/";


        /// <summary>
        /// Gets the library locations.
        /// </summary>
        /// <param name="buckets"></param>
        /// <returns></returns>
        public List<LibraryLocation> GetLibraryLocations(List<Bucket> buckets)
        {
            // Builds one LibraryLocation per bucket, in the same order as the buckets.
            List<LibraryLocation> list = new List<LibraryLocation>();
            foreach (var bucket in buckets)
            {
                LibraryLocation collection = new LibraryLocation();
                collection.ID = bucket._id;
                collection.StorageType = LibraryStorageType.Cloud;
                // With bucket name "lib1", this gives SBApiUrl + "/buckets/lib1".
                collection.StorageLocation = _fullBucketsAdress + bucket.name;
                collection.StorageName = bucket.name;

                collection.Image = bucket.image;
                collection.CompanyName = bucket.company;
                // founder and stats must be non-null; a null one throws and no list is returned.
                collection.PersonCreated = bucket.founder.email;
                // DateTime.Parse uses the current culture; an unparsable date throws
                // FormatException and aborts the whole list.
                collection.CreatedAt = DateTime.Parse(bucket.createdAt);
                collection.UpdatedAt = DateTime.Parse(bucket.updatedAt);
                collection.Description = bucket.description;
                collection.Notes = bucket.notes;

                collection.NumbOfElements = bucket.stats.count;
                // The size is narrowed to float.
                collection.Size = (float)bucket.stats.size;

                list.Add(collection);
            }
            return list;
        }
    }
}
