/*
 * Tests for per-user application-data files, library paths, program config settings, localized
 * text and line equality. The application-data test sets a unique product name through the shared
 * app-domain setup, works under that folder and resets and deletes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DrataRo.Geometry;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Utilities.AppDomainUtils;
using Xunit;
using FileExistsAction = DrataRo.Utilities.AppDomainUtils.ApplicationData.FileExistsAction;

namespace DrataRo.Tests
{
    /// <summary>
    /// Serialized to and from XML; the public settable property is what the serializer writes.
    /// </summary>
    public class SettingsData
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Tests in one xUnit collection do not run in parallel with each other, which keeps the shared
    /// app-domain setup from being changed mid-test.
    /// </summary>
    [Collection("AppDomain")]
    public class UtilitiesTests
    {
        [Fact]
        public void ApplicationData_BuildsPathsUnderSessionProduct_AppliesExistsActions_AndRoundTripsXml()
        {
            // A unique product name keeps the test away from folders other runs use.
            string product = "DrataRoTests" + Guid.NewGuid().ToString("N");
            ConfigAppDomain.InitAppDomain("en", product, "Browser", "http://127.0.0.1/help");
            try
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string folder = ApplicationData.GetApplicationDataAndToolFolder();
                Assert.Equal(Path.Combine(appData, product, "Browser"), folder);

                ApplicationData.SerializeXml(new SettingsData { Name = "one" }, "data.xml");
                Assert.True(Directory.Exists(folder));
                var read = (SettingsData)ApplicationData.DeserializeXml(typeof(SettingsData), "data.xml");
                Assert.Equal("one", read.Name);

                string first = ApplicationData.GetFileName("data.xml", FileExistsAction.AddIndex);
                Assert.EndsWith("data1.xml", first);
                Assert.EndsWith("data.xml", ApplicationData.GetFileName("data.xml", FileExistsAction.Delete));
                Assert.Null(ApplicationData.DeserializeXml(typeof(SettingsData), "data.xml"));
                // Writing succeeds only if the call creates the sub folder.
                File.WriteAllText(ApplicationData.GetFileNameInFolder(@"sub\data.xml", folder, FileExistsAction.None), "x");
                Assert.True(ApplicationData.CheckWritePermissionsInApplicationDataFolder());
            }
            finally
            {
                // Empty values reset the shared setup; cleanup errors are ignored so they do not
                // hide a test failure.
                ConfigAppDomain.InitAppDomain("en", "", "", "");
                try { Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product), true); } catch { }
            }
        }

        [Fact]
        public void SetLibraryPaths_ReplacesBareAndPrefixedEntries()
        {
            var app = new UIControlledApplication();
            // After replacement only "Other" and the new "T4B Doors" remain, so both the bare and
            // the "T4R" entries are removed.
            app.ControlledApplication.SetLibraryPaths(new Dictionary<string, string> { { "Doors", "old" }, { "T4R Doors", "older" }, { "Other", "x" } });

            ApplicationData.SetLibraryPaths(app, "Doors", @"C:\Lib");

            var paths = app.ControlledApplication.GetLibraryPaths();
            Assert.Equal(2, paths.Count);
            Assert.Equal(@"C:\Lib", paths["T4B Doors"]);

            ApplicationData.RemoveFromLibraryPath(app, "Doors");
            Assert.False(app.ControlledApplication.GetLibraryPaths().ContainsKey("T4B Doors"));
        }


        [Fact]
        public void AppSettings_WritesAndReadsTheProgramConfig()
        {
            // A unique key avoids clashing with values earlier runs left in the config file.
            string key = "key" + Guid.NewGuid().ToString("N");
            AppSettings.SetValue(key, "stored");
            // Mono keeps appSettings cached once read, so the write is read back from the file.
            var configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            Assert.Equal("stored", configuration.AppSettings.Settings[key].Value);
            // A missing key returns the given fallback.
            Assert.Equal("fallback", AppSettings.GetValue(key + "missing", "fallback"));
        }

        [Fact]
        public void SmartBrowserMui_GivesTableText_OrTheDefault()
        {
            // The table text holds two placeholders, filled here with 2 and 5.
            Assert.Equal("Removed 2 of 5 elements from the library.", string.Format(SmartBrowserMui.GetString("messageRemovedElementsFromLibrary"), 2, 5));
            Assert.Equal("fallback", SmartBrowserMui.GetString("noSuchKey", "fallback"));
        }

        [Fact]
        public void LineComparer_TreatsSameEndPointsAsOne_ButNotReversed()
        {
            var a = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(1, 0, 0));
            var b = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(1, 0, 0));
            var reversed = Line.CreateBound(new XYZ(1, 0, 0), new XYZ(0, 0, 0));
            // The comparer merges a and b, whose end points match, but keeps the reversed line, so
            // the set holds 2.
            var set = new HashSet<Line>(new[] { a, b, reversed }, new LineComparer());
            Assert.Equal(2, set.Count);
        }
    }
}
