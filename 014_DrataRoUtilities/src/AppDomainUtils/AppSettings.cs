/*
 * Reads and writes keys in the executable's appSettings configuration section and ignores any
 * exception. GetValue falls back to defaultValue when the key is absent. SetValue adds or updates
 * the key, saves the config file, then refreshes the section so that later reads through
 * ConfigurationManager see the new value.
 */
using System.Configuration;

namespace DrataRo.Utilities.AppDomainUtils
{
    public class AppSettings
    {
        public static string GetValue(string key, string defaultValue)
        {
            // Starts empty, so if the read throws (for example on a configuration error) the
            // result is an empty string, not defaultValue.
            string result = string.Empty;
            try
            {
                result = ConfigurationManager.AppSettings[key] ?? defaultValue;
            }
            catch
            {
            }
            return result;
        }

        public static void SetValue(string key, string value)
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                KeyValueConfigurationCollection settings = configuration.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                configuration.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(configuration.AppSettings.SectionInformation.Name);
            }
            catch
            { 
            }
        }
    }
}
