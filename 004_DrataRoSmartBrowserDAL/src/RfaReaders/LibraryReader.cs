using System;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.ElementExtentions;
using DrataRo.Global;
using DrataRo.Revit.SmartBrowser.LoggerUtilities;
using DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.RfaReaders
{
    /// <summary>
    /// Picks the reader for the mode: the synchronizer for Sync (followed by the family reader when
    /// the library has new files), the cloud connector for Cloud, and the family reader for New,
    /// AddFolders and AddInformation. Each reader shows its own progress and dialogs.
    /// </summary>
    public class LibraryReader : ILibraryReader
    {
        private IXmlInformationProvider _xmlInformationProvider;
        private IRfaReader _reader;
        private IRfaReader _synchronizer;
        private IRfaReader _cloudConnector;

        public LibraryReader(DocumentContainer docH, IXmlInformationProvider xmlInformationProvider, IRfaReader reader,
            IRfaReader synchronizer, IRfaReader cloudConnector, IMessageDialogService messageService)
        {
            _xmlInformationProvider = xmlInformationProvider;
            _reader = reader;
            _synchronizer = synchronizer;
            _cloudConnector = cloudConnector;
        }

        /// <summary>
        /// Runs the reader of the mode. Without library information the user is asked for it
        /// first, and a cancel ends the run as Failed, as does any error.
        /// </summary>
        public RfaReaderResult Provide(LibraryReaderArgs args)
        {
            try
            {
                XmlInformation xmlInfo = args.XmlInfo
                    ?? _xmlInformationProvider?.Provide(new XmlInformationProviderArgs(args.Lib.StorageLocation, FormState.New));
                if (xmlInfo == null)
                {
                    return new RfaReaderResult(ReadStatus.Failed);
                }

                var readerArgs = new RfaReaderArgs
                {
                    LibLocation = args.Lib,
                    FamiliesDir = args.FamiliesDir,
                    ExtraFilesDirectory = args.ExtraFilesDir,
                    Config = args.Config,
                    LibrarySynchronizationStatus = args.SyncStatus,
                    XmlInfo = xmlInfo
                };

                switch (args.Mode)
                {
                    case ReaderMode.Sync:
                        return Synchronize(readerArgs);
                    case ReaderMode.Cloud:
                        return _cloudConnector.Provide(readerArgs);
                    default:
                        return _reader.Provide(readerArgs);
                }
            }
            catch (Exception exc)
            {
                LoggingUtilities.WriteToLogFile(exc.ToString());
            }
            return new RfaReaderResult(ReadStatus.Failed);
        }

        /// <summary>
        /// The synchronizer drops the entries whose files are gone and refreshes the others. When
        /// the status found new files, or missing ones (which hide the other findings), the family
        /// reader then adds the files of the library's folders that the index lacks; its result,
        /// with the count of added files, is the result of the run.
        /// </summary>
        private RfaReaderResult Synchronize(RfaReaderArgs readerArgs)
        {
            RfaReaderResult result = _synchronizer.Provide(readerArgs);
            if (result.State != ReadStatus.Canceled
                && (readerArgs.LibrarySynchronizationStatus.HasFlag(LibraryStatus.New) || readerArgs.LibrarySynchronizationStatus.HasFlag(LibraryStatus.Missing)))
            {
                RfaReaderResult added = _reader.Provide(readerArgs);
                if (added.State == ReadStatus.Success)
                {
                    result = added;
                }
            }
            return result;
        }
    }
}
