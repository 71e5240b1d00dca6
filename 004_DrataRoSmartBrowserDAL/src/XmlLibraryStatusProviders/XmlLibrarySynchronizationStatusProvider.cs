/*
 * Works out a library's synchronization status by reading its XML records through the injected
 * reader and comparing them with files on disk or in the cache. A missing family file decides the
 * result alone. Otherwise the date, new-file, preview and DWFX checks each contribute a flag, and
 * the non-None flags are combined with bitwise OR. Statuses are cached per library path in this
 * provider while the reader keeps its own record cache, and Reset refreshes both. Every failure
 * ends in LibraryStatus.None.
 */
using DrataRo.Common.ValueProviders.Interfaces;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities;
using DrataRo.Utilities.Extensions;
using DrataRo.Utilities.WebUtils;
using DrataRo.Utilities.XMLUtils;
using DrataRo.Revit.SmartBrowser.CommonFunctions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryStatusProviders
{
    public class XmlLibrarySynchronizationStatusProvider : IXmlLibrarySynchronizationStatusProvider
    {
        private readonly IValueProvider<LibraryMainInfoProviderArgs, List<FamilyDatePathAndExternalFilesPaths>> _xmlFamilyDatePathAndExternalPathReader;
        
        /// <summary>
        /// Keyed by the computed library path, not by the LibraryLocation object; ResetCache
        /// replaces it wholesale.
        /// </summary>
        private Dictionary<string, LibraryStatus> _cachedLibraryInfo = new Dictionary<string, LibraryStatus>();
        
        public XmlLibrarySynchronizationStatusProvider(IValueProvider<LibraryMainInfoProviderArgs, List<FamilyDatePathAndExternalFilesPaths>> xmlFamilyDatePathAndExternalPathReader)
        {
            _xmlFamilyDatePathAndExternalPathReader = xmlFamilyDatePathAndExternalPathReader;
        }

        public LibraryStatus Provide(LibraryStatusProviderArgs args)
        {
            LibraryStatus status = LibraryStatus.None;

            // Folder libraries use StorageLocation. Cloud libraries use OriginalStorageLocation,
            // or, when that is null, StorageLocation.RTrim() followed by the ID and "/xml". A null
            // argument or any other storage type gives an empty string. Example: with no original
            // location and ID 7, the path ends in "7/xml".
            string libPath = (args?.Lib?.StorageType == LibraryStorageType.Folder)
                ? args?.Lib?.StorageLocation
                : args?.Lib?.StorageType == LibraryStorageType.Cloud
                    ? args?.Lib?.OriginalStorageLocation
                    ?? args?.Lib?.StorageLocation.RTrim() + args?.Lib?.ID + "/xml"
                    : string.Empty;

            try
            {
                // The path must exist as a file for Folder libraries, or exist as a file or be a
                // valid URL for Cloud libraries; otherwise None is returned and the cache is left
                // untouched.
                if (args != null && args.Lib != null &&
                    (((args.Lib.StorageType == LibraryStorageType.Folder) && InputOutputUtilities.FileExists(libPath)) ||
                    ((args.Lib.StorageType == LibraryStorageType.Cloud) && (InputOutputUtilities.FileExists(libPath) || libPath.IsValidURL()))))
                {
                    if (args.Reset && _cachedLibraryInfo.ContainsKey(libPath))
                        _cachedLibraryInfo.Remove(libPath);

                    if (_cachedLibraryInfo.ContainsKey(libPath))
                        status = _cachedLibraryInfo[libPath];
                    else
                    {
                        // Cloud libraries pass their first families location and first extra-files
                        // location so the reader redirects URL paths toward them; Folder libraries
                        // pass nulls. Reset is forwarded so the reader's cache is refreshed too.
                        var libInfo = _xmlFamilyDatePathAndExternalPathReader.Provide(new LibraryMainInfoProviderArgs(libPath,
                            args.Reset,
                            args.Lib.StorageType == LibraryStorageType.Cloud ? args.Lib.FamiliesLocations.FirstOrDefault() : null,
                            args.Lib.StorageType == LibraryStorageType.Cloud ? args.Lib.ExtraFilesLocations.FirstOrDefault() : null));

                        // With no records the status stays None and is not cached, so the next
                        // call reads the XML again.
                        if (!libInfo.IsNullOrEmptyIList())
                        {
                            // A Missing result is returned alone; the other checks run only when
                            // every family file is present.
                            LibraryStatus tmpStatus = CheckFilesExistance(libInfo);
                            if (tmpStatus == LibraryStatus.None)
                            {
                                List<LibraryStatus> allStatuses = new List<LibraryStatus>
                            {
                                CheckFilesDate(libInfo),
                                CheckForNewFiles(libInfo),
                                CheckPngFiles(libInfo),
                                CheckDWFXFiles(libInfo)
                            };

                                // Example: if only Modified and New are found, the list shrinks to
                                // those two and status becomes Modified | New.
                                allStatuses.RemoveAll(s => s == LibraryStatus.None);

                                if (!allStatuses.IsNullOrEmptyIList())
                                {
                                    status = allStatuses[0];
                                    if (allStatuses.Count > 1)
                                        for (int statusIdx = 1; statusIdx < allStatuses.Count; statusIdx++)
                                            status |= allStatuses[statusIdx];
                                }
                            }
                            else
                            {
                                status = tmpStatus;
                            }
                            // add $CachedLibraryInfo$
                            _cachedLibraryInfo[libPath] = status;
                        }
                    }
                }
            }
            catch { }

            return status;
        }

        /// <summary>
        /// Clears only this provider's statuses; records cached inside the reader stay until a
        /// Reset call reaches it.
        /// </summary>
        public void ResetCache()
        {
            _cachedLibraryInfo = new Dictionary<string, LibraryStatus>();
        }

        /// <summary>
        /// A local path counts as present when the file exists, and a URL only when a cached copy
        /// exists; one absent path gives Missing.
        /// </summary>
        private LibraryStatus CheckFilesExistance(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            if (!libInfo.Any(x => (!x.Path.IsValidURL() && !x.Path.FileExists()) || (x.Path.IsValidURL() && !x.Path.CachedFileExists())))
                return LibraryStatus.None;

            return LibraryStatus.Missing;
        }

        /// <summary>
        /// Reports Modified at the first entry whose parsable Date differs from the file's last
        /// write time; entries with unparsable Date text are skipped.
        /// </summary>
        private LibraryStatus CheckFilesDate(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            foreach (var entry in libInfo)
            {
                DateTime modDate = InputOutputUtilities.GetLastWriteTime(entry.Path);
                DateTime xmlDate = DateTime.MinValue;
                if (DateTime.TryParse(entry.Date, out xmlDate) && !modDate.AreEqual(xmlDate))
                    return LibraryStatus.Modified;
            }

            return LibraryStatus.None;
        }

        /// <summary>
        /// Uses the same presence test as for family files, applied to preview paths; unlike the
        /// DWFX check, it does not skip blank paths.
        /// </summary>
        private LibraryStatus CheckPngFiles(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            if (!libInfo.Any(x => (!x.PngPath.IsValidURL() && !x.PngPath.FileExists()) || (x.PngPath.IsValidURL() && !x.PngPath.CachedFileExists())))
                return LibraryStatus.None;

            return LibraryStatus.PrewiewImages;
        }

        /// <summary>
        /// Scans each distinct root folder recursively for .rfa files, ignoring archive-folder and
        /// backup files. Reports New when any remaining file matches no entry path, after
        /// DecodeString and lowercasing. Any exception, such as a null or missing root folder,
        /// yields None.
        /// </summary>
        private LibraryStatus CheckForNewFiles(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            try
            {
                var rootPaths = libInfo.Select(x => x.RootFolder).Distinct();
                foreach (var rootPath in rootPaths)
                {
                    var files = Directory.GetFiles(rootPath, "*.rfa", SearchOption.AllDirectories);
                    if (!files.IsNullOrEmptyIList())
                    {
                        var filteredFiles = files.ToList().FindAll(x => !x.IsFromArchiveFolder() && !x.CheckIfFileIsBackupFile());
                        if (!filteredFiles.IsNullOrEmptyIList())
                        {
                            if (filteredFiles.Any(x => !libInfo.Any(f => StringUtils.DecodeString(f.Path.ToLower()) == x.ToLower())))
                                return LibraryStatus.New;
                        }
                    }
                }
            }
            catch { }

            return LibraryStatus.None;
        }

        private LibraryStatus CheckDWFXFiles(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            // Reports DWFX3D when an entry has a DWFX path whose file is missing: a local file that
            // does not exist, or a URL without a cached copy.
            if (!libInfo.Any(x => !string.IsNullOrWhiteSpace(x.DwfxPath) && ((!x.DwfxPath.IsValidURL() && !x.DwfxPath.FileExists()) || (x.DwfxPath.IsValidURL() && !x.DwfxPath.CachedFileExists()))))
                return LibraryStatus.None;

            return LibraryStatus.DWFX3D;
        }
    }
}
