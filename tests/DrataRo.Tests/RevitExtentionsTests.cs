/*
 * Tests Revit-side parts of the extensions against an in-process Document model. The parts are the
 * category browser view model, the family type view model, a failures preprocessor, the virtual
 * grid grouping manager and a WinForms sort mark control. MakeTypes builds a shared fixture of two
 * families in two categories, with two door types and one window type. The first class runs in the
 * AppDomain collection because one of its tests reinitializes the app domain configuration. The
 * WinForms test runs in its own non-parallel collection.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;
using DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using DrataRo.Revit.Extentions.Forms;
using DrataRo.Revit.Extentions.Forms.Moddles.ViewModels;
using DrataRo.Revit.Extentions.InsertElements.VirtualGrid;
using DrataRo.Revit.Extentions.InsertElements.VirtualGrid.Grouping;
using DrataRo.Utilities.AppDomainUtils;
using Xunit;

namespace DrataRo.Tests
{
    [Collection("AppDomain")]
    public class RevitExtentionsTests
    {
        /// <summary>
        /// Returns the types in this order: door 900x2100, window 600x900, door 800x2100; the tests
        /// index into the array by that order.
        /// </summary>
        private static FamilySymbol[] MakeTypes(Document doc)
        {
            var doors = new Category(-2000023, "Doors");
            var door = new Family(doc, "Single Door", doors);
            var windows = new Family(doc, "Casement", new Category(-2000014, "Windows"));
            return new[] { new FamilySymbol(door, "900x2100"), new FamilySymbol(windows, "600x900"), new FamilySymbol(door, "800x2100") };
        }

        [Fact]
        public void CategoryBrowserVM_TreeOfCategoriesAndFamilies_ListsTypesOfRecordedNodes()
        {
            var doc = new Document();
            MakeTypes(doc);
            // Categories are listed by name, and each category holds its families as children.
            var vm = new CategoryBrowserVM(new UIDocument(doc));
            Assert.Equal(new[] { "Doors", "Windows" }, vm.Categories.Select(c => c.Name));
            Assert.Equal("Single Door", vm.Categories[0].Children.Single().Name);

            vm.Categories[0].IsSelected = true;
            vm.Categories[0].Children[0].IsSelected = true;
            // Selection is recorded first, then FillSelectedTypes lists the types of the recorded
            // nodes sorted by name, so 800x2100 comes before 900x2100, while SelectedTypes stays
            // empty.
            vm.SetSelectedNodes();
            vm.FillSelectedTypes();
            Assert.Equal(new[] { "Single Door : 800x2100", "Single Door : 900x2100" }, vm.FamilyTypes.Select(t => t.ToString()));
            Assert.Empty(vm.SelectedTypes);

            // Clearing the selection and filling again leaves the type list empty.
            vm.UnselectAllNodes();
            vm.FillSelectedTypes();
            Assert.Empty(vm.FamilyTypes);
        }

        [Fact]
        public void FamilyTypeVM_ShowsNameAndSize_EqualsByFamilyFile_KeepsASetName_AndReadingPathKeepsTheFile()
        {
            string product = "DrataRoTests" + Guid.NewGuid().ToString("N");
            // A unique product name for each run gives this test its own application data folder,
            // which the finally block deletes.
            ConfigAppDomain.InitAppDomain("en", product, "Browser", "http://127.0.0.1/help");
            try
            {
                var types = MakeTypes(new Document());
                var vm = new FamilyTypeVM(types[0]) { FileSizeBytes = 1536 };
                // 1536 bytes is shown as 1.5 KB, since 1536 / 1024 = 1.5.
                Assert.Equal(new[] { "900x2100", "Single Door", "1.5 KB" }, new[] { vm.DisplayName, vm.FamilyName, vm.FileSizeTxt });
                // Equality goes by family file, so the other door type counts as equal and the
                // window type does not.
                Assert.True(vm.Equals(new FamilyTypeVM(types[2])));
                Assert.False(vm.Equals(new FamilyTypeVM(types[1])));

                var copy = vm.CloneByObject();
                Assert.Equal(vm.ToString(), copy.ToString());
                // A name that is set is kept as given.
                vm.FamilyTypeName = "renamed";
                Assert.Equal("renamed", vm.FamilyTypeName);

                // Writes a file at Path and compares again, to check that equality still holds and
                // that reading the path leaves the file in place.
                File.WriteAllText(vm.Path, "family");
                Assert.True(vm.Equals(copy));
                Assert.True(File.Exists(vm.Path));
            }
            finally
            {
                // Resets the app domain configuration to empty values for later tests in the
                // collection; errors while deleting the folder are ignored.
                ConfigAppDomain.InitAppDomain("en", "", "", "");
                try { Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product), true); } catch { }
            }
        }

        [Fact]
        public void CantReplaceWarningSwallower_RollsBackCantMakeTypeSilently_AndAfterThreeAttemptsWithMessage_LetsWarningsCommit()
        {
            var doc = new Document();
            var warning = new FailureDefinitionId(Guid.NewGuid());
            var error = new FailureDefinitionId(Guid.NewGuid());
            FailureDefinition.CreateFailureDefinition(warning, FailureSeverity.Warning, "Check.");
            FailureDefinition.CreateFailureDefinition(error, FailureSeverity.Error, "Broken.");

            // Runs one transaction with the preprocessor attached, which creates a family and
            // posts one failure of the given kind. Console output is captured so that dialogs
            // printed by the document model can be checked.
            TransactionStatus Run(FailureDefinitionId id, out string shown)
            {
                var output = new StringWriter();
                var console = Console.Out;
                Console.SetOut(output);
                try
                {
                    using (var t = new Transaction(doc, "Load"))
                    {
                        t.Start();
                        t.SetFailureHandlingOptions(t.GetFailureHandlingOptions().SetFailuresPreprocessor(new CantReplaceWarningSwallower()));
                        new Family(doc, "F", null);
                        doc.PostFailure(new FailureMessage(id));
                        return t.Commit();
                    }
                }
                finally
                {
                    // Console output is restored and collected even when Commit throws.
                    Console.SetOut(console);
                    shown = output.ToString();
                }
            }

            // The cannot-make-type failure rolls back with nothing printed and leaves no family
            // behind.
            Assert.Equal(TransactionStatus.RolledBack, Run(BuiltInFailures.FamilyFailures.CannotMakeTypeCB, out string shown));
            Assert.Equal("", shown);
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Family)));
            // An error-severity failure rolls back and prints the dialog for unresolved failures.
            Assert.Equal(TransactionStatus.RolledBack, Run(error, out shown));
            Assert.Contains("[TaskDialog] Error: Cannot resolve failures", shown);
            // A plain warning lets the commit through, so exactly one family exists.
            Assert.Equal(TransactionStatus.Committed, Run(warning, out shown));
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Family)));
        }

        [Fact]
        public void VirtualGridGroupingManager_ReturnsTheGroupsInstancesInsideTheSpace()
        {
            var doc = new Document();
            var symbol = MakeTypes(doc)[0];
            // The space is a box from (0,0,0) to (10,10,3), and a second space lies at x 20 to 30.
            var space = new Space(doc, new XYZ(0, 0, 0), new XYZ(10, 10, 3));
            new Space(doc, new XYZ(20, 0, 0), new XYZ(30, 10, 3));
            FamilyInstance Place(double x, string group)
            {
                var instance = new FamilyInstance(symbol, new XYZ(x, 5, 1));
                // Each instance gets the group id parameter as a string, which is the value the
                // manager filters by.
                instance.AddParameter(new Definition { Name = RvtGroup.GroupIdParameterName }, StorageType.String).Set(group);
                return instance;
            }
            // At x 1 and 9, with y 5 and z 1, both instances lie inside the first space and belong
            // to group A.
            var inside = new[] { Place(1, "A"), Place(9, "A") };
            // Lies inside the space but belongs to group B.
            Place(5, "B");
            // Belongs to group A but lies in the second space.
            Place(25, "A");

            var found = new VirtualGridGroupingManager().GetGroupElementsVG(space, "A");
            Assert.Equal(inside.Select(i => i.Id), found.Select(i => i.Id));
            // A null space gives an empty result rather than an exception.
            Assert.Empty(new VirtualGridGroupingManager().GetGroupElementsVG(null, "A"));
        }
    }

    /// <summary>
    /// WinForms starts the process's configuration system, after which Mono no longer refreshes
    /// appSettings that AppSettings.SetValue saved; these tests therefore run alone, after the
    /// parallel collections.
    /// </summary>
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection
    {
    }

    [Collection("WinForms")]
    public class SortMarkControlTests
    {
        [Fact]
        public void SMWallEnumsConfigurator_ListsExistingEnumParameters_AndWritesEditedMarksBackTrimmed()
        {
            // Two wall function values keyed 0 and 1, each with a name, a bearing mark and a
            // non-bearing mark.
            var wall = new SMEnumWallFunction();
            wall.Names.Add(0, "Interior");
            wall.Names.Add(1, "Exterior");
            wall.Marks.Add(0, "I");
            wall.Marks.Add(1, "E");
            wall.MarksNonBearing.Add(0, "In");
            wall.MarksNonBearing.Add(1, "En");
            var parameters = new SMParameters { { SMParameterId.WallFunction, new SMParameter { DisplayName = "Function", Exists = false } } };
            using (var form = new Form())
            {
                var control = new SMWallEnumsConfigurator { Dock = DockStyle.Fill };
                form.Controls.Add(control);
                // The form is shown so that the control and its grid are created before any data
                // is assigned.
                form.Show();
                control.Enums = new SMEnums { { SMParameterId.WallFunction, wall } };
                control.Params = parameters;
                // While the parameter is marked as not existing, no enum is listed and the grid
                // has no data.
                Assert.Empty(control.ListBoxEnums.Items);
                Assert.Null(control.DataGridViewEnumMarks.DataSource);

                parameters[SMParameterId.WallFunction].Exists = true;
                // Assigning Params again after setting Exists refreshes the list.
                control.Params = parameters;
                Assert.Equal("Function", control.ListBoxEnums.Items.Cast<MyListBoxItem>().Single().ToString());
                var rows = ((DataTable)control.DataGridViewEnumMarks.DataSource).Rows;
                // Row 1 holds the Exterior value with its two marks.
                Assert.Equal(new[] { "Exterior", "E", "En" }, new[] { rows[1]["EnumName"], rows[1]["BearingMark"], rows[1]["NonBearingMark"] });

                var grid = control.DataGridViewEnumMarks;
                // Column 3 is the non-bearing mark of row 1 and column 2 the bearing mark of row
                // 0. The edits go through the editing control, the same path as typing in the
                // cell.
                grid.CurrentCell = grid[3, 1];
                grid.BeginEdit(false);
                grid.EditingControl.Text = "  EX-N ";
                grid.EndEdit();
                grid.CurrentCell = grid[2, 0];
                grid.BeginEdit(false);
                grid.EditingControl.Text = "";
                grid.EndEdit();
                // The edits are written back to the enum: the cleared mark becomes empty, and the
                // padded text is trimmed to EX-N.
                Assert.Equal(new[] { "", "E" }, new[] { wall.Marks[0], wall.Marks[1] });
                Assert.Equal(new[] { "In", "EX-N" }, new[] { wall.MarksNonBearing[0], wall.MarksNonBearing[1] });
            }
        }
    }
}
