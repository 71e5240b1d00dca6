/*
 * Tests business logic around the browser. LibraryConfigurationTests checks how the library
 * provider merges user, company and cloud configurations and which library it saves as active.
 * StartTests checks that startup adds the ribbon button and routes tasks through the host.
 * ModifyFamiliesTests opens the modify-families grid from two families, checks its rows and the
 * coloured export, and runs Sort & Mark and cell edits through to the saved library index. The
 * collection attributes keep tests that touch static state or WinForms from running in parallel
 * with each other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DrataRo.Common.Excecutors.AppDomainBasedStatic;
using DrataRo.Common.Model;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.Revit.SmartBrowser;
using DrataRo.Revit.SmartBrowser.ModifyManager;
using DrataRo.Revit.SmartBrowserDock;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Services;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.ViewModels;
using DrataRo.SmartBrowser.BusinessLogic.ModifyFamiliesInvokers;
using DrataRo.SmartBrowser.BusinessLogic.SmartBrowserViewModelsProviders;
using DrataRo.SmartBrowser.BusinessLogic.SmartBrowserViewProviders;
using DrataRo.SmartBrowser.BusinessLogic.XmlInformationProviders;
using DrataRo.SmartBrowser.DAL.BrowserSettingsRepository;
using DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.Services.FilterByProviders;
using DrataRo.Utilities.AppDomainUtils;
using Prism.Events;
using Xunit;

namespace DrataRo.Tests
{
    /// <summary>
    /// The library configuration the browser works with (003 SmartBrowserLibraresConfigurationProvider).
    /// </summary>
    public class LibraryConfigurationTests
    {
        /// <summary>
        /// Wraps the given libraries in an in-memory repository. Tests that change the object Load
        /// returns expect the provider to see that change.
        /// </summary>
        private static RepositoryAsSimpleProvider<BrowserLibrariesConfiguration> Settings(params LibraryLocation[] libraries)
        {
            var config = new BrowserLibrariesConfiguration();
            config.AvailableLibraries.AddRange(libraries);
            return new RepositoryAsSimpleProvider<BrowserLibrariesConfiguration>(config);
        }

        /// <summary>
        /// A cloud library with a fixed ID and a loopback location; with no folders passed,
        /// FamiliesLocations is empty, which is how the Emptied entry is made.
        /// </summary>
        private static LibraryLocation Cloud(string id, string name, params string[] folders)
        {
            return new LibraryLocation { ID = id, StorageName = name, StorageType = LibraryStorageType.Cloud, StorageLocation = "http://127.0.0.1/" + name, FamiliesLocations = folders.ToList() };
        }

        private static string[] Names(BrowserLibrariesConfiguration config)
        {
            return config.AvailableLibraries.Select(l => l.StorageName).ToArray();
        }

        [Fact]
        public void Provide_ReadsCompanySettings_OnlyForLocalAndFamilyBrowsersSetToCompany()
        {
            var location = new RepositoryAsSimpleProvider<BrowserLibraryLocation>(new BrowserLibraryLocation { BrowserLibraryType = BrowserLibraryType.Company });
            // A library built from a file path is named after the file without extension, so
            // "User.xml" shows as "User".
            var user = Settings(new LibraryLocation("User.xml"));
            var company = Settings(new LibraryLocation("Company.xml"));

            // A Local browser set to Company reads the company list.
            Assert.Equal(new[] { "Company" }, Names(new SmartBrowserLibraresConfigurationProvider(SmartBrowserType.Local, location, user, company).Provide()));
            // The inserter ignores the Company setting and reads the user list.
            Assert.Equal(new[] { "User" }, Names(new SmartBrowserLibraresConfigurationProvider(SmartBrowserType.SbInserter, location, user, company).Provide()));
            // Switching the stored setting to Browser makes the Family browser read the user list
            // as well.
            location.Load().BrowserLibraryType = BrowserLibraryType.Browser;
            Assert.Equal(new[] { "User" }, Names(new SmartBrowserLibraresConfigurationProvider(SmartBrowserType.Family, location, user, company).Provide()));
        }

        [Fact]
        public void Provide_MergesCloudLibraries_DroppingEmptyStoredCloudEntries_AndKeepingStoredOnesById()
        {
            // The user list holds a local library, a cloud entry with no folders and a cloud entry
            // with ID "k".
            var user = Settings(new LibraryLocation("Local.xml"), Cloud("old", "Emptied"), Cloud("k", "Kept", "folder"));
            // The cloud list has its own copy of "k" under another name, plus a new library "n".
            var cloud = Settings(Cloud("k", "Kept (cloud copy)", "folder"), Cloud("n", "New", "folder"));
            var location = new RepositoryAsSimpleProvider<BrowserLibraryLocation>(new BrowserLibraryLocation());

            // The company list is empty; it is not read for SbBrowser here anyway.
            var provider = new SmartBrowserLibraresConfigurationProvider(SmartBrowserType.SbBrowser, location, user, Settings(), cloud);

            // Emptied is dropped. Kept keeps its stored name over the cloud copy's name, and New
            // is appended after the stored entries.
            Assert.Equal(new[] { "Local", "Kept", "New" }, Names(provider.Provide()));
        }

        [Fact]
        public void SetActive_SavesTheActiveLibrary_ForAnExistingIndexOrACloudLibrary_ButNotAMissingFile()
        {
            // A real file is needed because SetActive checks that a local index exists.
            string index = Path.GetTempFileName();
            try
            {
                var file = new LibraryLocation(index);
                var missing = new LibraryLocation(index + ".missing.xml");
                var cloud = Cloud("c", "Cloud");
                var user = Settings(file, missing, cloud);
                var provider = new SmartBrowserLibraresConfigurationProvider(SmartBrowserType.SbBrowser, new RepositoryAsSimpleProvider<BrowserLibraryLocation>(new BrowserLibraryLocation()), user, Settings());

                // The existing file is saved as active under its own ID.
                provider.SetActive(file);
                Assert.Equal(file.ID, user.Load().ActiveLibraryID);
                // A cloud library is accepted without any file check.
                provider.SetActive(cloud);
                Assert.Equal("c", user.Load().ActiveLibraryID);
                // A local index whose file is missing is refused, so the previous active ID "c"
                // stays.
                provider.SetActive(missing);
                Assert.Equal("c", user.Load().ActiveLibraryID);
            }
            finally
            {
                // The temp file is removed even when an assertion fails.
                File.Delete(index);
            }
        }
    }

    /// <summary>
    /// The add-in's start (019) on the Revit stand-in.
    /// </summary>
    [Collection("AppDomain")]
    public class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after each test; this resets the static task executor and the
        /// app-domain settings that OnStartup changes, so later tests start without them.
        /// </summary>
        public void Dispose()
        {
            TaskExecutor.SetExecutor(null);
            ConfigAppDomain.InitAppDomain("en", "", "", "");
        }

        /// <summary>
        /// WPF does not run here, so the pane itself is not registered (OnStartup reports that);
        /// everything before it is in place.
        /// </summary>
        [Fact]
        public void OnStartup_SetsTheSessionValues_AddsTheButtonThatShowsThePane_AndRunsTasksThroughRevit()
        {
            var application = new UIControlledApplication();
            // Startup runs on a fresh controlled application, so the ribbon below holds only what
            // OnStartup added.
            new SmartBrowserDockApplication().OnStartup(application);

            // Exactly one panel with the dock's panel name exists, and it holds exactly one item.
            var button = (PushButton)application.GetRibbonPanels().Single(p => p.Name == ConfigAppDomain.GetPanelNameBySmartDock()).GetItems().Single();
            // The button is tied to the show-pane command by the command's full type name.
            Assert.Equal(typeof(ShowSmartBrowserCommand).FullName, button.ClassName);
            Assert.Equal("Smart Browser", ConfigAppDomain.GetComponentDisplayName());

            // Raising the initialized event is what lets the task executor run tasks through the
            // host.
            application.RaiseApplicationInitialized();
            bool ran = false;
            // The task has already run when the call returns, since the flag is checked right
            // after it.
            TaskExecutor.ExecuteTaskModalOrModless(() => ran = true);
            Assert.True(ran);
        }
    }

    /// <summary>
    /// The modify-families grid (018) as ModifyFamiliesInvoker opens it, with Sort &amp; Mark
    /// (LibraryElements, its dialog's view model, the renumberer and MarkSetter) and the export
    /// (DataConverter) on it; under Xvfb.
    /// </summary>
    [Collection("WinForms")]
    public class ModifyFamiliesTests
    {
        /// <summary>
        /// Shared instances handed to the Sort &amp; Mark dialog; the dialog's read list and write
        /// target are found by comparing against these same objects.
        /// </summary>
        private static readonly ParameterData Mark = new ParameterData { ParameterName = "Mark", BuiltInStorageType = StorageType.String };
        /// <summary>
        /// Width is read-only, which gives its exported cells the read-only colour.
        /// </summary>
        private static readonly ParameterData Width = new ParameterData { ParameterName = "Width", BuiltInStorageType = StorageType.Double, isReadOnly = true };

        /// <summary>
        /// Every type carries the same four parameters. Leaf has a formula, which is why the grid
        /// refuses to edit it later. Mark and Type Code start empty so the saved values can be told
        /// apart.
        /// </summary>
        private static oType Type(string name, string width)
        {
            return new oType
            {
                Name = name,
                Parameters = new List<ParameterData>
                {
                    new ParameterData { ParameterName = "Mark", BuiltInStorageType = StorageType.String, Value = "" },
                    new ParameterData { ParameterName = "Width", BuiltInStorageType = StorageType.Double, isReadOnly = true, Value = width },
                    new ParameterData { ParameterName = "Type Code", BuiltInStorageType = StorageType.String, Value = "" },
                    new ParameterData { ParameterName = "Leaf", BuiltInStorageType = StorageType.String, Formula = "Width / 2", Value = "" }
                }
            };
        }

        /// <summary>
        /// Two families with three types in total and widths 900, 800 and 1000. Both families have
        /// a type named "Type 1".
        /// </summary>
        private static List<oFamily> Families()
        {
            return new List<oFamily>
            {
                new oFamily { FamilyName = "Door A", Category = "Doors", CategoryID = -2000023, Path = @"C:\Lib\Door A.rfa", Types = { Type("Type 1", "900"), Type("Type 2", "800") } },
                new oFamily { FamilyName = "Door B", Category = "Doors", CategoryID = -2000023, Path = @"C:\Lib\Door B.rfa", Types = { Type("Type 1", "1000") } }
            };
        }

        /// <summary>
        /// The invoker only needs the message and progress services to build the form. Show is
        /// needed so the grid's rows and cells exist, and the caller disposes the form.
        /// </summary>
        private static ModifyFamiliesForm OpenGrid()
        {
            var invoker = new ModifyFamiliesInvoker(SmartBrowserType.SbBrowser, null, null, null, new RecordingMessageService(), new ProgressDialogService(), null, null);
            ModifyFamiliesForm form = invoker.CreateForm(null, Families());
            form.Show();
            return form;
        }

        /// <summary>
        /// Reads one column's cell values row by row, in row order.
        /// </summary>
        private static object[] Column(DataGridView grid, string name)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[name].Value).ToArray();
        }

        [Fact]
        public void Invoke_OpensOneRowPerType_WithItsTypeInfo_AndTheExportCarriesTheCellColours()
        {
            using (ModifyFamiliesForm form = OpenGrid())
            {
                DataGridView grid = form.Grid;
                // One row per type, in family then type order, so Door A fills two rows.
                Assert.Equal(new object[] { "Door A", "Door A", "Door B" }, Column(grid, SBGlobalConstants.ColumnName_FamilyName));
                Assert.Equal(new object[] { "900", "800", "1000" }, Column(grid, "Width"));
                // A hidden column holds each row's type info, including the family's category ID.
                Assert.Equal(-2000023, ((FamilyTypeInfo)grid.Rows[2].Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value).CategoryId);
                Assert.IsType<LibraryElements>(form.LibraryElements);

                // A row coloured through its own style shows that colour over a column's.
                grid.Rows[1].DefaultCellStyle.BackColor = GlobalColorValues.Color_readOnlyValue;
                // The export drops the column that holds the type object and prefixes the other
                // column names with "dgvc_".
                DataTable export = form.DataConverter.GetData(grid);
                Assert.False(export.Columns.Contains(SBGlobalConstants.ColumnName_AGAoType));
                // Width is read-only, so it gets the read-only Excel colour; Mark is a type
                // parameter.
                Assert.Equal(GlobalColorValues.Color_readOnlyValueExcel, ((DataGridViewCell)export.Rows[0]["dgvc_Width"]).Style.BackColor);
                Assert.Equal(GlobalColorValues.Color_typeParameterExcel, ((DataGridViewCell)export.Rows[0]["dgvc_Mark"]).Style.BackColor);
                // In row 1 the row's own colour wins over the family-name column's colour.
                Assert.Equal(GlobalColorValues.Color_readOnlyValueExcel, ((DataGridViewCell)export.Rows[1]["dgvc_" + SBGlobalConstants.ColumnName_FamilyName]).Style.BackColor);
                Assert.True((bool)export.ExtendedProperties["ColorsIncluded"]);
            }
        }

        [Fact]
        public void SortMarkAndEdits_NumberTheTypesByTheDialogsConfiguration_AndReachTheLibraryOnOK()
        {
            // A unique product name gives this test its own app-data folder and temp folder, which
            // are deleted in the finally block.
            string product = "DrataRoTests" + Guid.NewGuid().ToString("N");
            ConfigAppDomain.InitAppDomain("en", product, "SmartBrowser", "");
            var library = new LibraryLocation(Path.Combine(Path.GetTempPath(), product, "Library.xml")) { StorageName = "Library", StorageType = LibraryStorageType.Local };
            var factory = new FamiliesXmlLibraryRepositoryFactory();
            factory.Construct(library).Save(new Families { XmlInformation = new XmlInformation(), Family = Families() });
            // The invoker gets a real repository factory and information provider so OK can write
            // the edits back to the index.
            var invoker = new ModifyFamiliesInvoker(SmartBrowserType.SbBrowser, new DocumentContainer(new UIApplication()), new EventAggregator(), null, new RecordingMessageService(), new ProgressDialogService(), new XmlInformationProvider(), factory);
            NumberingResult result = null;
            bool formulaEdited = true;
            Exception failure = null;
            // Runs on the first idle after the grid is shown, while Invoke is still waiting for
            // the form to close.
            EventHandler user = null;
            // The user, once the grid is up: Sort & Mark, a Type Code typed in, a formula cell
            // tried, OK.
            user = (s, e) =>
            {
                // Unsubscribed first, so the handler runs only once even though the message loop
                // keeps going idle.
                Application.Idle -= user;
                var form = Application.OpenForms.OfType<ModifyFamiliesForm>().Single();
                try
                {
                    DataGridView grid = form.Grid;
                    // The readable parameters are Mark, Width and the calculated family-name and
                    // type-name parameters.
                    var parameters = new HashSet<ParameterData> { Mark, Width, AdditionalCalculatedParameterDataUtils.ConstructCalculatedFamilyNameParameterData(), AdditionalCalculatedParameterDataUtils.ConstructCalculatedTypeNameParameterData() };
                    var filters = new AvailableTypeFiltersByParameterDataProvider(null).Provide(parameters);
                    var read = parameters.Select(p => new DisplayModel<ParameterData>(p.ParameterName, p.NameSource, p)).ToList();
                    var events = new EventAggregator();

                    // The dialog starts on the default configuration (numbers by family and type
                    // name); the user sorts by width instead and puts "D-" before the number.
                    var dialog = new SortMarkMainViewModel(null, SBSortMarkConfiguration.ConstructRepositoryManager("OST_Doors", events, Mark), events, new CategoryNameAndId("Doors", -2000023), Mark,
                        read, new List<DisplayModel<NumberingPart<ParameterData>>>(), new SortMarkWriteToParameterProvider(read.FindAll(p => p.Value == Mark)), filters);
                    // The default sort parameters are cleared, so Width alone sets the order.
                    dialog.SortParameters.Clear();
                    dialog.SelectedReadParameter = read.Single(p => p.Value == Width);
                    dialog.AddSortParameterCommand.Execute(null);
                    // With the "D-" prefix, the width 800 type becomes D-1, 900 becomes D-2 and
                    // 1000 becomes D-3.
                    dialog.NumberingParts.Single().Prefix = "D-";
                    dialog.OkCommand.Execute(null);

                    // The types as LibraryElements collects them from the grid.
                    List<oType> types = grid.Rows.Cast<DataGridViewRow>().Select(r =>
                    {
                        // The hidden type column holds the oType object itself.
                        var type = (oType)r.Cells[SBGlobalConstants.ColumnName_AGAoType].Value;
                        // The family name and path come from the row's cells; without a family,
                        // the two rows named "Type 1" would carry nothing to tell them apart.
                        type.Family = new oFamily { FamilyName = (string)r.Cells[SBGlobalConstants.ColumnName_FamilyName].Value, Path = (string)r.Cells[SBGlobalConstants.ColumnName_FullPath].Value };
                        return type;
                    }).ToList();
                    var elements = new LibraryElements { DocH = new DocumentContainer(new UIApplication()), MessageDialogService = new RecordingMessageService(), ProgressDialogService = new ProgressDialogService() };
                    // Renumbers by the dialog's saved configuration and returns the marks that
                    // MarkSetter then writes into the grid's Mark cells.
                    var marks = elements.ElementRenumberer.RenumberElements(dialog.CurrentConfig, types, filters);
                    result = new MarkSetter { DataGridView = grid }.WriteCalculatedMarks(dialog.CurrentConfig.MarkParameter, marks);

                    // The cell is edited through the editing control and committed with EndEdit,
                    // as typing into it would be.
                    grid.CurrentCell = grid.Rows[2].Cells["Type Code"];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "D-EDIT";
                    grid.EndEdit();
                    grid.CurrentCell = grid.Rows[0].Cells["Leaf"];
                    // BeginEdit returns false when the cell cannot be edited; this is expected for
                    // the Leaf formula cell.
                    formulaEdited = grid.BeginEdit(true);
                    // Clicking the form's accept button is the OK that writes the grid back to the
                    // library and closes the form.
                    form.AcceptButton.PerformClick();
                }
                catch (Exception ex)
                {
                    // The error is kept and the form closed, so Invoke returns and the assertion
                    // below reports it.
                    failure = ex;
                    form.Close();
                }
            };
            try
            {
                // Subscribed before Invoke, which shows the form and does not return until the
                // form closes.
                Application.Idle += user;
                // The browser hands in its own copies of the chosen families.
                invoker.Invoke(library, factory.Construct(library).Load().Family);
                Assert.Null(failure);
                Assert.False(formulaEdited);
                // All three types were renumbered successfully.
                Assert.Equal(3, result.RenumberedFamilies.SelectMany(f => f.RenumberedTypes).Count(t => t.Success));

                // Door A's "Type 1" and Door B's "Type 1" each get their own mark.
                List<oType> saved = factory.Construct(library).Load().Family.SelectMany(f => f.Types).ToList();
                // Saved in index order: Door A Type 1 (900) is D-2, Door A Type 2 (800) is D-1,
                // Door B Type 1 (1000) is D-3.
                Assert.Equal(new[] { "D-2", "D-1", "D-3" }, saved.Select(t => t.Parameters.Find(p => p.ParameterName == "Mark").Value));
                // Only the third row's Type Code was edited; the other rows stay empty.
                Assert.Equal(new[] { "", "", "D-EDIT" }, saved.Select(t => t.Parameters.Find(p => p.ParameterName == "Type Code").Value));
            }
            finally
            {
                // Resets the app-domain settings to the defaults before deleting the folders.
                ConfigAppDomain.InitAppDomain("en", "", "", "");
                // Cleanup errors are swallowed so they do not hide the test's own result.
                try { Directory.Delete(Path.GetDirectoryName(library.StorageLocation), true); } catch { }
                try { Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product), true); } catch { }
            }
        }
    }
}
