using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DrataRo.Revit.SmartBrowser.CommonFunctions;
using DrataRo.Revit.SmartBrowser.Interfaces;

namespace DrataRo.Revit.SmartBrowser.Controllers
{
    /// <summary>
    /// Counts and deletes Revit's backup copies of families in library folders and their
    /// sub-folders. Unreadable folders count as empty.
    /// </summary>
    public class BackupsController : IBackupsController
    {
        /// <summary>
        /// The number of backup families under the folders, e.g. "3".
        /// </summary>
        public string GetBackupsNumber(IEnumerable<string> folders)
        {
            return CollectBackups(folders, "*.rfa").Count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The backups' total size in MB with two decimals, e.g. "1.25".
        /// </summary>
        public string GetBackupsInMB(IEnumerable<string> folders)
        {
            long bytes = CollectBackups(folders, "*.rfa").Sum(f => new FileInfo(f).Length);
            return (bytes / (1024.0 * 1024.0)).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Deletes the backups matching the pattern under the folder, or under its sub-folder of
        /// that name when one is given. A file that cannot be deleted is left.
        /// </summary>
        public void DeleteBacupFiles(string folder, string pattern, string subFolder)
        {
            string root = string.IsNullOrEmpty(subFolder) ? folder : Path.Combine(folder ?? string.Empty, subFolder);
            foreach (string file in CollectBackups(new[] { root }, pattern))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {
                }
            }
        }

        private static List<string> CollectBackups(IEnumerable<string> folders, string pattern)
        {
            var backups = new List<string>();
            foreach (string folder in (folders ?? Enumerable.Empty<string>()).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                    {
                        backups.AddRange(Directory.GetFiles(folder, pattern, SearchOption.AllDirectories).Where(f => f.CheckIfFileIsBackupFile()));
                    }
                }
                catch (Exception)
                {
                }
            }
            return backups;
        }
    }
}
