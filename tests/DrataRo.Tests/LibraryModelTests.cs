/*
 * Tests the family library model. An index XML file is written to a temp folder that belongs to
 * one test instance, loaded through the repository from FamiliesXmlLibraryRepositoryFactory,
 * extended, saved, then read again both forward-only and through a fresh repository. A second test
 * checks the information records' empty checks, the oType parameter indexer and the path comparer.
 * The constructor creates the folder and Dispose deletes it recursively, so each test works in its
 * own directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.FamilyLibrary.Comparers;
using Xunit;

namespace DrataRo.Tests
{
    public class LibraryModelTests : IDisposable
    {
        /// <summary>
        /// A new GUID in N format (32 hex digits, no dashes) for each instance keeps test instances
        /// from sharing a folder, and xUnit builds a new instance for every test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "LibraryModelTests_" + Guid.NewGuid().ToString("N"));

        public LibraryModelTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the index files the tests write, and xUnit calls
            // Dispose after each test.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Builds the repository the same way for the load, the save and the reload, so each call
        /// reads the file again from the given path.
        /// </summary>
        private static IRepository<Families> IndexRepository(string path)
        {
            return new FamiliesXmlLibraryRepositoryFactory().Construct(new LibraryLocation(path));
        }

        [Fact]
        public void LibraryIndex_LoadsThroughTheFileRepository_AndSavesTheShapeTheFastReaderReads()
        {
            string path = Path.Combine(_folder, "Library.xml");
            // The second Family has a CategoryID that is not a number, and the assertions below
            // expect loading to yield a single family, so that entry is not kept.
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
            // A parameter stored with only a name and a value is expected to come back with
            // BuiltInParam INVALID.
            Assert.Equal(Autodesk.Revit.DB.BuiltInParameter.INVALID, door.Types[0].Parameters[0].BuiltInParam);

            library.Family.Add(new oFamily() { FamilyName = "Window", Path = "C:\\Lib\\Window.rfa" });
            // Save must report true even though the family added in memory has only FamilyName and
            // Path set.
            Assert.True(repository.Save(library));

            // Forward-only, as the fast index reader reads: every Family has the five elements in order.
            var read = new List<string>();
            using (XmlReader reader = XmlReader.Create(path))
            {
                // ReadToFollowing skips any elements in between, so this loop expects the five
                // elements in this order inside each Family; if one is missing, the inner
                // assertion fails or the value is read from the next family.
                while (reader.ReadToFollowing("Family"))
                {
                    foreach (string name in new[] { "RootFolder", "DateModified", "Path", "PNGPath", "DWFXPath" })
                    {
                        Assert.True(reader.ReadToFollowing(name));
                        read.Add(reader.ReadElementContentAsString());
                    }
                }
            }
            // Two families times five elements gives ten strings, and the Window family's unset
            // RootFolder, DateModified, PNGPath and DWFXPath read back as empty strings, so the
            // save writes empty elements instead of leaving them out.
            Assert.Equal(new[] { "C:\\Lib", "2024-01-02 10:00", "C:\\Lib\\Door.rfa", "C:\\Lib\\Door.png", "", "", "", "C:\\Lib\\Window.rfa", "", "" }, read);
            // A fresh repository reads the saved file again to show that the round trip keeps both
            // families, in order.
            Assert.Equal(new[] { "Door", "Window" }, IndexRepository(path).Load().Family.Select(f => f.FamilyName));
        }

        [Fact]
        public void LibraryInformationRecords_EmptyCheckParameterLookupAndPathComparer()
        {
            var information = new XmlInformation();
            // A new XmlInformation counts as empty, and setting one field, here PersonCreated, is
            // enough to make it non-empty.
            Assert.True(information.IsEmpty());
            information.PersonCreated = "Ann";
            Assert.False(information.IsEmpty());
            Assert.False(new XmlInformationViewModel() { CompanyName = "ACME" }.IsEmpty());

            var width = new ParameterData { ParameterName = "Width", ParameterGUID = "g1", Value = "900" };
            var height = new ParameterData { ParameterName = "Height", Value = "2100" };
            var family = new oFamily { Path = "C:\\Lib\\Door.rfa", FamilyParameters = { new ParameterData { ParameterName = "Height", Value = "2000" } } };
            var type = new oType { Parameters = new List<ParameterData> { height }, Family = family };
            // The indexer matches by ParameterName, so a query that carries only the name finds
            // the very object stored in the type's own Parameters.
            Assert.Same(height, type[new ParameterData { ParameterName = "Height" }]);
            // When the type's list lacks the name, the lookup falls back to the owning family's
            // FamilyParameters, so Height resolves to the family value 2000, not the 2100 held by
            // the query object.
            Assert.Equal("2000", new oType { Parameters = new List<ParameterData>(), Family = family }[height].Value);
            // Width is in neither the type nor the family, so the indexer returns null rather than
            // throwing.
            Assert.Null(type[width]);

            var comparer = new oFamilyByPathComparer();
            Assert.True(comparer.Equals(family, new oFamily { Path = "C:\\Lib\\Door.rfa" }));
            // The path comparison is case-sensitive: the lower-case path does not match, and a
            // null second argument gives false.
            Assert.False(comparer.Equals(family, new oFamily { Path = "c:\\lib\\door.rfa" }));
            Assert.False(comparer.Equals(family, null));
        }
    }
}
