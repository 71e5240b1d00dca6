using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DrataRo.Common.Filtering.Interfaces;
using DrataRo.Repository.Data.Factory;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Revit.SmartBrowser.Repositiries;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.FamilyLibrary.Comparers;
using Xunit;

namespace DrataRo.Tests
{
    public class LibraryModelTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "LibraryModelTests_" + Guid.NewGuid().ToString("N"));

        public LibraryModelTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The file repository of a folder library, as FamiliesXmlLibraryRepositoryFactory builds it.
        /// </summary>
        private static XmlFileRepository<Families> IndexRepository(string path)
        {
            var reader = new XmlFullReaderAdditionalReaders<Families>(path, new List<IXmlReader<Families>>(), false, true);
            return new XmlFileRepository<Families>(path, reader, new DefaultFactory<Families>(), null, null, FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque);
        }

        [Fact]
        public void LibraryIndex_LoadsThroughTheFileRepository_AndSavesTheShapeTheFastReaderReads()
        {
            string path = Path.Combine(_folder, "Library.xml");
            File.WriteAllText(path,
                "<Families><XmlInformation><Version>2.0</Version><CompanyName>ACME</CompanyName></XmlInformation>" +
                "<Family><RootFolder>C:\\Lib</RootFolder><DateModified>2024-01-02 10:00</DateModified><Path>C:\\Lib\\Door.rfa</Path>" +
                "<PNGPath>C:\\Lib\\Door.png</PNGPath><DWFXPath /><FamilyName>Door</FamilyName><CategoryID>-2000023</CategoryID>" +
                "<Types><Name>Single</Name><Parameters><ParameterName>Width</ParameterName><Value>900</Value></Parameters></Types></Family>" +
                "<Family><CategoryID>not a number</CategoryID></Family></Families>");

            var repository = IndexRepository(path);
            Families library = repository.Load();

            Assert.Equal("ACME", library.XmlInformation.CompanyName);
            oFamily door = Assert.Single(library.Family);
            Assert.Equal(-2000023, door.CategoryID);
            Assert.Equal("900", door.Types[0].Parameters[0].Value);
            Assert.Equal(Autodesk.Revit.DB.BuiltInParameter.INVALID, door.Types[0].Parameters[0].BuiltInParam);

            library.Family.Add(new oFamily() { FamilyName = "Window", Path = "C:\\Lib\\Window.rfa" });
            Assert.True(repository.Save(library));

            // Forward-only, as the fast index reader reads: every Family has the five elements in order.
            var read = new List<string>();
            using (XmlReader reader = XmlReader.Create(path))
            {
                while (reader.ReadToFollowing("Family"))
                {
                    foreach (string name in new[] { "RootFolder", "DateModified", "Path", "PNGPath", "DWFXPath" })
                    {
                        Assert.True(reader.ReadToFollowing(name));
                        read.Add(reader.ReadElementContentAsString());
                    }
                }
            }
            Assert.Equal(new[] { "C:\\Lib", "2024-01-02 10:00", "C:\\Lib\\Door.rfa", "C:\\Lib\\Door.png", "", "", "", "C:\\Lib\\Window.rfa", "", "" }, read);
            Assert.Equal(new[] { "Door", "Window" }, IndexRepository(path).Load().Family.Select(f => f.FamilyName));
        }

        private class TestFactory<TResult> : IFactory<TResult, object>
        {
            private readonly Func<object, TResult> _construct;

            public TestFactory(Func<object, TResult> construct)
            {
                _construct = construct;
            }

            public TResult Construct(object argument)
            {
                return _construct(argument);
            }
        }

        /// <summary>
        /// The three searches of the browser's quick search (SmartBrowserMainView.OnTextChangedEventHandler).
        /// </summary>
        private static List<SearchModel> QuickSearch(string text)
        {
            var familyTypeNameGetter = new ValueGetter<oType>(t => t.Name);
            var parValGetter = new FamilyValuesGetterFactory()
            {
                Name = "Parameter Value",
                FamilyValueGetterFactory = new TestFactory<IManyFactory<object, oFamily>>(o => new FamilyTypeParameterValueGetter(new TypeParameterValueGetter(o.ToString()), o.ToString())),
                TypeValueGetterFactory = new TestFactory<IManyFactory<object, oType>>(o => new TypeParameterValueGetter(o.ToString())),
                Type = FamilyValuesGetterFactory.ValueGetterType.Factory
            };
            var contains = new SearchFilterFactory
            {
                Name = "Contains",
                Factory = new TestFactory<ISearchFilter<object>>(o => new ContainsSearchFilter()),
                Type = SearchFilterFactory.FilterType.Factory
            };
            return new List<SearchModel>
            {
                new SearchModel { SearchCriteria = text, SearchFilterFactory = contains, FamilyValueGetterFactory = new FamilyValuesGetterFactory
                {
                    Name = "Family Name",
                    FamilyValueGetterFactory = new TestFactory<IManyFactory<object, oFamily>>(o => new ValueGetter<oFamily>(f => f.FamilyName))
                } },
                new SearchModel { SearchCriteria = text, SearchFilterFactory = contains, FamilyValueGetterFactory = new FamilyValuesGetterFactory
                {
                    Name = "Family Type",
                    FamilyValueGetterFactory = new TestFactory<IManyFactory<object, oFamily>>(o => new FamilyTypeValuesGetter(familyTypeNameGetter)),
                    TypeValueGetterFactory = new TestFactory<IManyFactory<object, oType>>(o => familyTypeNameGetter)
                } },
                new SearchModel { SearchCriteria = text, SearchFilterFactory = contains, FamilyValueGetterFactory = new FamilyValuesGetterFactory
                {
                    Name = "Parameter Name",
                    FamilyValueGetterFactory = new TestFactory<IManyFactory<object, oFamily>>(o => new FamilyTypeParameterValuesGetter(p => p.ParameterName)),
                    InnerSearch = new SearchModel { SearchCriteria = text, FamilyValueGetterFactory = parValGetter, SearchFilterFactory = contains }
                } }
            };
        }

        [Fact]
        public void QuickSearch_FindsFamiliesByName_TypeName_AndParameterNameWithItsValue()
        {
            var door = new oFamily { FamilyName = "Door Single", Types = { new oType { Name = "900x2100", Parameters = new List<ParameterData> { new ParameterData { ParameterName = "Width", Value = "900" } } } } };
            var window = new oFamily { FamilyName = "Window", FamilyParameters = { new ParameterData { ParameterName = "EI Class", Value = "EI30" } }, Types = { new oType { Name = "Large" }, new oType { Name = "Small" } } };
            var families = new List<oFamily> { door, window };

            Func<string, IEnumerable<oFamily>> found = text => QuickSearch(text).SelectMany(m => new FamilyModelSearcherFactory().Construct(m).Search(families)).Distinct();

            Assert.Equal(new[] { door }, found("dOOR"));
            Assert.Equal(new[] { door }, found("2100"));
            Assert.Equal(new[] { window }, found("EI"));
            Assert.Empty(found("Width"));
            var typeSearcher = new FamilyTypeModelSearcherFactory().Construct(QuickSearch("large")[1]);
            Assert.Equal(new[] { "Large" }, typeSearcher.Search(window.Types).Select(t => t.Name));
            Assert.Null(new FamilyTypeModelSearcherFactory().Construct(QuickSearch("large")[0]));
        }

        [Fact]
        public void LibraryInformationRecords_TimestampsEmptyCheckParameterLookupAndPathComparer()
        {
            var information = new XmlInformation();
            Assert.True(DateTime.TryParse(information.DateCreated, out _));
            Assert.True(information.IsEmpty());
            information.PersonCreated = "Ann";
            Assert.False(information.IsEmpty());
            var informationVm = new XmlInformationViewModel() { CompanyName = "ACME" };
            Assert.True(DateTime.TryParse(informationVm.DateCreated, out _));
            Assert.False(informationVm.IsEmpty());

            var width = new ParameterData { ParameterName = "Width", ParameterGUID = "g1", Value = "900" };
            var height = new ParameterData { ParameterName = "Height", Value = "2100" };
            var family = new oFamily { Path = "C:\\Lib\\Door.rfa", FamilyParameters = { new ParameterData { ParameterName = "Height", Value = "2000" } } };
            var type = new oType { Parameters = new List<ParameterData> { height }, Family = family };
            Assert.Same(height, type[new ParameterData { ParameterName = "Height" }]);
            Assert.Equal("2000", new oType { Parameters = new List<ParameterData>(), Family = family }[height].Value);
            Assert.Null(type[width]);

            var comparer = new oFamilyByPathComparer();
            Assert.True(comparer.Equals(family, new oFamily { Path = "C:\\Lib\\Door.rfa" }));
            Assert.False(comparer.Equals(family, new oFamily { Path = "c:\\lib\\door.rfa" }));
            Assert.False(comparer.Equals(family, null));
            Assert.False(new FamilyComparisionResult().typeNotFound);
        }

        [Fact]
        public void LibrarySettings_RoundTripThroughTheirXmlFiles()
        {
            string configPath = Path.Combine(_folder, "BrowserLibrariesConfiguration.xml");
            var local = new LibraryLocation(Path.Combine(_folder, "Doors.xml")) { FamiliesLocations = { "C:\\Lib" } };
            var cloud = new LibraryLocation() { ID = "b1", StorageType = LibraryStorageType.CloudStorage, StorageLocation = "http://127.0.0.1/buckets/Doors" };
            var configuration = new BrowserLibrariesConfiguration { AvailableLibraries = { local, cloud }, ActiveLibraryID = local.ID, Create3DDwf = true };
            var repository = new XmlFileRepository<BrowserLibrariesConfiguration>(configPath, new XmlFullReader<BrowserLibrariesConfiguration>(configPath), new DefaultFactory<BrowserLibrariesConfiguration>());
            Assert.True(repository.Save(configuration));

            BrowserLibrariesConfiguration loaded = repository.Load();
            Assert.Equal("Doors", loaded.ActiveLibrary().StorageName);
            Assert.Equal(_folder, loaded.ActiveLibrary().StorageDirectory);
            Assert.Equal(new[] { "C:\\Lib" }, loaded.ActiveLibrary().FamiliesLocations);
            Assert.Equal(LibraryStorageType.Cloud, loaded.AvailableLibraries[1].StorageType);
            Assert.True(loaded.Create3DDwf);

            string locationPath = Path.Combine(_folder, "XMLDataLocationFile.xml");
            var locationReader = new XmlFullReaderAdditionalReaders<BrowserLibraryLocation>(locationPath, new List<IXmlReader<BrowserLibraryLocation>>(), false, true);
            var locationRepository = new XmlFileRepository<BrowserLibraryLocation>(locationPath, locationReader, new DefaultFactory<BrowserLibraryLocation>());
            Assert.Equal(BrowserLibraryType.Browser, locationRepository.Load().BrowserLibraryType);
            Assert.True(locationRepository.Save(new BrowserLibraryLocation { BrowserLibraryType = BrowserLibraryType.Company }));
            Assert.Equal(BrowserLibraryType.Company, locationRepository.Load().BrowserLibraryType);
        }
    }
}
