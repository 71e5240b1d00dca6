/*
 * Tests common UI pieces: the configuration-path repository and its view model, the generic
 * RepositoryManager driven by Prism events, the translation markup extensions, and HelpProvider
 * against a StandInServer that serves a help folder. The constructor gives each test its own temp
 * folder; Dispose resets ConfigAppDomain and deletes the folder. The class is in the "AppDomain"
 * collection because the help test calls ConfigAppDomain.InitAppDomain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrataRo.CommonControls.DTO;
using DrataRo.CommonControls.UI.Converters;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.Model;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;
using DrataRo.CommonControls.UI.ToolTipModlessWindow;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.SmartBrowser.Mui.Converters;
using DrataRo.Utilities.AppDomainUtils;
using Prism.Events;
using WebService;
using Xunit;

namespace DrataRo.Tests
{
    /// <summary>
    /// A small INamedConfiguration for RepositoryManager; Value shows which save won when two items
    /// share a name.
    /// </summary>
    public class NamedSetting : INamedConfiguration
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }

    [Collection("AppDomain")]
    public class CommonControlsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "controls" + Guid.NewGuid().ToString("N"));

        public CommonControlsTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            ConfigAppDomain.InitAppDomain("en", "", "", "");
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Returns Picked whatever the previous path was, so a test decides what a browse gives
        /// back, including null.
        /// </summary>
        private class PickedPath : IBrowseForItem
        {
            public string Picked;
            public string Browse(string previousPath) => Picked;
        }

        [Fact]
        public void ConfigurationPaths_LoadDefaultThenStored_GetPathTakesFirstExistingSelected()
        {
            string file = Path.Combine(_folder, "paths.xml");
            var fresh = ConfigurationPathConfig.ConstructRepository(file, _folder).Load();
            Assert.Equal(_folder, fresh.PersonalPath);
            Assert.Equal(_folder, fresh.GetPath());

            fresh.PersonalPath = Path.Combine(_folder, "missing");
            fresh.Shared3 = true;
            fresh.SharedPath3 = file;
            Assert.Null(fresh.GetPath());
            Assert.True(ConfigurationPathConfig.ConstructRepository(file, _folder).Save(fresh));

            // The default argument is empty here; the stored values must come from the file.
            var stored = ConfigurationPathConfig.ConstructRepository(file, "").Load();
            Assert.Equal(file, stored.GetPath());
            stored.Shared3 = false;
            // With Shared3 cleared, only the missing personal path remains, so nothing is
            // returned.
            Assert.Null(stored.GetPath());
        }

        /// <summary>
        /// ViewLoaded loads the settings, with "start" as the default personal path. A browse that
        /// returns null leaves the old value. A UI validation error blocks Save until the same key
        /// is cleared. Save then closes with true and writes the file.
        /// </summary>
        [Fact]
        public void ConfigurePathsViewModel_LoadsOnViewLoaded_BrowsesAndSaves_BlockedByUiErrors()
        {
            string file = Path.Combine(_folder, "paths.xml");
            var browser = new PickedPath { Picked = _folder };
            var vm = new ConfigurePathsViewModel(ConfigurationPathConfig.ConstructRepository(file, "start"), browser);
            bool? closedWith = null;
            // Close passes the dialog result; the captured value is checked after Save.
            vm.Close += result => closedWith = result;

            vm.ViewLoaded();
            Assert.Equal("start", vm.Config.PersonalPath);
            vm.BrowseForShared2.Execute(null);
            // A null pick acts as a cancelled browse, and the stored PersonalPath stays "start".
            browser.Picked = null;
            vm.BrowseForPersonal.Execute(null);
            // Errors are keyed by the text given; the second call with false clears the same key.
            vm.UIValidationErrorChanged("bad path", true);
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.UIValidationErrorChanged("bad path", false);
            vm.SaveCommand.Execute(null);

            Assert.True(closedWith);
            var stored = ConfigurationPathConfig.ConstructRepository(file, "").Load();
            Assert.Equal(_folder, stored.SharedPath2);
            Assert.Equal("start", stored.PersonalPath);
        }

        /// <summary>
        /// SaveCommand only publishes RepositorySaveInvokedEvent, counted once. The save, save-as,
        /// rename and delete events change the file, and each publishes a changed event with the
        /// names A, B, A, C, C. The rename leaves C with value 3 in place of A, and the delete
        /// removes B, so one item remains.
        /// </summary>
        [Fact]
        public void RepositoryManager_AnswersTheToolbarEvents_AndPublishesChanges()
        {
            string file = Path.Combine(_folder, "settings.xml");
            // The repository reads and writes the whole list in settings.xml; the third argument
            // is null.
            var repository = new XmlFileRepository<List<NamedSetting>>(file, new XmlFullReader<List<NamedSetting>>(file), null);
            var events = new EventAggregator();
            var manager = new RepositoryManager<NamedSetting>(repository, events);
            var changed = new List<string>();
            // c?.Name allows a changed event that carries null.
            events.GetEvent<RepositoryChangedEvent<NamedSetting>>().Subscribe(c => changed.Add(c?.Name));
            int saveInvoked = 0;
            events.GetEvent<RepositorySaveInvokedEvent>().Subscribe(() => saveInvoked++);

            manager.SaveCommand.Execute(null);
            events.GetEvent<RepositorySaveEvent<NamedSetting>>().Publish(new NamedSetting { Name = "A", Value = 1 });
            events.GetEvent<RepositorySaveAsEvent<NamedSetting>>().Publish(new NamedSetting { Name = "B", Value = 2 });
            // A second save under "A" replaces the first; the 3 survives into the renamed item.
            events.GetEvent<RepositorySaveEvent<NamedSetting>>().Publish(new NamedSetting { Name = "A", Value = 3 });
            events.GetEvent<RepositoryRenameEvent<NamedSetting>>().Publish(new NamedSetting { Name = "C", Value = 3 });
            events.GetEvent<RepositoryDeleteEvent<NamedSetting>>().Publish(new NamedSetting { Name = "B" });

            Assert.Equal(1, saveInvoked);
            Assert.Equal(new[] { "A", "B", "A", "C", "C" }, changed);
            var stored = repository.Load();
            Assert.Equal("C", stored.Single().Name);
            Assert.Equal(3, stored.Single().Value);
            // A new manager over the same repository lists what the file holds as soon as it is
            // built.
            Assert.Equal("C", new RepositoryManager<NamedSetting>(repository, new EventAggregator()).Configurations.Single().Name);
        }

        /// <summary>
        /// Prefix and Postfix wrap the localized text. A key with no translation and no default
        /// comes back as the key itself. ToUpper gives the text in capitals.
        /// </summary>
        [Fact]
        public void TranslateExtensions_GiveTheLocalizedTextWithPrefixPostfixAndUpperCase()
        {
            // The constructor takes the key and a default; the default "x" is not used because the
            // key resolves.
            Assert.Equal("> Family:", new MuiTranslateExtension("columnHeaderParameterFamily", "x") { Prefix = "> ", Postfix = ":" }.ProvideValue(null));
            Assert.Equal("no.such.key", new MuiTranslateExtension { Key = "no.such.key" }.ProvideValue(null));
            Assert.Equal("FAMILY!", new TranslateExtension { Key = "columnHeaderParameterFamily", DefaultValue = "x", Postfix = "!", ToUpper = true }.ProvideValue(null));
        }

        /// <summary>
        /// A help index with one item and its page, whose image has a relative src, are served from
        /// the test folder. Online pages carry a base href pointing to the server's help address,
        /// and a null key gives a page with the default image. Syncing fetches the items and sets
        /// LastSyncDate. ChangeToOfflineImages copies each image into the local folder and rewrites
        /// src to its file URI, and offline pages fall back to the default image for unknown keys.
        /// </summary>
        [Fact]
        public void HelpProvider_ShowsPagesOnline_SyncsThemWithLocalImages_AndShowsThemOffline()
        {
            string help = Path.Combine(_folder, "service", "help");
            Directory.CreateDirectory(help);
            // The page file is named after the item's Key with ".html" added.
            File.WriteAllText(Path.Combine(help, HelpProvider.IndexFileName), "<HelpItemsList><Items><HelpItem><Key>options</Key></HelpItem></Items></HelpItemsList>");
            File.WriteAllText(Path.Combine(help, "options.html"), "<html><head></head><body>Options<img src=\"img/opt.png\"></body></html>");
            Directory.CreateDirectory(Path.Combine(help, "img"));
            File.WriteAllBytes(Path.Combine(help, "img", "opt.png"), new byte[] { 1, 2, 3 });
            string images = Directory.CreateDirectory(Path.Combine(_folder, "Images")).FullName;
            string defaultImage = Path.Combine(images, "DefaultHelpPage.png");
            // The using block stops the server when the test ends, even after a failed assertion.
            using (var server = new StandInServer(Path.Combine(_folder, "service")))
            {
                server.Start(0);
                // The fourth argument is the help address that HelpProvider reads.
                ConfigAppDomain.InitAppDomain("en", "", "", server.BaseAddress + "/help");
                var provider = new HelpProvider();

                Assert.Contains("<base href=\"" + server.BaseAddress + "/help/\">", provider.GetHelpOnlinePageSource("options", defaultImage));
                Assert.Contains(new Uri(defaultImage).AbsoluteUri, provider.GetHelpOnlinePageSource(null, defaultImage));

                HelpItemsList synced = provider.GetHelpOnlineContent();
                Assert.NotNull(synced.LastSyncDate);
                HelpItem page = synced.Items.Single();
                // The rewritten content replaces the page's online content, which is what the
                // offline lookup returns below.
                page.Content = provider.ChangeToOfflineImages(page.Content, images);

                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(images, "opt.png")));
                Assert.Contains("src=\"" + new Uri(Path.Combine(images, "opt.png")).AbsoluteUri + "\"", page.Content);
                Assert.Equal(page.Content, provider.GetHelpOfflinePageSource(synced, "options", _folder, defaultImage));
                Assert.Contains(new Uri(defaultImage).AbsoluteUri, provider.GetHelpOfflinePageSource(synced, "unknown", _folder, defaultImage));
            }
        }
    }
}
