/*
 * A bindable settings object holding one personal path and seven shared paths, each with an enable
 * flag, persisted as XML through a file repository. GetPath walks the flags in a fixed order
 * (Personal, Shared, then Shared1 to Shared6) and returns the first enabled path that exists on
 * disk as either a directory or a file. It returns null when none qualifies. Every setter goes
 * through SetProperty so bound views see edits. ConstructRepository wires an XmlFullReader and an
 * XmlFileRepository on the same config file, with a factory supplying default settings.
 */
using System.IO;
using DrataRo.Repository.Data.Factory;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.Revit.WPFStyles.Base;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.Model
{
    public class ConfigurationPathConfig : BindableBase
    {
        #region Fields

        /// <summary>
        /// All paths start empty, and an empty path never passes Exists, so an unedited slot is
        /// never returned.
        /// </summary>
        private string _personalPath = "";
        private string _sharedPath = "";
        private string _sharedPath1 = "";
        private string _sharedPath2 = "";
        private string _sharedPath3 = "";
        private string _sharedPath4 = "";
        private string _sharedPath5 = "";
        private string _sharedPath6 = "";
        /// <summary>
        /// Only Personal starts enabled, so a fresh instance considers PersonalPath alone until a
        /// shared flag is switched on.
        /// </summary>
        private bool _personal = true;
        private bool _shared = false;
        private bool _shared1 = false;
        private bool _shared2 = false;
        private bool _shared3 = false;
        private bool _shared4 = false;
        private bool _shared5 = false;
        private bool _shared6 = false;

        #endregion

        #region Properties
        
        public string PersonalPath
        {
            get => _personalPath;
            set
            {
                SetProperty(ref _personalPath, value);

            }
        }

        public string SharedPath
        {
            get => _sharedPath;
            set
            {
                SetProperty(ref _sharedPath, value);
            }
        }
        public string SharedPath1
        {
            get => _sharedPath1;
            set
            {
                SetProperty(ref _sharedPath1, value);
            }
        }
        public string SharedPath2
        {
            get => _sharedPath2;
            set
            {
                SetProperty(ref _sharedPath2, value);
            }
        }
        public string SharedPath3
        {
            get => _sharedPath3;
            set
            {
                SetProperty(ref _sharedPath3, value);
            }
        }
        public string SharedPath4
        {
            get => _sharedPath4;
            set
            {
                SetProperty(ref _sharedPath4, value);
            }
        }
        public string SharedPath5
        {
            get => _sharedPath5;
            set
            {
                SetProperty(ref _sharedPath5, value);
            }
        }
        public string SharedPath6
        {
            get => _sharedPath6;
            set
            {
                SetProperty(ref _sharedPath6, value);
            }
        }
        public bool Personal
        {
            get => _personal;
            set
            {
                SetProperty(ref _personal, value);
            }
        }
        public bool Shared
        {
            get => _shared;
            set
            {
                SetProperty(ref _shared, value);
            }
        }
        public bool Shared1
        {
            get => _shared1;
            set
            {
                SetProperty(ref _shared1, value);
            }
        }
        public bool Shared2
        {
            get => _shared2;
            set
            {
                SetProperty(ref _shared2, value);
            }
        }
        public bool Shared3
        {
            get => _shared3;
            set
            {
                SetProperty(ref _shared3, value);
            }
        }
        public bool Shared4
        {
            get => _shared4;
            set
            {
                SetProperty(ref _shared4, value);
            }
        }
        public bool Shared5
        {
            get => _shared5;
            set
            {
                SetProperty(ref _shared5, value);
            }
        }
        public bool Shared6
        {
            get => _shared6;
            set
            {
                SetProperty(ref _shared6, value);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The first enabled slot whose path exists wins; a disabled slot is skipped even if its
        /// path exists, and an enabled slot with a missing path falls through to the next. Example:
        /// Personal true with a missing folder, Shared false, Shared1 true with an existing folder
        /// returns SharedPath1 without looking at Shared2 to Shared6.
        /// </summary>
        public string GetPath()
        {
            // Any exception thrown during the checks is swallowed and the method falls through to
            // the null result.
            try
            {
                if (this.Personal)
                {
                    if (Exists(PersonalPath))
                        return PersonalPath;
                }
                if (this.Shared)
                {
                    if (Exists(SharedPath))
                        return  SharedPath;
                }
                if (this.Shared1)
                {

                    if (Exists(SharedPath1))
                        return  SharedPath1;
                }
                if (this.Shared2)
                {
                    if (Exists(SharedPath2))
                        return SharedPath2;
                }
                if (this.Shared3)
                {
                    if (Exists(SharedPath3))
                        return SharedPath3;

                }
                if (this.Shared4)
                {
                    if (Exists(SharedPath4))
                        return SharedPath4;

                }
                if (this.Shared5)
                {
                    if (Exists(SharedPath5))
                        return SharedPath5;


                }
                if (this.Shared6)
                {
                    if (Exists(SharedPath6))
                        return SharedPath6;

                }
            }
            catch
            {
            }

            // Null means no enabled slot points to an existing file or directory, so callers must
            // handle it.
            return null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Either a folder or a single file counts as present; a null or empty path yields false
        /// from both checks.
        /// </summary>
        private bool Exists(string path)
        {
            return Directory.Exists(path) || File.Exists(path);
        }

        #endregion

        #region Creation Methods

        /// <summary>
        /// Convenience overload that builds the default settings from personalPath through
        /// DefaultSettingsFactory.
        /// </summary>
        public static IRepository<ConfigurationPathConfig> ConstructRepository(string configPath,string personalPath)
        {
            return ConstructRepository(configPath, new DefaultSettingsFactory(personalPath, false));
        }
        /// <summary>
        /// The same configPath is given to the reader and to the repository, so both work on one
        /// XML file; defaultSettingsProvider supplies the object used as defaults.
        /// </summary>
        public static IRepository<ConfigurationPathConfig> ConstructRepository(string configPath, IFactory<ConfigurationPathConfig> defaultSettingsProvider)
        {
            IXmlReader<ConfigurationPathConfig> reader = new XmlFullReader<ConfigurationPathConfig>(configPath);
            return new XmlFileRepository<ConfigurationPathConfig>(configPath, reader, defaultSettingsProvider);
        }

        #endregion
    }
}
