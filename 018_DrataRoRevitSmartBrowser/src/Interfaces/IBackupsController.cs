using System.Collections.Generic;

namespace DrataRo.Revit.SmartBrowser.Interfaces
{
    /// <summary>
    /// Counts and deletes Revit's backup copies of families (name.0001.rfa).
    /// </summary>
    public interface IBackupsController
    {
        /// <summary>
        /// The number of backups under the folders, as display text.
        /// </summary>
        string GetBackupsNumber(IEnumerable<string> folders);

        /// <summary>
        /// The backups' total size in MB, as display text.
        /// </summary>
        string GetBackupsInMB(IEnumerable<string> folders);

        /// <summary>
        /// Deletes the backups matching the pattern under the folder.
        /// </summary>
        void DeleteBacupFiles(string folder, string pattern, string subFolder);
    }
}
