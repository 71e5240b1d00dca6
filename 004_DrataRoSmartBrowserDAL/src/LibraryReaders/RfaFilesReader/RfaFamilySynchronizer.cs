/*
 * Synchronizes a stored families library with the files on disk. The library is loaded through the
 * repository built for args.LibLocation. A first pass finds entries whose resolved family file is
 * missing, deletes their previews (and backups if configured) and removes them. A second pass
 * re-reads each remaining family through FamilyUtility.UpdateFamily. That pass saves the library
 * in batches at the base-class _whenToSerialize index and once more at the end. Progress,
 * permission prompts and a closing dialog or report are shown unless the run is scheduled, and
 * Provide disposes the instance before returning.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using DrataRo.Revit.SmartBrowser;
using DrataRo.SmartBrowser.Models;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.Revit.SmartBrowser.ParameterUtils;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader.RfaFilesResult;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.Utilities.WebUtils;
using DrataRo.Revit.SmartBrowser.LoggerUtilities;
using DrataRo.CommonControls.UI.ReportViews;
using DrataRo.CommonControls.UI.ReportService;
using DrataRo.ElementExtentions;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Implementations;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader {
    /// <summary>
    /// Relies on base-class state such as _repositoryFactory, _docH, _progressService,
    /// _messageService, _reportService, _whenToSerialize and _addToWhenToSerialize; none of it is
    /// declared here.
    /// </summary>
    public class RfaFamilySynchronizer : RfaFamilyReader, IDisposable {
        /// <summary>
        /// reportService is optional; when it is null the closing summary is a plain OK dialog
        /// instead of an export report view.
        /// </summary>
        public RfaFamilySynchronizer(
            DocumentContainer docH, 
            IMessageDialogService messageService, 
            IProgressDialogService progressService, 
            IFamiliesXmlLibraryRepositoryFactory repositoryFactory,
            IReportService reportService = null)
            : base(docH, messageService, progressService, repositoryFactory, reportService) {
        }

        public override RfaReaderResult Provide(RfaReaderArgs args) {
            // Starts as Failed. Only three places replace it: the branch where every entry was
            // removed, the user-cancel check, and the fallback after the update pass. So a null or
            // empty library, or any exception, returns Failed.
            RfaReaderResult result = new RfaReaderResult(ReadStatus.Failed);
            FamilyUtility famUtils = null;
            try {
                // Copies Create3DDwf into Create3DDwfOnSynchronization only when it is true, so a
                // false Create3DDwf leaves the synchronization setting unchanged; a failing
                // assignment is ignored.
                if(args != null && args.Config?.Create3DDwf == true) {
                    try {
                        args.Config.Create3DDwfOnSynchronization = args.Config.Create3DDwf;
                    }
                    catch { }
                }

                // A null args throws here; the outer catch logs it and the result stays Failed.
                var lRepository = _repositoryFactory.Construct(args.LibLocation);
                Families lib = lRepository.Load();
                // With a null library or no families, nothing is shown or saved and the method
                // falls through to Dispose.
                if(!CollectionUtils.IsNullOrEmptyIList(lib?.Family)) {
                    AssignHandlers();
                    // Collects report rows: one "in library" row per non-null entry, plus rows for
                    // removed and modified entries.
                    List<CommonControls.UI.ReportViews.SimpleReportItemViewModel> reportModel = new List<CommonControls.UI.ReportViews.SimpleReportItemViewModel>();
                    lib.XmlInformation = args.XmlInfo;
                    // Count before any removal; it is recomputed after the missing entries are
                    // dropped.
                    int nfamilies = lib.Family.Count;
                    int updatedFamilies = 0;
                    // RootFolder is the parent of FamiliesDir, and PngDwfxLocation is where
                    // previews for shared libraries are placed.
                    famUtils = new FamilyUtility(this._docH.UiApp) {
                        Count = nfamilies,
                        RootFolder = Path.GetDirectoryName(args.FamiliesDir),
                        RootPath = args.FamiliesDir,
                        PngDwfxLocation = args.ExtraFilesDirectory
                    };
                    this._progressService.Show(Mui.SmartBrowserMui.GetString("messageReadingData"), isIndeterminate: true);
                    this._progressService.BringToFront();
                    this._progressService.ProgressMargue();
                    this._progressService.ShowCancelButton();
                    // Must run before the update loop, which compares the loop index with
                    // _whenToSerialize and advances it after each batch save.
                    CorrectWhenToSerialize(nfamilies, args.LibLocation);
                    // Set by any removal or successful update; it decides whether the final save
                    // runs.
                    bool needUpdateJournal = false;
                    // Once true, write-permission checks are skipped for the rest of the run.
                    bool permissionsDenied = false;
                    bool permissionsCanceled = false;
                    
                    // Folders already found writable, so each one is checked only until it passes.
                    List<string> workedDirs = new List<string>();
                    List<string> noPermissionsDirs = new List<string>();
                    int removedFiles = 0;

                    // Missing entries are only collected here and removed after the loop, so
                    // lib.Family is not changed while it is being indexed by f.
                    List<oFamily> familiesWithCorruptedPath = new List<oFamily>();
                    for(int f = 0; f < nfamilies; f++) {
                        var family = lib.Family[f];
                        if(family != null) {
                            
                            reportModel.Add(new CommonControls.UI.ReportViews.SimpleReportItemViewModel(Mui.SmartBrowserMui.GetString("messageElementsinLibrary"), family.DisplayName, ""));
                            
                            string p = family.Path;
                            // For shared and cloud libraries, URL paths map to the file named by
                            // the last URL segment under FamiliesDir.
                            if((args.LibLocation.StorageType == LibraryStorageType.NetShared || args.LibLocation.StorageType == LibraryStorageType.Cloud) && URLUtils.IsValidURL(p))
                                p = InputOutputUtilities.GetFilePath(URLUtils.LastPart(p), args.FamiliesDir);
                            
                            // Only local existence is tested, so an entry whose path cannot be
                            // resolved to a local file counts as missing.
                            if(!InputOutputUtilities.FileExists(p))
                                familiesWithCorruptedPath.Add(family);

                            
                        }
                    }
                    
                    bool updateRemaining = true;

                    if(!CollectionUtils.IsNullOrEmptyIList(familiesWithCorruptedPath)) {
                        // Counts queued entries, not removals, and is used for the "removed X of
                        // Y" messages.
                        removedFiles = familiesWithCorruptedPath.Count;
                        foreach(var notFoundFamily in familiesWithCorruptedPath) {
                            if(args.Config.DeleteBackupsOnSynchronization)
                                FamilyUtility.DeleteBackupFiles(notFoundFamily.Path);
                            string pngPath = notFoundFamily.PNGPath;
                            string dwfxPath = notFoundFamily.DWFXPath;
                            // Only NetShared maps preview paths into ExtraFilesDirectory; a
                            // PNGPath ending in "a.png" becomes ExtraFilesDirectory\a.png. Cloud
                            // entries delete the stored paths as they are.
                            if(args.LibLocation.StorageType == LibraryStorageType.NetShared) {
                                pngPath = $"{args.ExtraFilesDirectory}\\{URLUtils.LastPart(pngPath)}";
                                dwfxPath = $"{args.ExtraFilesDirectory}\\{URLUtils.LastPart(dwfxPath)}";
                            }
                            InputOutputUtilities.DeleteFile(pngPath);
                            InputOutputUtilities.DeleteFile(dwfxPath);

                            // Every entry with this path goes at once; duplicates were queued as
                            // well, so their own RemoveAll later finds nothing.
                            lib.Family.RemoveAll(a => a.Path == notFoundFamily.Path);
                            needUpdateJournal = true;

                            reportModel.Add(new CommonControls.UI.ReportViews.SimpleReportItemViewModel(Mui.SmartBrowserMui.GetString("messageRemovedNonexistentFamiliesfromLibrary"), notFoundFamily.DisplayName, ""));
                        }
                        
                        
                        

                        // When every entry was missing, the emptied library is saved here and the
                        // update pass is skipped, because the final save requires a non-empty
                        // family list.
                        if(removedFiles == nfamilies) {
                            lRepository.Save(lib);
                            this._progressService.Hide(true);
                            // The Schedule flag suppresses all dialogs, both here and in the
                            // closing summary.
                            if(!args.LibrarySynchronizationStatus.HasFlag(LibraryStatus.Schedule)) {
                                this._messageService.ShowOkDialog(
                                   ConfigAppDomain.GetComponentDisplayName(),
                                   string.Format(Mui.SmartBrowserMui.GetString("messageRemovedElementsFromLibrary"), removedFiles, nfamilies));
                            }
                            updateRemaining = false;
                            result = new RfaReaderResult(ReadStatus.Success);
                        }


                        // The update loop must index only the entries that remain; for example, 10
                        // families with 2 missing leaves 8.
                        nfamilies = lib.Family.Count;
                    }
                    
                    
                    if(updateRemaining) {
                        // True while updates made since the last batch save are unsaved.
                        bool needSave = false;
                        for(int f = 0; f < nfamilies; f++) {
                            var family = lib.Family[f];
                            if(family != null) {
                                string pathR = family.Path;
                                // Same URL-to-local mapping as in the first pass, so pathR names
                                // the local copy of a shared or cloud family.
                                if((args.LibLocation.StorageType == LibraryStorageType.NetShared || args.LibLocation.StorageType == LibraryStorageType.Cloud) && URLUtils.IsValidURL(pathR))
                                    pathR = InputOutputUtilities.GetFilePath(URLUtils.LastPart(pathR), args.FamiliesDir);

                                string pngPath = family.PNGPath;
                                // Preview URLs are mapped only for NetShared libraries, matching
                                // the deletion step above.
                                if(!string.IsNullOrEmpty(pngPath) && args.LibLocation.StorageType == LibraryStorageType.NetShared && URLUtils.IsValidURL(pngPath))
                                    pngPath = $"{args.ExtraFilesDirectory}\\{URLUtils.LastPart(pngPath)}";

                                if(!permissionsDenied) {
                                    // Write access is checked only for entries whose PNG is empty
                                    // or missing, against the folder of the family file.
                                    if(string.IsNullOrEmpty(pngPath) || (!string.IsNullOrEmpty(pngPath) && !InputOutputUtilities.FileExists(pngPath))) {
                                        string copyDir = Path.GetDirectoryName(pathR);
                                        if(!workedDirs.Contains(copyDir)) {
                                            // A folder that passes the check is cached in
                                            // workedDirs; one that fails is asked about again for
                                            // the next entry there unless the user chose Yes.
                                            if(!noPermissionsDirs.Contains(copyDir) && !ApplicationData.CheckWritePermissionsInApplicationDataFolder(copyDir)) {
                                                this._progressService.Hide();
                                                MessageDialogResult answer = this._messageService.ShowYesNoCancelDialog(
                                                    ConfigAppDomain.GetComponentDisplayName(),
                                                    $"{string.Format(Mui.SmartBrowserMui.GetString("messageNoPermissionsForSave"), copyDir)}\n{Mui.SmartBrowserMui.GetString("messagePNGDWFWillNotBeSaved")}\n{Mui.SmartBrowserMui.GetString("messageSkipMessage")}");
                                                // Yes turns off further checks, and No continues
                                                // with this entry. Cancel ends the loop, and
                                                // permissionsCanceled then blocks the final save,
                                                // the summary and nothing else: the result still
                                                // becomes Success.
                                                if(answer == MessageDialogResult.Yes)
                                                    permissionsDenied = true;
                                                else if(answer == MessageDialogResult.Cancel) {
                                                    this._progressService.Hide(true);
                                                    permissionsCanceled = true;
                                                    break;
                                                }
                                                this._progressService.Show();
                                            }
                                            else workedDirs.Add(copyDir);
                                        }
                                    }
                                }
                                this._progressService.BringToFront();
                                // An entry whose file exists neither locally nor as a URL only
                                // gets a progress note. It skips updating, batch saving and backup
                                // deletion.
                                if(!InputOutputUtilities.FileExists(pathR) && !URLUtils.FileExists(pathR))
                                    this._progressService.SetComment($"{f + 1}/{nfamilies} {pathR}\nFile not found");
                                else {
                                    this._progressService.SetComment($"{f + 1}/{nfamilies} {pathR}");

                                    // UpdateFamily works on a local copy by ref; the list slot is
                                    // overwritten and counted only when it returns true and the
                                    // entry is still non-null.
                                    oFamily entry = lib.Family[f];
                                    if(famUtils.UpdateFamily(
                                     ref entry,
                                     need3Dview: args.Config.Create3DDwfOnSynchronization,
                                     needPng: CheckIfThumbnailUpdateNeeded(entry, args),
                                     updateThum: args.Config.UpdateThumbnailsOnSynchronization)
                                        && entry != null) {
                                        lib.Family[f] = entry;
                                        // A cloud library uploads the re-read file and its preview
                                        // with the next save.
                                        (((lRepository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.AddFilePath(pathR);
                                        (((lRepository as XmlCloudRepository<Families>)?.DataReader) as XmlCloudReader<Families>)?.AddFilePath(entry.PNGPath);
                                        updatedFamilies++;
                                        needSave = true;
                                        needUpdateJournal = true;

                                        reportModel.Add(new CommonControls.UI.ReportViews.SimpleReportItemViewModel(Mui.SmartBrowserMui.GetString("messageModifiedFamiliesinLibrary"), entry.DisplayName, ""));
                                    }
                                    // Cancel is polled only after an existing file is processed.
                                    // The loop ends, but changes so far are still saved and
                                    // summarized below. The Canceled result survives, because the
                                    // fallback replaces only Failed.
                                    if(this._progressService.WasTerminatedByUser()) {
                                        this._progressService.Hide(true);
                                        result = new RfaReaderResult(ReadStatus.Canceled);
                                        break;
                                    }
                                    //serialize
                                    // A save index passed over by a null entry or a missing file is
                                    // taken at the next entry. Cloud libraries (-1) have none.
                                    if(f >= _whenToSerialize && _whenToSerialize >= 0) {
                                        // Up to three save attempts per batch. When nothing
                                        // changed since the last batch, needSave is false and no
                                        // save is tried, but the threshold still advances.
                                        int errorCounter = 0;
                                        bool saved = false;
                                        string exce = string.Empty;
                                        while(needSave && !saved && errorCounter < 3) {
                                            try {
                                                if(needSave && lib != null && lib.Family != null && lib.Family.Count > 0) {
                                                    lRepository.Save(lib);
                                                    needSave = false;
                                                    saved = true;
                                                }
                                            }
                                            catch(Exception e) {
                                                exce = e.Message;
                                                errorCounter++;
                                            }
                                        }
                                        // After three failures the user chooses. Yes keeps
                                        // needSave set so the next batch or the final save
                                        // retries. Any other answer stops the update loop, and the
                                        // final save below is still attempted when anything
                                        // changed.
                                        if(needSave && errorCounter > 2) {
                                            if(this._messageService.ShowYesNoDialog(
                                                ConfigAppDomain.GetComponentDisplayName(),
                                                string.Format(Mui.SmartBrowserMui.GetString("messageSerializationError"), exce)) != MessageDialogResult.Yes) {
                                                needSave = false;
                                                break;
                                            }
                                        }
                                        // One step per save. For example, with a threshold of 20
                                        // and a step of 20, saves happen at the first processed
                                        // index at or past 20, then at or past 40.
                                        _whenToSerialize += _addToWhenToSerialize;
                                    }
                                    if(args.Config.DeleteBackupsOnSynchronization) {
                                        // Backups are deleted for every existing entry, whether or
                                        // not it was updated, beside its local file.
                                        FamilyUtility.DeleteBackupFiles(pathR);
                                    }
                                }
                            }
                        }
                        // The final save covers both removals and updates made after the last
                        // batch. It is skipped after a permission cancel or when the list is
                        // empty.
                        if(!permissionsCanceled && needUpdateJournal && !CollectionUtils.IsNullOrEmptyIList(lib.Family))
                            lRepository.Save(lib);

                        this._progressService.Hide(true);
                        if(!permissionsCanceled && !args.LibrarySynchronizationStatus.HasFlag(LibraryStatus.Schedule)) {
                            if(this._reportService is null) {
                                // For example, "3/8" followed by the localized success text, where
                                // 8 is the count after removal.
                                string finalmess = $"{updatedFamilies}/{lib.Family.Count}{Mui.SmartBrowserMui.GetString("messageElementsWereUpdatedSuccessfully")}";
                                if(removedFiles > 0)
                                    // "Removed 2 of 10": the total is the count before removal.
                                    finalmess = $"{finalmess}\n{string.Format(Mui.SmartBrowserMui.GetString("messageRemovedElementsFromLibrary"), removedFiles, removedFiles + lib.Family.Count)}";

                                this._messageService.ShowOkDialog(
                                    ConfigAppDomain.GetComponentDisplayName(), finalmess);

                            }
                            else {

                                // Title and column header for the export report built from
                                // reportModel.
                                Dictionary<string, string> info = new Dictionary<string, string> {
                                    { "Title", CurrentComponent.Component.DisplayName},
                                    { "ItemDescriptionColumnName", Mui.SmartBrowserMui.GetString("columnHeaderParameterFamily", "Family")}
                                };
                                this._reportService.ShowExportReportView(reportModel, info);
                            }
                        }

                        // Any outcome not set earlier becomes Success, including a stop at the
                        // permission prompt and a user choice to stop after failed saves.
                        if(result.State == ReadStatus.Failed)
                            result = new RfaReaderResult(ReadStatus.Success);
                    }
                    // Releases the thumbnail creator on the normal path; the catch block does the
                    // same after an exception.
                    famUtils?.DisposeThumCreator();
                }
            }
            catch(Exception e) {
                // Exceptions are only logged; the result stays whatever it was when the exception
                // occurred, usually Failed.
                e.ToString().WriteToLogFile();
                famUtils?.DisposeThumCreator();
                this._progressService.Hide(true);
            }
            // Runs on every path, including after an exception, so an instance serves a single
            // Provide call.
            this.Dispose();
            return result;
        }

        /// <summary>
        /// Returns true when the PNG exists neither locally nor as a URL. It also returns true when
        /// the PNG exists locally but its folder is neither ExtraFilesDirectory nor one of
        /// ExtraFilesLocations. For example, a PNG in C:\lib\fams with ExtraFilesDirectory
        /// C:\lib\previews needs an update.
        /// </summary>
        private bool CheckIfThumbnailUpdateNeeded(oFamily family, RfaReaderArgs args) {
            try {
                if((!InputOutputUtilities.FileExists(family.PNGPath) && !URLUtils.FileExists(family.PNGPath))
                    || (InputOutputUtilities.FileExists(family.PNGPath)
                        && !args.LibLocation.ExtraFilesLocations.Any(x => x == Path.GetDirectoryName(family.PNGPath))
                        && Path.GetDirectoryName(family.PNGPath) != args.ExtraFilesDirectory)
                )
                    return true;
                return false;
            }
            catch { }
            // Any exception during the check also asks for a new thumbnail.
            return true;
        }
    }
}
