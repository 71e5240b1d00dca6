using System.IO;

namespace DrataRo.Utilities
{
    /// <summary>
    /// Null-safe file and folder helpers that swallow IO errors.
    /// </summary>
    public static class InputOutputUtilities
    {
        public static bool DirectoryExists(string path)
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
