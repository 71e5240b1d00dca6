/*
 * Scans every .rfa file under the library's family folders and adds to the XML-backed library each
 * family that is not already recorded, opening and analyzing it through FamilyUtility. Provide
 * drives the whole run. It subscribes a dialog handler, sets the checkpoint schedule with
 * CorrectWhenToSerialize, loops over the files with a cancellable progress dialog, saves at
 * checkpoints and at the end, and removes the handler in Dispose. For a cloud repository each file
 * it sees, with its preview and text companion, is registered with the cloud reader. The
 * checkpoint fields are instance state, changed by each run and never reset, so a later call on
 * the same instance starts from the values left behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.CommonControls.UI.ReportService;
using DrataRo.ElementExtentions;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.Revit.SmartBrowser.CommonFunctions;
using DrataRo.Revit.SmartBrowser.LoggerUtilities;
using DrataRo.Revit.SmartBrowser.ParameterUtils;
using DrataRo.SmartBrowser.DAL.ElementsAccess;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Utilities;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.Utilities.WebUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    public class RfaFamilyReader : IRfaReader
    {
        #region Fields & Properties
        protected IMessageDialogService _messageService;

        protected IReportService _reportService;

        protected IProgressDialogService _progressService;

        protected IFamiliesXmlLibraryRepositoryFactory _repositoryFactory;

        /// <summary>
        /// Its UiApp is used both for the dialog handler subscription and to construct
        /// FamilyUtility.
        /// </summary>
        public DocumentContainer _docH { get; set; }
        #endregion
        #region Setup
        /// <summary>
        /// The report service is optional; when it is null, Provide builds a plain text summary
        /// instead.
        /// </summary>
        public RfaFamilyReader(DocumentContainer docH, 
            IMessageDialogService messageService, 
            IProgressDialogService progressService,
            IFamiliesXmlLibraryRepositoryFactory repositoryFactory,
            IReportService reportService = null)
        {
            _docH                   = docH;
            _messageService         = messageService;
            _progressService        = progressService;
            _repositoryFactory      = repositoryFactory;
            _reportService          = reportService;
        }
        #endregion
        #region Reading
        /// <summary>
        /// Returns Failed when no .rfa files are found or when any exception reaches the outer
        /// catch. Otherwise it returns Success, even after a cancel or a refused retry. Dispose
        /// runs on every path because the catch handles all exceptions.
        /// </summary>
        public virtual RfaReaderResult Provide(RfaReaderArgs args)
        {
            var result = new RfaReaderResult(ReadStatus.Failed);

            // Subscribing before any family is opened lets dialogs raised while opening files
            // reach the handler.
            AssignHandlers();

            FamilyUtility parameterUtility = null;
            try
            {
                var repository = _repositoryFactory.Construct(args.LibLocation);
                var lib = repository.Load();

                // Gathers .rfa files from all configured family locations into one ordered list;
                // the index into it drives both progress text and checkpoints.
                var paths = CommonFunctions.CollectFilesByPattern(args.LibLocation.FamiliesLocations, "*.rfa");

                // With no files the result stays Failed and nothing is saved.
                if (!CollectionUtils.IsNullOrEmptyIList(paths))
                {
                    lib.XmlInformation = args.XmlInfo;

                    int count = paths.Count;
                    int added = 0;
                    int failedToOpen = 0;

                    // Must run before the loop, since the loop compares the index against the
                    // fields this sets.
                    CorrectWhenToSerialize(count, args.LibLocation);

                    var progressMessage = SmartBrowserMui.GetString("messageReadingData");

                    _progressService.Show(progressMessage, true);
                    _progressService.BringToFront();
                    _progressService.ProgressMargue();
                    _progressService.ShowCancelButton();

                    parameterUtility = new FamilyUtility(_docH.UiApp)
                    {
                        Count = count,
                        RootFolder = Path.GetDirectoryName(args.FamiliesDir),
                        RootPath = args.FamiliesDir,
                        RootPaths = args.LibLocation.FamiliesLocations,
                        PngDwfxLocation = args.ExtraFilesDirectory
                    };

                    (((repository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.SetOriginalXMLPath(args.LibLocation.OriginalStorageLocation ?? "");

                    // True while families have been added since the last successful save.
                    bool needSave = false;
                    for (int i = 0; i < count; i++)
                    {
                        var path = paths[i];

                        _progressService.BringToFront();
                        // A missing file is only reported in the progress comment; it counts as
                        // neither added nor failed.
                        if (!InputOutputUtilities.FileExists(path))
                        {
                            _progressService.SetComment((i + 1) + "/" + count + " " + path + "\nFile not found");
                            continue;
                        }

                        if (_progressService.IsShown())
                        {
                            _progressService.SetComment((i + 1) + "/" + count + " " + path);
                        }

                        // A family already in the library is matched first by its exact decoded
                        // path, then by comparing the last part of its stored path with the file
                        // name, so a file found at a different folder is still recognized.
                        var element = lib.Family.Where(f => StringUtils.DecodeString(f.Path) == path).FirstOrDefault() ??
                            lib.Family.Where(f => URLUtils.LastPart(StringUtils.DecodeString(f.Path)) == InputOutputUtilities.GetFileName(path)).FirstOrDefault();

                        // Only unmatched files are opened and analyzed, which is the slow part of
                        // the scan.
                        if (element == null)
                        {
                            LoggingUtilities.WriteToLogFileMessage(SmartBrowserMui.GetString("messageOpeningFile"), path);

                            bool openError = false;

                            // openError is set through the ref parameter independently of the
                            // returned element, so the two are checked separately.
                            element = parameterUtility.AnalizeFamily(path, ref openError, args.Config.Create3DDwf);

                            _progressService.BringToFront();
                            if (element != null)
                            {
                                // Stamps the library's XML version and the local creation time in
                                // the current culture's format.
                                element.XMLVersion = args.XmlInfo.Version;
                                element.DateCreated = DateTime.Now.ToString();

                                lib.Family.Add(element);

                                needSave = true;

                                added++;

                                (((repository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.AddFilePath(element.Path);
                                (((repository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.AddFilePath(element.PNGPath);
                                (((repository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.AddFilePath(element.Path.Replace(".rfa", ".txt"));
                            }
                            // A file can yield no element without setting openError; it is then
                            // counted in neither total.
                            if (openError)
                            {
                                failedToOpen++;
                            }
                        }
                        else
                        {
                            (((repository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.AddFilePath(element.Path);
                            (((repository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.AddFilePath(element.PNGPath);
                            (((repository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.AddFilePath(element.Path.Replace(".rfa", ".txt"));
                        }

                        // Cancellation is checked only after the current file is done. Breaking
                        // leaves needSave set, so additions made so far are still saved below.
                        if (_progressService.IsShown() && _progressService.WasTerminatedByUser())
                        {
                            _progressService.Hide(true);
                            break;
                        }

                        // Checkpoint save. A checkpoint passed over by a missing file is taken at
                        // the next file. For a cloud library the index is -1 and never matches, so
                        // only the final save runs.
                        if (i >= _whenToSerialize && _whenToSerialize >= 0)
                        {
                            int saveAttemps = 0;
                            bool confirmSave = false;
                            string message = string.Empty;
                            // Up to three attempts, and only while there are unsaved additions.
                            // Clearing needSave on success skips later checkpoints until something
                            // new is added.
                            while (needSave && !confirmSave && (saveAttemps < 3))
                            {
                                try
                                {
                                    if (needSave)
                                    {
                                        if (lib != null && lib.Family != null && lib.Family.Count > 0)
                                        {
                                            repository.Save(lib);

                                            needSave = false;
                                            confirmSave = true;
                                        }
                                    }
                                }
                                catch (Exception excep)
                                {
                                    message = excep.Message;
                                    // Every failure is counted, and message keeps only the last
                                    // exception's text for the dialog.
                                    saveAttemps++;
                                }
                            }

                            // After three failures the user decides. Anything but Yes clears
                            // needSave, stops the scan and skips the final save. Yes keeps needSave
                            // set, so the next checkpoint or the final save tries again.
                            if (needSave && saveAttemps > 2)
                            {
                                if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(), string.Format(SmartBrowserMui.GetString("messageSerializationError"), message), MessageDialogResult.Yes) != MessageDialogResult.Yes)
                                {
                                    needSave = false;

                                    break;
                                }
                            }

                            // Moves to the next checkpoint, whether or not a save happened. With
                            // 250 files the checks fall at indexes 100 and 200; index 300 is never
                            // reached and the final save writes the rest.
                            _whenToSerialize += _addToWhenToSerialize;
                        }
                    }

                    // The thumbnail creator is released once the loop ends, before the final save.
                    parameterUtility.DisposeThumCreator();

                    // Stays empty when a report service is supplied.
                    string report = string.Empty;

                    // The final save runs only if additions remain unsaved and the library holds
                    // at least one family.
                    if (needSave && (lib != null) && !CollectionUtils.IsNullOrEmptyIList(lib.Family))
                    {
                        try
                        {
                            if (_progressService.IsShown())
                            {
                                _progressService.Hide(true);
                            }

                            // A separate progress dialog covers the upload, replacing the scanning
                            // one.
                            _progressService.Show(SmartBrowserMui.GetString("messageUplodingData"), true);
                            _progressService.BringToFront();
                            _progressService.ProgressMargue();

                            repository.Save(lib);
                        }
                        catch (Exception excep)
                        {
                            if (_progressService.IsShown())
                            {
                                _progressService.Hide(true);
                            }

                            // A failed final save is shown to the user, but the result is still
                            // Success.
                            _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), string.Format(SmartBrowserMui.GetString("messageSaveError"), excep.Message), MessageDialogResult.Ok);
                        }
                    }

                    if (_progressService.IsShown())
                    {
                        _progressService.Hide(true);
                    }

                    if (_reportService == null)
                    {
                        // For 3 added out of 10 files the summary starts with "3/10" followed by
                        // the localized text.
                        report = string.Format("{0}/{1}{2}", added, count, SmartBrowserMui.GetString("messageElementsWereAddedSuccessfully"));

                        if (failedToOpen > 0)
                        {
                            report = report + "\n" + string.Format(SmartBrowserMui.GetString("messageFailedToOpen"), failedToOpen);
                        }
                    }
                    else
                    {
                        Dictionary<string, string> dictionary = new Dictionary<string, string>();
                        dictionary.Add("ItemDescriptionColumnName", SmartBrowserMui.GetString("columnHeaderParameterFamily", "Family"));
                    }

                    result = new RfaReaderResult(ReadStatus.Success, report);
                }
            }
            catch (Exception exc)
            {
                // The result stays Failed; the full exception text goes to the log.
                LoggingUtilities.WriteToLogFile(exc.ToString());

                // The null check covers an exception thrown before FamilyUtility was created.
                parameterUtility?.DisposeThumCreator();

                if (_progressService.IsShown())
                {
                    _progressService.Hide(true);
                }
            }

            Dispose();

            return result;
        }
        #endregion
        /// <summary>
        /// Routes Revit dialog boxes to DialogWindowsManager while families are being opened; any
        /// failure to subscribe is ignored.
        /// </summary>
        protected void AssignHandlers()
        {
            try
            {
                _docH.UiApp.DialogBoxShowing += new EventHandler<DialogBoxShowingEventArgs>(DialogWindowsManager.Application_DialogBoxShowing);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Index of the next checkpoint save, and the step added after each one; both are adjusted
        /// by CorrectWhenToSerialize.
        /// </summary>
        protected int _whenToSerialize = 100;
        protected int _addToWhenToSerialize = 100;
        /// <summary>
        /// Cloud storage sets the index to -1 and the step to 0; the later checks leave it there.
        /// For local storage with 50 files, the index and step first become 50, then the index is
        /// clamped to 49, so one checkpoint falls on the last file. With 250 files the index stays
        /// 100, so the first save comes after the 101st file.
        /// </summary>
        protected void CorrectWhenToSerialize(int count, LibraryLocation libLocation)
        {
            if (libLocation != null && libLocation.StorageType == LibraryStorageType.Cloud)
            {
                _whenToSerialize = -1;

                _addToWhenToSerialize = 0;
            }

            if (count < _whenToSerialize)
            {
                _whenToSerialize = count;

                _addToWhenToSerialize = count;
            }

            if (_whenToSerialize > count - 1)
            {
                _whenToSerialize = count - 1;
            }
        }

        /// <summary>
        /// Removes the handler added by AssignHandlers. A new delegate to the same static method
        /// compares equal, so the removal matches the subscription. Any failure is ignored.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _docH.UiApp.DialogBoxShowing -= new EventHandler<DialogBoxShowingEventArgs>(DialogWindowsManager.Application_DialogBoxShowing);
            }
            catch
            {
            }
        }
    }
}
