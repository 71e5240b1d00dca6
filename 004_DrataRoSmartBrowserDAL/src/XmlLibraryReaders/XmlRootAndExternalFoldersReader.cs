using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrataRo.Utilities.WebUtils;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
    /// <summary>
    /// The folders a library index refers to: the root folders its families were read from, and
    /// the folders of their previews and 3-D files.
    /// </summary>
    public class RootAndExternalFolders
    {
        public List<string> RootFolders { get; } = new List<string>();

        public List<string> ExternalFolders { get; } = new List<string>();
    }

    /// <summary>
    /// Reads the root and external folders of a local library index.
    /// </summary>
    public class XmlRootAndExternalFoldersReader
    {
        private readonly XmlFamilyDatePathAndExternalPathReader _indexReader = new XmlFamilyDatePathAndExternalPathReader();

        /// <summary>
        /// The distinct folders named in the index, in the order first met; empty lists when the
        /// index cannot be read.
        /// </summary>
        public RootAndExternalFolders Provide(string libraryXmlPath)
        {
            var result = new RootAndExternalFolders();
            foreach (var entry in _indexReader.Provide(new LibraryMainInfoProviderArgs(libraryXmlPath, true)))
            {
                AddFolder(result.RootFolders, entry.RootFolder, false);
                AddFolder(result.ExternalFolders, entry.PngPath, true);
                AddFolder(result.ExternalFolders, entry.DwfxPath, true);
            }
            return result;
        }

        private static void AddFolder(List<string> folders, string path, bool pathIsFile)
        {
            if (string.IsNullOrEmpty(path) || path.IsValidURL())
            {
                return;
            }
            string folder = pathIsFile ? Path.GetDirectoryName(path) : path;
            if (!string.IsNullOrEmpty(folder) && !folders.Any(f => string.Equals(f, folder, System.StringComparison.OrdinalIgnoreCase)))
            {
                folders.Add(folder);
            }
        }
    }
}
