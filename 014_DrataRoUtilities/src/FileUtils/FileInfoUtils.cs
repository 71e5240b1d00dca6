using System;
using System.IO;

namespace DrataRo.Utilities.FileUtils
{
    /// <summary>
    /// File information helpers.
    /// </summary>
    public static class FileInfoUtils
    {
        /// <summary>
        /// The file's last write time; DateTime.MinValue when it cannot be read.
        /// </summary>
        public static DateTime GetLastWriteTime(string path)
        {
            return InputOutputUtilities.GetLastWriteTime(path);
        }
    }
}
