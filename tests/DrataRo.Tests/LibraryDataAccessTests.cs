/*
 * Shared test helpers plus the tests of the local library data layer. RecordingMessageService
 * records every dialog text, FamilyFile writes family files as XML with a base64 PNG preview, and
 * LibraryFolderFixture opens a ConfigAppDomain session for a unique product and cleans it up.
 * LibraryDataAccessTests builds a local library indexed in Doors.xml under the fixture's temp
 * root. It runs the settings repositories, RfaFamilyReader, the synchronizer, the sync-status
 * provider, the category and parameter providers, and the delete and backup controllers over files
 * written by FamilyFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.UI;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.Revit.SmartBrowser;
using DrataRo.Revit.SmartBrowser.Controllers;
using DrataRo.Revit.SmartBrowser.ModifyManager;
using DrataRo.Revit.SmartBrowser.XMLDataClases;
using DrataRo.SmartBrowser.DAL.BrowserSettingsRepository;
using DrataRo.SmartBrowser.DAL.FamiliesTreeRepositories;
using DrataRo.SmartBrowser.DAL.LibraryDeleter.DeleteController;
using DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using DrataRo.SmartBrowser.DAL.RfaReaders;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryStatusProviders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Utilities.AppDomainUtils;
using Xunit;

namespace DrataRo.Tests
{
    /// <summary>
    /// Answers every question with Yes and keeps the messages shown.
    /// </summary>
    public class RecordingMessageService : IMessageDialogService
    {
        /// <summary>
        /// Texts in the order shown; tests read them by index or with Last().
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// kind is ignored and OK is returned.
        /// </summary>
        public MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult kind = MessageDialogResult.OK)
        {
            Messages.Add(text);
            return MessageDialogResult.OK;
        }

        /// <summary>
        /// Yes lets every confirmation go ahead with no window shown.
        /// </summary>
        public MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes)
        {
            Messages.Add(text);
            return MessageDialogResult.Yes;
        }

        public MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes)
        {
            Messages.Add(text);
            return MessageDialogResult.Yes;
        }
    }

    /// <summary>
    /// The test family files.
    /// </summary>
    internal static class FamilyFile
    {
        /// <summary>
        /// Writes a family in the Revit stand-in's file form: a type Width, an instance text
        /// parameter and a preview picture.
        /// </summary>
        public static string Write(string folder, string name, string category, int categoryId, params string[] types)
        {
            // Created first so callers can write into subfolders that do not exist yet.
            Directory.CreateDirectory(folder);
            string preview;
            // An 8 by 8 bitmap is encoded as PNG and then as base64 text for the Preview element.
            using (var picture = new Bitmap(8, 8))
            using (var stream = new MemoryStream())
            {
                picture.Save(stream, ImageFormat.Png);
                preview = Convert.ToBase64String(stream.ToArray());
            }
            // Writing the same name again overwrites this path, which is how tests change a
            // family.
            string path = Path.Combine(folder, name + ".rfa");
            // Every type gets the same Width and Maker values; only the type names differ. Maker
            // is the instance parameter.
            new XElement("Family", new XAttribute("Category", category), new XAttribute("CategoryId", categoryId),
                new XElement("Parameter", new XAttribute("Name", "Width"), new XAttribute("StorageType", "Double"), new XAttribute("UnitType", "UT_Length")),
                new XElement("Parameter", new XAttribute("Name", "Maker"), new XAttribute("Instance", true)),
                types.Select(t => new XElement("Type", new XAttribute("Name", t),
                    new XElement("Value", new XAttribute("Parameter", "Width"), "3.2808398950131235"),
                    new XElement("Value", new XAttribute("Parameter", "Maker"), "ACME"))),
                new XElement("Preview", preview)).Save(path);
            // Returned so tests can later change the file's write time or delete it.
            return path;
        }
    }

    /// <summary>
    /// A session (ConfigAppDomain) of a product of its own and a temp folder for a library's
    /// families and extra files; both go afterwards.
    /// </summary>
    public abstract class LibraryFolderFixture : IDisposable
    {
        /// <summary>
        /// Unique per instance, so each test has its own application-data folder, which Dispose
        /// deletes.
        /// </summary>
        protected readonly string _product = "DrataRoTests" + Guid.NewGuid().ToString("N");
        protected readonly string _root = Path.Combine(Path.GetTempPath(), "DrataRo" + Guid.NewGuid().ToString("N"));
        protected readonly string _families;
        protected readonly string _extra;
        protected readonly RecordingMessageService _messages = new RecordingMessageService();
        /// <summary>
        /// A DocumentContainer over a new UIApplication, shared by the readers that derived tests
        /// build.
        /// </summary>
        protected readonly DocumentContainer _doc = new DocumentContainer(new UIApplication());

        protected LibraryFolderFixture()
        {
            // Opened in the constructor, so each test in a derived class runs under this product's
            // data folder.
            ConfigAppDomain.InitAppDomain("en", _product, "Browser", "http://127.0.0.1/help");
            // Only paths are set here; the folders are created by FamilyFile.Write or by the code
            // under test.
            _families = Path.Combine(_root, "Families");
            _extra = Path.Combine(_root, "Extra");
        }

        public void Dispose()
        {
            ConfigAppDomain.InitAppDomain("en", "", "", "");
            // Each delete sits in its own try because the folder may never have been created.
            try { Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), _product), true); } catch { }
            try { Directory.Delete(_root, true); } catch { }
        }
    }

    [Collection("AppDomain")]
    public class LibraryDataAccessTests : LibraryFolderFixture
    {
        /// <summary>
        /// A local library whose index file is Doors.xml in the temp root, with one families folder
        /// and one extra-files folder.
        /// </summary>
        private readonly LibraryLocation _lib;

        public LibraryDataAccessTests()
        {
            _lib = new LibraryLocation(Path.Combine(_root, "Doors.xml")) { StorageType = LibraryStorageType.Local };
            _lib.FamiliesLocations.Add(_families);
            _lib.ExtraFilesLocations.Add(_extra);
        }

        /// <summary>
        /// DeleteBackupsOnSynchronization is on, which the synchronize test relies on; create3D
        /// turns on the 3D files that the status and delete tests check.
        /// </summary>
        private RfaReaderArgs Args(bool create3D = false)
        {
            return new RfaReaderArgs
            {
                LibLocation = _lib,
                FamiliesDir = _families,
                ExtraFilesDirectory = _extra,
                Config = new BrowserLibrariesConfiguration { Create3DDwf = create3D, DeleteBackupsOnSynchronization = true },
                XmlInfo = new XmlInformationDefaultFactory().Construct()
            };
        }

        private RfaFamilyReader Reader()
        {
            return new RfaFamilyReader(_doc, _messages, new ProgressDialogService(), new FamiliesXmlLibraryRepositoryFactory());
        }

        private Families LoadLibrary()
        {
            return new FamiliesXmlLibraryRepositoryFactory().Construct(_lib).Load();
        }

        /// <summary>
        /// Each settings store starts from its defaults and reads back what it saves.
        /// SetComponentProgramDataForlder sends the company libraries file into the temp root, and
        /// the family index of the library starts empty.
        /// </summary>
        [Fact]
        public void SettingsStores_ReadDefaultsMigrateAndSave()
        {
            // The library type: a default by browser type, read-only for cloud types, and the old
            // file one folder up read until the current file is saved.
            Assert.Equal(BrowserLibraryType.Inserter, new BrowserLibraryLocationRepositoryFactory(SmartBrowserType.SbLocalInserter).Construct().Load().BrowserLibraryType);
            // Save returns false for SbPublic.
            Assert.False(new BrowserLibraryLocationRepositoryFactory(SmartBrowserType.SbPublic).Construct().Save(new BrowserLibraryLocation()));
            // Written where GetFileNameInToolsFolder points with false; the browser store reads it
            // until its own file is saved.
            ApplicationData.SerializeXmlWithPath(new BrowserLibraryLocation { BrowserLibraryType = BrowserLibraryType.Company }, ApplicationData.GetFileNameInToolsFolder("XMLDataLocationFile.xml", false));
            var browser = new BrowserLibraryLocationRepositoryFactory(SmartBrowserType.SbBrowser).Construct();
            Assert.Equal(BrowserLibraryType.Company, browser.Load().BrowserLibraryType);
            Assert.True(browser.Save(new BrowserLibraryLocation { BrowserLibraryType = BrowserLibraryType.Browser }));
            Assert.Equal(BrowserLibraryType.Browser, browser.Load().BrowserLibraryType);

            // The default tree filters hold a single entry, the category filter.
            Assert.Equal(FilterFactoryDisplayModelRepository.CategoryFilterFactoryGUID, new TreeFilteringRepositoryFactory().Construct().Load().TreeFilters.Single().FactoryId);

            ConfigAppDomain.SetComponentProgramDataForlder(_root);
            // Both configuration stores start with no libraries; each saves _lib.
            foreach (var factory in new IFactory<IRepository<BrowserLibrariesConfiguration>>[] { new LibrariesConfigFactory(), new CompanyLibrariesConfigFactory() })
            {
                var repository = factory.Construct();
                var config = repository.Load();
                // Empty on first load, so nothing is left over from another product or test.
                Assert.Empty(config.AvailableLibraries);
                config.AvailableLibraries.Add(_lib);
                repository.Save(config);
            }
            Assert.True(File.Exists(Path.Combine(_root, "CompanyLibrariesConfiguration.xml")));
            Assert.Equal(_lib.StorageLocation, new LibrariesConfigFactory().Construct().Load().AvailableLibraries.Single().StorageLocation);

            var index = new FamiliesXmlLibraryRepositoryFactory().Construct(_lib);
            var families = index.Load();
            Assert.Empty(families.Family);
            families.Family.Add(new oFamily { FamilyName = "Door" });
            index.Save(families);
            Assert.Equal("Door", LoadLibrary().Family.Single().FamilyName);
        }

        /// <summary>
        /// Files in the Sub folder are read too. The backup is not counted: 2 added out of 3 files
        /// (Door, Chair, Broken), and Broken is reported as failing to open. Reading the same
        /// folders again adds 0 of 3, so no entry is duplicated.
        /// </summary>
        [Fact]
        public void RfaFamilyReader_AddsTheFamiliesOfTheFoldersToTheIndex()
        {
            FamilyFile.Write(_families, "Door", "Doors", -2000023, "800", "900");
            FamilyFile.Write(Path.Combine(_families, "Sub"), "Chair", "Furniture", -2000080, "Standard");
            File.WriteAllText(Path.Combine(_families, "Door.0001.rfa"), "a backup, not read");
            File.WriteAllText(Path.Combine(_families, "Broken.rfa"), "not a family");

            var result = Reader().Provide(Args());

            Assert.Equal(ReadStatus.Success, result.State);
            Assert.Equal("2/3 Elements were added successfully.\nFailed to open: 1", result.Message);
            var door = LoadLibrary().Family.Single(f => f.FamilyName == "Door");
            // The instance parameter Maker is the family parameter; each type keeps its type
            // parameter.
            Assert.Equal(new object[] { "Doors", -2000023, 2, "ACME", "1000" },
                new object[] { door.Category, door.CategoryID, door.Types.Count, door.FamilyParameters.Single().Value, door.Types[0].Parameters.Single().Value });
            // The preview is written out as a file whose path the index entry holds.
            Assert.True(File.Exists(door.PNGPath));
            Assert.Equal(2, LoadLibrary().Family.Count);
            Assert.StartsWith("0/3", Reader().Provide(Args()).Message);
        }

        /// <summary>
        /// Chair's file is deleted, Door gets three types and a later write time, a backup is
        /// added, and Gate is new. Synchronize adds 1 of 3 files because the backup is not counted,
        /// and rereads Door. It removes Chair and its preview, deletes the backup because the
        /// config asks for it, and reports 1 of 3 entries removed.
        /// </summary>
        [Fact]
        public void Synchronize_RemovesGoneFamiliesRereadsChangedOnesAndAddsNewOnes()
        {
            string door = FamilyFile.Write(_families, "Door", "Doors", -2000023, "800");
            string chair = FamilyFile.Write(_families, "Chair", "Furniture", -2000080, "Standard");
            FamilyFile.Write(_families, "Table", "Furniture", -2000080, "Standard");
            Reader().Provide(Args());
            string chairPng = LoadLibrary().Family.Single(f => f.FamilyName == "Chair").PNGPath;
            File.Delete(chair);
            FamilyFile.Write(_families, "Door", "Doors", -2000023, "800", "900", "1000");
            File.SetLastWriteTime(door, DateTime.Now.AddHours(1));
            File.WriteAllText(Path.Combine(_families, "Door.0001.rfa"), "backup");
            FamilyFile.Write(_families, "Gate", "Doors", -2000023, "3000");

            var sync = new RfaFamilySynchronizer(_doc, _messages, new ProgressDialogService(), new FamiliesXmlLibraryRepositoryFactory());
            var args = Args();
            // No cloud connector is given; Missing is passed as the status found before the read.
            var result = new LibraryReader(_doc, null, Reader(), sync, null, _messages).Provide(
                new LibraryReaderArgs(ReaderMode.Sync, _lib, _families, _extra, args.Config, LibraryStatus.Missing, args.XmlInfo));

            Assert.Equal("1/3 Elements were added successfully.", result.Message);
            var library = LoadLibrary();
            Assert.Equal(new[] { "Door", "Gate", "Table" }, library.Family.Select(f => f.FamilyName).OrderBy(n => n));
            Assert.Equal(3, library.Family.Single(f => f.FamilyName == "Door").Types.Count);
            Assert.False(File.Exists(chairPng));
            Assert.False(File.Exists(Path.Combine(_families, "Door.0001.rfa")));
            Assert.EndsWith("\nRemoved 1 of 3 elements from the library.", _messages.Messages.Last());
        }

        /// <summary>
        /// Statuses combine as flags. New covers a file added later to a folder that was itself
        /// added after the first read. Modified, New and PrewiewImages (spelled as it stands) show
        /// together. Once a file is gone, the test expects Missing alone, although the other
        /// changes are still there.
        /// </summary>
        [Fact]
        public void SyncStatus_ReportsMissingModifiedNewPreviewAnd3DFromTheFiles()
        {
            string door = FamilyFile.Write(_families, "Door", "Doors", -2000023, "800");
            string chair = FamilyFile.Write(_families, "Chair", "Furniture", -2000080, "Standard");
            Reader().Provide(Args(create3D: true));
            var entries = LoadLibrary().Family;
            var status = new XmlLibrarySynchronizationStatusProvider(new XmlFamilyDatePathAndExternalPathReader());
            // Called without the second argument here and with true in the calls below.
            Assert.Equal(LibraryStatus.None, status.Provide(new LibraryStatusProviderArgs(_lib)));
            // A folder added later: a file put into it afterwards is new too.
            string more = Path.Combine(_root, "More");
            FamilyFile.Write(more, "Gate", "Doors", -2000023, "3000");
            _lib.FamiliesLocations.Add(more);
            Reader().Provide(Args());
            FamilyFile.Write(more, "Bench", "Furniture", -2000080, "Standard");
            Assert.Equal(LibraryStatus.New, status.Provide(new LibraryStatusProviderArgs(_lib, true)));

            File.SetLastWriteTime(door, DateTime.Now.AddHours(1));
            FamilyFile.Write(_families, "Window", "Windows", -2000014, "600");
            File.Delete(entries.Single(f => f.FamilyName == "Chair").PNGPath);
            Assert.Equal(LibraryStatus.Modified | LibraryStatus.New | LibraryStatus.PrewiewImages, status.Provide(new LibraryStatusProviderArgs(_lib, true)));

            File.Delete(entries.Single(f => f.FamilyName == "Door").DWFXPath);
            // HasFlag is used because the earlier changes still set other flags.
            Assert.True(status.Provide(new LibraryStatusProviderArgs(_lib, true)).HasFlag(LibraryStatus.DWFX3D));

            // Deleting an indexed file turns the result into Missing only.
            File.Delete(chair);
            Assert.Equal(LibraryStatus.Missing, status.Provide(new LibraryStatusProviderArgs(_lib, true)));
        }

        /// <summary>
        /// Categories come in natural order ("Doors 2" before "Doors 10"), and "Doors 2" appears
        /// once though two families use it. The parameters start with "Family Name" and "Type
        /// Name", followed by the families' own parameters.
        /// </summary>
        [Fact]
        public async System.Threading.Tasks.Task CategoriesAndParameters_OfALibrary()
        {
            FamilyFile.Write(_families, "Door 10", "Doors 10", -2000023, "800");
            FamilyFile.Write(_families, "Door 2", "Doors 2", -2000014, "800");
            FamilyFile.Write(_families, "Chair", "Doors 2", -2000014, "800");
            Reader().Provide(Args());

            var categories = await new LibraryCategoriesProvider().CollectCategories(LoadLibrary());
            Assert.Equal(new[] { "Doors 2", "Doors 10" }, categories.Select(c => c.Name));

            var parameters = await new LibraryParametersProvider().CollectLibraryParameters(LoadLibrary());
            Assert.Equal(new[] { "Family Name", "Type Name", "Maker", "Width" }, parameters.Select(p => p.ParameterName));
        }

        /// <summary>
        /// Jobs J1 and J2 belong to Doors.xml and W to Windows.xml. Deleting the "Doors"
        /// modification files removes both job folders and their entries and keeps W. The PNG and
        /// 3D deletes remove only files of the library's families, so other.png stays. The backup
        /// count is returned as text, "1" before the delete and "0" after.
        /// </summary>
        [Fact]
        public void DeleteLibraryParts_SavedJobsPreviews3DAndBackups()
        {
            var jobs = new SavedJobsData();
            foreach (var job in new[] { "J1", "J2" })
            {
                string files = Path.Combine(_root, "Jobs", job, "Files");
                Directory.CreateDirectory(files);
                File.WriteAllText(Path.Combine(files, job + ".xml"), "job");
                jobs.SavedJobs.Add(new SavedJob { OriginalFileName = "Doors.xml", JobName = job, JobOriginalFilePath = Path.Combine(files, job + ".xml") });
            }
            jobs.SavedJobs.Add(new SavedJob { OriginalFileName = "Windows.xml", JobName = "W", JobOriginalFilePath = Path.Combine(_root, "W", "Files", "W.xml") });
            // Written to the saved-jobs file of this test's session; the controller reads it back
            // through GetExistingSavedJobs.
            ApplicationData.SerializeXml(jobs, SBGlobalConstants.File_SavedJobs);
            FamilyFile.Write(_families, "Door", "Doors", -2000023, "800");
            FamilyFile.Write(_families, "Chair", "Furniture", -2000080, "Standard");
            Reader().Provide(Args(create3D: true));
            File.WriteAllText(Path.Combine(_extra, "other.png"), "not of this library");
            File.WriteAllText(Path.Combine(_families, "Door.0001.rfa"), "backup");

            // Reloaded from disk so the controller and the selection model see the jobs just
            // saved.
            var jobsNow = SavedJobsData.GetExistingSavedJobs();
            var controller = new LibraryDeleteController(_messages, new SelectItemVM(jobsNow), jobsNow);
            controller.DeleteModificationFiles("Doors", false);
            controller.DeletePNGFiles(_extra, false, LoadLibrary().Family);
            controller.DeleteDWFFiles(_extra, false, LoadLibrary().Family);

            Assert.False(Directory.Exists(Path.Combine(_root, "Jobs", "J1")) || Directory.Exists(Path.Combine(_root, "Jobs", "J2")));
            Assert.Equal("W", SavedJobsData.GetExistingSavedJobs().SavedJobs.Single().JobName);
            Assert.Equal(new[] { "other.png" }, Directory.GetFiles(_extra).Select(Path.GetFileName));
            // Index 1 is the second message shown, the one the PNG delete reports.
            Assert.Equal("PNG files deleted successfully: 2/3", _messages.Messages[1]);

            var backups = new BackupsController();
            Assert.Equal("1", backups.GetBackupsNumber(new[] { _families }));
            // Backups are found in the families folder with the "*rfa" pattern.
            backups.DeleteBacupFiles(_families, "*rfa", "");
            Assert.Equal("0", backups.GetBackupsNumber(new[] { _families }));
        }
    }
}
