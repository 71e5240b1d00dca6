using System;
using System.IO;
using System.Linq;

namespace DrataRo.Utilities
{
    /// <summary>
    /// Null-safe file and folder helpers that swallow IO errors.
    /// </summary>
    public static class InputOutputUtilities
    {
        public static bool DirectoryExists(this string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        public static void CreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Null-safe File.Exists.
        /// </summary>
        public static bool FileExists(this string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// The file name of a path; null when the path is not valid.
        /// </summary>
        public static string GetFileName(string path)
        {
            try
            {
                return Path.GetFileName(path);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The file of that name under the folder: directly in it, else the first one found in its
        /// sub-folders, else the path it would have directly in the folder.
        /// </summary>
        public static string GetFilePath(string fileName, string folder)
        {
            try
            {
                string direct = Path.Combine(folder, fileName);
                if (File.Exists(direct) || !Directory.Exists(folder))
                {
                    return direct;
                }
                string found = Directory.GetFiles(folder, fileName, SearchOption.AllDirectories).FirstOrDefault();
                return found ?? direct;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The file's last write time; DateTime.MinValue when it cannot be read or the file is
        /// missing.
        /// </summary>
        public static DateTime GetLastWriteTime(string path)
        {
            try
            {
                if (FileExists(path))
                {
                    return File.GetLastWriteTime(path);
                }
            }
            catch
            {
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Deletes the file; a failure is ignored.
        /// </summary>
        public static void DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch
            {
            }
        }
    }
}
