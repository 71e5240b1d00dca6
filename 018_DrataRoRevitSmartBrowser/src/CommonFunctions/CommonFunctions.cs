using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DrataRo.Revit.SmartBrowser.CommonFunctions
{
    /// <summary>
    /// File helpers of the library scan.
    /// </summary>
    public static class CommonFunctions
    {
        /// <summary>
        /// Name of the folders whose files are archived copies, not library families.
        /// </summary>
        private const string ArchiveFolderName = "Archive";

        /// <summary>
        /// Revit's backup copies: name.0001.rfa and so on.
        /// </summary>
        private static readonly Regex BackupFileName = new Regex(@"\.\d{4}\.[^.\\/]+$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Full paths of the files matching pattern under folder and its sub-folders, leaving out
        /// archive folders and Revit backups. Empty when the folder is missing.
        /// </summary>
        public static List<string> CollectFilesByPattern(string folder, string pattern)
        {
            return CollectFilesByPattern(new List<string>() { folder }, pattern);
        }

        /// <summary>
        /// Full paths of the files matching pattern under each folder and its sub-folders, each
        /// once, leaving out archive folders and Revit backups. Missing folders are skipped.
        /// </summary>
        public static List<string> CollectFilesByPattern(List<string> folders, string pattern)
        {
            var files = new List<string>();
            foreach (string folder in folders ?? new List<string>())
            {
                try
                {
                    if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                    {
                        continue;
                    }
                    files.AddRange(Directory.GetFiles(folder, pattern, SearchOption.AllDirectories)
                        .Where(f => !f.IsFromArchiveFolder() && !f.CheckIfFileIsBackupFile()));
                }
                catch (Exception)
                {
                }
            }
            return files.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// True when a folder on the path is an archive folder.
        /// </summary>
        public static bool IsFromArchiveFolder(this string path)
        {
            string folder = Path.GetDirectoryName(path ?? string.Empty) ?? string.Empty;
            return folder.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(part => string.Equals(part, ArchiveFolderName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when the file name is a Revit backup's (name.0001.rfa).
        /// </summary>
        public static bool CheckIfFileIsBackupFile(this string path)
        {
            return path != null && BackupFileName.IsMatch(path);
        }
    }
}
