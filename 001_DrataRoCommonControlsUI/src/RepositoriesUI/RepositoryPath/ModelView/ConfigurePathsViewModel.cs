/*
 * Edits a path configuration that is loaded from and saved to a repository, with one browse
 * command for each path field. Each BrowseFor property creates its command on first read, and that
 * command calls the matching Browse method. The method asks an IBrowseForItem for a new path,
 * seeded with the current value, and writes the result into Config only when one is returned.
 * Config is loaded in ViewLoaded, not in the constructor, so it stays null until the view has
 * loaded. SaveCommand stores Config and closes the view, and it is enabled only while there are no
 * UI validation errors. Two pickers are included: a folder picker, used by default, and a Revit
 * file picker.
 */
using System.Linq;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.Model;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.Revit.WPFStyles.Base;
using System.Windows.Forms;
using System.Windows.Input;
using Ac.Mui;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView
{
    public class ConfigurePathsViewModel : ViewModelBaseWithUIValidation
    {
        /// <summary>
        /// Null until LoadConfig runs. The browse methods change its path properties in place and
        /// never replace the object.
        /// </summary>
        private ConfigurationPathConfig _config;
        /// <summary>
        /// Backing fields for the browse commands. Each stays null until its property is first
        /// read, unless a setter assigns it.
        /// </summary>
        private ICommand _browseForPersonal;
        private ICommand _browseForShared;
        private ICommand _browseForShared1;
        private ICommand _browseForShared2;
        private ICommand _browseForShared3;
        private ICommand _browseForShared4;
        private ICommand _browseForShared5;
        private ICommand _browseForShared6;

        /// <summary>
        /// Supplies the picked paths. It falls back to BrowseForFolder when the constructor gets
        /// none, so a caller can substitute another picker such as BrowseForRvtFile.
        /// </summary>
        private IBrowseForItem _browseForItem;

        /// <summary>
        /// Set once in the constructor. It is the only source read by LoadConfig and the only sink
        /// written by CollectAndSaveConfig.
        /// </summary>
        private IRepository<ConfigurationPathConfig> ConfigRep { get; set; }
        public ConfigurationPathConfig Config { get => _config; set => SetProperty(ref _config, value); }

        /// <summary>
        /// Builds the command on first read. It can always execute and it runs BrowsePersonal.
        /// Assigning null through the setter makes the next read build a fresh command.
        /// </summary>
        public ICommand BrowseForPersonal
        {
            get
            {
                if (this._browseForPersonal == null)
                {
                    _browseForPersonal = new RelayCommandWithRS((param) => { BrowsePersonal(); }, (param) => { return true; });
                }
                return _browseForPersonal;
            }
            set { _browseForPersonal = value; }
        }
        
        /// <summary>
        /// Uses the same lazy pattern as BrowseForPersonal, bound to BrowseShared.
        /// </summary>
        public ICommand BrowseForShared
        {
            get
            {
                if (this._browseForShared == null)
                {
                    _browseForShared = new RelayCommandWithRS((param) => { BrowseShared(); }, (param) => { return true; });
                }
                return _browseForShared;
            }
            set { _browseForShared = value; }
        }
        /// <summary>
        /// BrowseForShared1 through BrowseForShared6 repeat this pattern, each bound to the Browse
        /// method with the same number.
        /// </summary>
        public ICommand BrowseForShared1
        {
            get
            {
                if (this._browseForShared1 == null)
                {
                    _browseForShared1 = new RelayCommandWithRS((param) => { BrowseShared1(); }, (param) => { return true; });
                }
                return _browseForShared1;
            }
            set { _browseForShared1 = value; }
        }
        public ICommand BrowseForShared2
        {
            get
            {
                if (this._browseForShared2 == null)
                {
                    _browseForShared2 = new RelayCommandWithRS((param) => { BrowseShared2(); }, (param) => { return true; });
                }
                return _browseForShared2;
            }
            set { _browseForShared2 = value; }
        }
        public ICommand BrowseForShared3
        {
            get
            {
                if (this._browseForShared3 == null)
                {
                    _browseForShared3 = new RelayCommandWithRS((param) => { BrowseShared3(); }, (param) => { return true; });
                }
                return _browseForShared3;
            }
            set { _browseForShared3 = value; }
        }
        public ICommand BrowseForShared4
        {
            get
            {
                if (this._browseForShared4 == null)
                {
                    _browseForShared4 = new RelayCommandWithRS((param) => { BrowseShared4(); }, (param) => { return true; });
                }
                return _browseForShared4;
            }
            set { _browseForShared4 = value; }
        }
        public ICommand BrowseForShared5
        {
            get
            {
                if (this._browseForShared5 == null)
                {
                    _browseForShared5 = new RelayCommandWithRS((param) => { BrowseShared5(); }, (param) => { return true; });
                }
                return _browseForShared5;
            }
            set { _browseForShared5 = value; }
        }
        public ICommand BrowseForShared6
        {
            get
            {
                if (this._browseForShared6 == null)
                {
                    _browseForShared6 = new RelayCommandWithRS((param) => { BrowseShared6(); }, (param) => { return true; });
                }
                return _browseForShared6;
            }
            set { _browseForShared6 = value; }
        }


        /// <summary>
        /// Assigned in Initialize, so it is non-null once the constructor returns.
        /// </summary>
        public ICommand SaveCommand { get; private set; }

        /// <summary>
        /// A missing or null picker argument becomes a BrowseForFolder. The configuration is not
        /// read here; that waits for ViewLoaded.
        /// </summary>
        public ConfigurePathsViewModel(IRepository<ConfigurationPathConfig> configRep, IBrowseForItem browseForItem = null)
        {
            ConfigRep = configRep;
            _browseForItem = browseForItem;
            if (_browseForItem == null) 
            {
                _browseForItem = new BrowseForFolder();
            }
            Initialize();
        }

        private void Initialize()
        {
            SaveCommand = 
                new RelayCommandWithRS(ExecuteSaveCommand, CanExecuteSaveCommand);
        }

        /// <summary>
        /// Save is allowed only while the inherited _uiErrors collection is empty. For example, a
        /// single field error makes this return false.
        /// </summary>
        private bool CanExecuteSaveCommand(object obj)
        {
            return !_uiErrors.Any();
        }

        /// <summary>
        /// The order matters: if Save throws, the exception propagates before CloseView(true), so
        /// the view stays open.
        /// </summary>
        private void ExecuteSaveCommand(object obj)
        {
            CollectAndSaveConfig();
            CloseView(true);
        }

        private void CollectAndSaveConfig()
        {
            // Saves the same Config instance the browse methods edited, so every picked path is
            // stored in one call.
            ConfigRep.Save(Config);
        }
        /// <summary>
        /// The repository is read when the view loads rather than at construction, so Config is
        /// filled in only from this point.
        /// </summary>
        public override void ViewLoaded()
        {
            LoadConfig();
        }

        private void LoadConfig()
        {
            // Replaces Config with whatever the repository returns. If that is null, later browse
            // calls throw on Config and their catch blocks swallow the exception.
            Config = ConfigRep.Load();
        }

        /// <summary>
        /// A null result from the picker, such as a cancelled folder dialog, leaves PersonalPath
        /// unchanged. Every exception, including one caused by a null Config, is caught and
        /// dropped, so the command never reports an error.
        /// </summary>
        public void BrowsePersonal()
        {
            try
            {
                var personalPath = BrowseForPath(Config.PersonalPath);
                if (personalPath != null)
                {
                    Config.PersonalPath = personalPath;
                }
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Follows the same flow as BrowsePersonal, applied to SharedPath.
        /// </summary>
        public void BrowseShared()
        {
            try
            {
                var sharedPath = BrowseForPath(Config.SharedPath);
                if (sharedPath != null)
                {
                    Config.SharedPath = sharedPath;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// BrowseShared1 through BrowseShared6 each follow this flow for the SharedPath field with
        /// the matching number.
        /// </summary>
        public void BrowseShared1()
        {
            try
            {
                var sharedPath = BrowseForPath(Config.SharedPath1);
                if (sharedPath != null)
                {
                    Config.SharedPath1 = sharedPath;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as above, for SharedPath2.
        /// </summary>
        public void BrowseShared2()
        {
            try
            {
                var sharedPath = BrowseForPath(Config.SharedPath2);
                if (sharedPath != null)
                {
                    Config.SharedPath2 = sharedPath;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as above, for SharedPath3.
        /// </summary>
        public void BrowseShared3()
        {
            try
            {
                var sharedPath = BrowseForPath(Config.SharedPath3);
                if (sharedPath != null)
                {
                    Config.SharedPath3 = sharedPath;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same flow as above, for SharedPath4.
        /// </summary>
        public void BrowseShared4()
        {
            try
            {
                var sharedPath = BrowseForPath(Config.SharedPath4);
                if (sharedPath != null)
                {
                    Config.SharedPath4 = sharedPath;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as above, for SharedPath5.
        /// </summary>
        public void BrowseShared5()
        {
            try
            {
                var sharedPath = BrowseForPath(Config.SharedPath5);
                if (sharedPath != null)
                {
                    Config.SharedPath5 = sharedPath;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same flow as above, for SharedPath6.
        /// </summary>
        public void BrowseShared6()
        {
            try
            {
                var sharedPath = BrowseForPath(Config.SharedPath6);
                if (sharedPath != null)
                {
                    Config.SharedPath6 = sharedPath;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The single place where every Browse method reaches the picker held in _browseForItem.
        /// </summary>
        private string BrowseForPath(string previousPath)
        {
            return _browseForItem.Browse(previousPath);
        }
    }

    /// <summary>
    /// Default picker. It returns the selected folder when the dialog ends with OK and null for any
    /// other result. previousPath is accepted but does not preset the dialog.
    /// </summary>
    public class BrowseForFolder : IBrowseForItem
    {
        public string Browse(string previousPath)
        {
            // The using declaration disposes the dialog when Browse returns, on either return
            // path.
            using var folderDialog = new FolderBrowserDialog();
            var res = folderDialog.ShowDialog();
            if (res == DialogResult.OK)
            {
                return folderDialog.SelectedPath;
            }
            return null;
        }
    }

    /// <summary>
    /// Picker for Revit files. When a previous path is given, the dialog opens in that path's
    /// folder with its file name preselected.
    /// </summary>
    public class BrowseForRvtFile : IBrowseForItem 
    {
        public string Browse(string previousPath)
        {
            // A failure anywhere while creating or showing the dialog also returns null, the same
            // as a cancel.
            try
            {
                // The filter pairs a label with a pattern, so only files ending in .rvt are
                // listed.
                using var fileDialog = new OpenFileDialog() { Filter = "Revit files |*.rvt" };
                // Presetting is best effort: if splitting previousPath throws, the dialog still
                // opens without presets.
                try
                {
                    if (!string.IsNullOrWhiteSpace(previousPath))
                    {
                        // For example, C:\Models\a.rvt gives InitialDirectory C:\Models and
                        // FileName a.rvt.
                        fileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(previousPath);
                        fileDialog.FileName = System.IO.Path.GetFileName(previousPath);
                    }
                }
                catch
                {
                    //ignore
                }
                var res = fileDialog.ShowDialog();
                if (res == DialogResult.OK)
                {
                    // Returns the full path of the chosen file, not just its name.
                    return fileDialog.FileName;
                }
            }
            catch 
            {
            }
            return null;
        }
    }
}
