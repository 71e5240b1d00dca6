/*
 * Turns a LibraryLocation into a repository of Families, choosing a cloud or a file reader and
 * repository pair by StorageType. Cloud locations get an XmlCloudReader filled from the location's
 * fields and wrapped in an XmlCloudRepository. Every other storage type gets a full-file reader
 * wrapped in an XmlFileRepository. Both branches share DefaultFamiliesFactory and the same
 * XDocument-based parse function. Any exception during construction makes the method return null,
 * so callers must check the result.
 */
using System.Collections.Generic;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Revit.SmartBrowser.Repositiries;
using DrataRo.Utilities.WebUtils;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
    public class FamiliesXmlLibraryRepositoryFactory : IFamiliesXmlLibraryRepositoryFactory
    {
        public IRepository<Families> Construct(LibraryLocation libraryLocation)
        {
            try
            {
                // Passed to the file reader as its additional readers; nothing is ever added, so
                // the list stays empty.
                var additionalReaders = new List<IXmlReader<Families>>();
                IXmlReader<Families> xmlReader;
                IRepository<Families> xmlRepository;

                if (libraryLocation.StorageType == LibraryStorageType.Cloud)
                {
                    xmlReader = new XmlCloudReader<Families>()
                    {
                        Url = libraryLocation.StorageLocation.RTrim(),
                        BucketName = libraryLocation.StorageLocation.LastPart(),
                        PublicBucket = libraryLocation.IsPublic,
                        BucketId = libraryLocation.ID,
                        OriginalXMLPath = libraryLocation.OriginalStorageLocation,
                        Image = libraryLocation.Image,
                        Description = libraryLocation.Description,
                        CompanyName = libraryLocation.CompanyName,
                        Notes = libraryLocation.Notes,
                        Workspace = libraryLocation.WorkspaceId,
                        LoadProcessingFunc = null,
                        SaveProcessingFunc = null,
                        DeserializeFunc = FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque,
                        Api = ApiClient.GetInstance()
                    };

                    (xmlReader as XmlCloudReader<Families>)?.SetProperties(new Dictionary<string, object>());
                    (xmlReader as XmlCloudReader<Families>).OnIdChanged = bucketId => {
                        // Writes a bucket id reported by the reader back into the caller's
                        // LibraryLocation, so that object stays tied to this reader after
                        // Construct returns.
                        libraryLocation.ID = bucketId;
                    };

                    // The cloud repository gets the trimmed storage location, the same reader
                    // instance configured above, and the empty-Families factory.
                    xmlRepository = new XmlCloudRepository<Families>(
                        libraryLocation.StorageLocation.RTrim(),
                        xmlReader as XmlCloudReader<Families>,
                        new DefaultFamiliesFactory(),
                        null,
                        null,
                        FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque
                        );
                }
                else
                {
                    // Any non-Cloud storage type, including Folder, takes this branch and uses
                    // StorageLocation as given, without trimming.
                    xmlReader = new XmlFullReaderAdditionalReaders<Families>(libraryLocation.StorageLocation, additionalReaders, false, true);
                    xmlRepository = new XmlFileRepository<Families>(libraryLocation.StorageLocation, xmlReader, new DefaultFamiliesFactory(), null, null, FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque);
                }
                return xmlRepository;
            }
            catch { }

            // Reached only when construction threw; the empty catch above turns every failure into
            // a null repository.
            return null;
        }
    }
}
