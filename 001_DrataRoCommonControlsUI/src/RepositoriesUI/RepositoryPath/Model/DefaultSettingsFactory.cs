/*
 * Builds ConfigurationPathConfig objects whose PersonalPath is a path fixed at construction, using
 * the application data and tool folder when the given path is blank.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Utilities;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.Model
{
    public class DefaultSettingsFactory : IFactory<ConfigurationPathConfig>
    {
        private readonly string _initialPath;
        public DefaultSettingsFactory(string initialPath, bool allowEmpty = false)
        {
            // Null, empty or whitespace input is kept as given, even null, only when allowEmpty is
            // true.
            if (string.IsNullOrWhiteSpace(initialPath) && !allowEmpty)
            {
                _initialPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
            }
            else
            {
                _initialPath = initialPath;
            }
        }
        /// <summary>
        /// Each call returns a new config holding the same stored path.
        /// </summary>
        public ConfigurationPathConfig Construct()
        {
            return new ConfigurationPathConfig()
            {
                PersonalPath = _initialPath
            };
        }
    }
}
