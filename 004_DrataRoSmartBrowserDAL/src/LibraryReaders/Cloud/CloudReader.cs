/*
 * Turns buckets returned by the cloud API into LibraryLocation entries for the browser. Each
 * bucket becomes one Cloud-type location that carries the bucket's metadata and statistics. Its
 * storage location is the API's buckets address followed by the bucket name. An empty bucket list
 * gives an empty result.
 */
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
            List<LibraryLocation> list = new List<LibraryLocation>();
            foreach (var bucket in buckets)
            {
                LibraryLocation location = new LibraryLocation();
                location.ID = bucket._id;
                location.StorageType = LibraryStorageType.Cloud;
                // Example: a bucket named Doors gets the API base URL followed by
                // "/buckets/Doors"; the name is appended unescaped.
                location.StorageLocation = _fullBucketsAdress + bucket.name;
                location.StorageName = bucket.name;

                location.Image = bucket.image;
                location.CompanyName = bucket.company;
                // founder and stats must be set on every bucket, and createdAt and updatedAt must
                // parse with DateTime.Parse under the current culture, or the call throws and no
                // list is returned.
                location.PersonCreated = bucket.founder.email;
                location.CreatedAt = DateTime.Parse(bucket.createdAt);
                location.UpdatedAt = DateTime.Parse(bucket.updatedAt);
                location.Description = bucket.description;
                location.Notes = bucket.notes;

                location.NumbOfElements = bucket.stats.count;
                location.Size = (float)bucket.stats.size;

                list.Add(location);
            }
            return list;
        }
    }
}
