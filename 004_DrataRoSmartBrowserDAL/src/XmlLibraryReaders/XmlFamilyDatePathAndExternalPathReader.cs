/*
 * Reads a family library XML, from a URL or a local file, into a flat list of per-family records
 * holding root folder, modification date, family path, preview image path and DWFX path. Results
 * are cached per library path and reused until a caller passes Reset, and only non-empty results
 * are cached. Optional root and PNG folders in the arguments redirect URL paths in the records
 * toward those folders. XmlLibrarySynchronizationStatusProvider consumes these records to judge
 * whether a library is out of date.
 */
using DrataRo.Common.ValueProviders.Interfaces;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities;
using DrataRo.Utilities.WebUtils;
using DrataRo.Utilities.XMLUtils;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using System.Xml.Resolvers;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
    /// <summary>
    /// One Family entry as read from the XML; Date is kept as raw text and parsed later by the
    /// status checks.
    /// </summary>
    public class FamilyDatePathAndExternalFilesPaths
    {
        public string RootFolder { get; private set; }
        public string Path { get; private set; }
        public string Date { get; private set; }
        public string PngPath { get; private set; }

        public string DwfxPath { get; private set; }

        public FamilyDatePathAndExternalFilesPaths(string rootFolder, string path, string date, string pngPath, string dwfxPath)
        {
            RootFolder = rootFolder;
            Path = path;
            Date = date;
            PngPath = pngPath;
            DwfxPath = dwfxPath;
        }
    }

    public class XmlFamilyDatePathAndExternalPathReader : IValueProvider<LibraryMainInfoProviderArgs, List<FamilyDatePathAndExternalFilesPaths>>
    {
        /// <summary>
        /// Keyed by the exact library path string from the arguments and kept for the lifetime of
        /// this reader instance.
        /// </summary>
        private Dictionary<string, List<FamilyDatePathAndExternalFilesPaths>> _cachedLibraryInfo = new Dictionary<string, List<FamilyDatePathAndExternalFilesPaths>>();

        public List<FamilyDatePathAndExternalFilesPaths> Provide(LibraryMainInfoProviderArgs args)
        {
            List<FamilyDatePathAndExternalFilesPaths> ret = new List<FamilyDatePathAndExternalFilesPaths>();
            try
            {
                if (args.Reset && _cachedLibraryInfo.ContainsKey(args.Path))
                    _cachedLibraryInfo.Remove(args.Path);

                // An empty cached list counts as a miss, although only non-empty lists are ever
                // stored.
                if (_cachedLibraryInfo.ContainsKey(args.Path) && !_cachedLibraryInfo[args.Path].IsNullOrEmptyIList())
                    ret = _cachedLibraryInfo[args.Path];
                else
                {
                    Stream xmlStream;

                    // URLs are fetched with WebRequest; anything else is opened as a local
                    // read-only file that other readers may share.
                    if (args.Path.IsValidURL())
                    {
                        var request = WebRequest.Create(args.Path);
                        var response = request.GetResponse();

                        xmlStream = response.GetResponseStream();
                    }
                    else
                    {
                        xmlStream = new FileStream(args.Path, FileMode.Open, FileAccess.Read, System.IO.FileShare.Read);
                    }

                    if (xmlStream != null)
                    {
                        // CloseInput makes disposing the XmlReader also close the response or file
                        // stream.
                        using (XmlReader readerLibrary = XmlReader.Create(xmlStream, new XmlReaderSettings { CloseInput = true }))
                        {
                            //Find root node
                            readerLibrary.MoveToContent();
                            // Each pass advances to the next Family element; the fields below are
                            // then read one after another while moving forward, in the order
                            // RootFolder, DateModified, Path, PNGPath, DWFXPath.
                            while (readerLibrary.ReadToFollowing("Family"))
                            {
                                // A family that throws while being read is skipped by the matching
                                // catch, and reading goes on with the next Family.
                                try
                                {
                                    // When the arguments carry a root folder, the RootFolder
                                    // element is not read and every record gets the argument's
                                    // folder.
                                    string rootFolder = args.RootFolder ?? readerLibrary.ReadToFollowingAndGetValue("RootFolder");
                                    string xmlDateString = readerLibrary.ReadToFollowingAndGetValue("DateModified");
                                    string xmlPath = readerLibrary.ReadToFollowingAndGetValue("Path");
                                    string xmlPngPath = readerLibrary.ReadToFollowingAndGetValue("PNGPath");
                                    string dwfxPath = readerLibrary.ReadToFollowingAndGetValue("DWFXPath");

                                    // With a root folder given, a URL family path is replaced by a
                                    // local path built from its last part and that folder.
                                    if (!string.IsNullOrEmpty(args.RootFolder) && !string.IsNullOrEmpty(xmlPath) && xmlPath.IsValidURL())
                                    {
                                        xmlPath = InputOutputUtilities.GetFilePath(xmlPath.LastPart(), args.RootFolder);
                                    }
                                    // A URL PNG folder replaces the preview and DWFX locations
                                    // with the folder, a backslash and the last part of each
                                    // stored path; blank paths are left unchanged.
                                    if (!string.IsNullOrEmpty(args.PNGFolder) && args.PNGFolder.IsValidURL())
                                    {
                                        if (!string.IsNullOrEmpty(xmlPngPath))
                                            xmlPngPath = args.PNGFolder + "\\" + xmlPngPath.LastPart();

                                        if (!string.IsNullOrEmpty(dwfxPath))
                                            dwfxPath = args.PNGFolder + "\\" + dwfxPath.LastPart();
                                    }
                                    ret.Add(new FamilyDatePathAndExternalFilesPaths(rootFolder, xmlPath, xmlDateString, xmlPngPath, dwfxPath));
                                }
                                catch { }
                            }
                        }
                    }

                    // An empty list is not cached, so a library with no readable families is read
                    // again on the next call.
                    if (!ret.IsNullOrEmptyIList())
                        _cachedLibraryInfo[args.Path] = ret;
                }
            }
            catch { }

            // After an exception the caller gets whatever records were collected before it,
            // possibly none, and nothing is cached.
            return ret;
        }
    }
}
