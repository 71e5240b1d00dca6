using DrataRo.Revit.SmartBrowser;
using DrataRo.Revit.SmartBrowser.ModifyManager;
using DrataRo.Revit.SmartBrowser.XMLDataClases;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.DAL.LibraryDeleter.Interface;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Utilities.AppDomainUtils;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace DrataRo.SmartBrowser.DAL.LibraryDeleter.DeleteController
{
    /// <seealso cref="DrataRo.Revit.WPFStyles.Base.ViewModelBase" />
    /// <seealso cref="DrataRo.SmartBrowser.DAL.LibraryDeleter.Interface.ILibraryDeleteController" />
    public class LibraryDeleteController : ViewModelBase, ILibraryDeleteController
    {
        /// <summary>
        /// The message service
        /// </summary>
        private IMessageDialogService _messageService;

        /// <summary>
        /// The select item vm
        /// </summary>
        private SelectItemVM _selectItemVm;

        /// <summary>
        /// The saved jobs data
        /// </summary>
        private SavedJobsData _savedJobsData;

        /// <summary>
        /// The all count
        /// </summary>
        private int _allCount;

        /// <summary>
        /// The success count
        /// </summary>
        private int _successCount;

        /// <summary>
        /// Object with properties of selected DefSearchLibrariesLoc object.
        /// </summary>
        /// <value>
        /// The select item vm.
        /// </value>
        public SelectItemVM SelectItemVm
        {
            get => _selectItemVm; set => SetProperty(ref _selectItemVm, value);
        }

        /// <summary>
        /// Gets or sets the saved jobs data.
        /// </summary>
        /// <value>
        /// The saved jobs data.
        /// </value>
        public SavedJobsData SavedJobsData
        {
            get => _savedJobsData; set => SetProperty(ref _savedJobsData, value);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="messageService"></param>
        /// <param name="selectItemVm">DefSearchLibrariesLoc object.</param>
        /// <param name="savedJobsData">SavedJobsData object.</param>
        public LibraryDeleteController(IMessageDialogService messageService, SelectItemVM selectItemVm, SavedJobsData savedJobsData)
        {
            _messageService = messageService;
            _selectItemVm = selectItemVm;
            _savedJobsData = savedJobsData;
        }

        /// <summary>
        /// Deletes the modification files.
        /// </summary>
        /// <param name="storageLibName">Name of the storage library.</param>
        /// <param name="deleteAllElements">if set to <c>true</c> [delete all elements].</param>
        public void DeleteModificationFiles(string storageLibName, bool deleteAllElements)
        {
            string jobName = string.Empty;
            string jobOriginalFilePath = string.Empty;
            string jobOriginalFolder = string.Empty;

            // Reads the stored saved jobs through the static call rather than the SavedJobsData
            // property.
            SavedJobsData savedJobs = SavedJobsData.GetExistingSavedJobs();

            // Matches are collected first and removed after the loop, because a List cannot change
            // while foreach enumerates it.
            List<SavedJob> savedJobsToRemove = new List<SavedJob>();
            foreach (SavedJob savedJob in savedJobs.SavedJobs)
            {
                // string.Equals is ordinal and case-sensitive. "Doors" matches "Doors.xml" but not
                // "doors.xml".
                if (savedJob.OriginalFileName.Equals(storageLibName + ".xml"))
                {
                    savedJobsToRemove.Add(savedJob);
                }
            }

            if (savedJobsToRemove.Count > 0)
            {
                foreach (SavedJob savedJob in savedJobsToRemove)
                {
                    // Each job's own values: for "C:\Jobs\J1\Files\a.xml", jobOriginalFilePath
                    // becomes "C:\Jobs\J1\Files" and jobOriginalFolder becomes "C:\Jobs\J1".
                    jobName = savedJob.JobName;
                    jobOriginalFilePath = Path.GetDirectoryName(savedJob.JobOriginalFilePath);
                    jobOriginalFolder = Path.GetDirectoryName(jobOriginalFilePath);

                    savedJobs.SavedJobs.Remove(savedJob);

                    SavedJobsData.DeleteAllTopFilesofSavedJob(jobOriginalFilePath, jobName);

                    // The saved-jobs file is rewritten after each removal, so it reflects every
                    // removal made before any later step throws.
                    ApplicationData.SerializeXml(savedJobs, SBGlobalConstants.File_SavedJobs);

                    // Recursive delete of the job's parent folder and everything below it, unless
                    // an earlier job of the same folder already removed it.
                    if (Directory.Exists(jobOriginalFolder))
                    {
                        Directory.Delete(jobOriginalFolder, true);
                    }
                }

                // When deleteAllElements is true, the success dialog is not shown.
                if (!deleteAllElements)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), 
                        string.Format(SmartBrowserMui.GetString("messageSuccessfullyDeletedAllModificationFilesForLibrary"),
                                storageLibName));
                }
            }
            else
            {
                // The not-found dialog appears whether or not deleteAllElements is set.
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), 
                    string.Format(SmartBrowserMui.GetString("messageModificationsDoesNotExistForThisLibrary"),
                                    storageLibName));
            }
        }

        /// <summary>
        /// Deletes the item PNG files.
        /// </summary>
        /// <param name="extraFilesLoc">The extra files loc.</param>
        /// <param name="deleteAllElements">if set to <c>true</c> [delete all elements].</param>
        /// <param name="families">The families.</param>
        public void DeletePNGFiles(string extraFilesLoc, bool deleteAllElements, IEnumerable<oFamily> families)
        {
            // Directory.GetFiles below throws DirectoryNotFoundException if extraFilesLoc does not
            // exist.
            DirectoryInfo directoryInfo = new DirectoryInfo(extraFilesLoc);

            // The total counts the top-level .png files, the same files directoryInfo.GetFiles()
            // lists below. The message therefore shows deleted/total, e.g. "3/5".
            _allCount = Directory.GetFiles(extraFilesLoc, "*.png", SearchOption.TopDirectoryOnly).Length;
            _successCount = 0;

            foreach (var item in directoryInfo.GetFiles())
            {
                foreach (var family in families)
                {
                    // Extension comparison is case-sensitive, so ".PNG" files are not matched.
                    if (item.Extension == ".png")
                    {
                        // This must be an exact string match with family.PNGPath, including case
                        // and separators. item.Name is the file name (FileInfo.ToString() is the
                        // name only on .NET Framework; Mono gives the full path).
                        if ((extraFilesLoc + "\\" + item.Name) == family.PNGPath)
                        {
                            item.Delete();
                            _successCount++;
                            // The break stops after the first matching family, so each file is
                            // deleted and counted at most once.
                            break;
                        }
                    }

                }
            }
            // When nothing is deleted, the not-found dialog is shown even if deleteAllElements is
            // true.
            if (_successCount > 0)
            {
                if (!deleteAllElements)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), 
                        string.Format(SmartBrowserMui.GetString("messagePNGFilesDeletedSuccessfully"),
                        _successCount.ToString() + "/" + _allCount.ToString()));
                }
            }
            else
            {
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messagePNGFilesNotFound"));
            }
        }


        /// <summary>
        /// Deletes the DWF files.
        /// </summary>
        /// <param name="extraFilesLoc">Extra files Location</param>
        /// <param name="deleteAllElements">if set to <c>true</c> [delete all elements].</param>
        /// <param name="families">The families.</param>
        public void DeleteDWFFiles(string extraFilesLoc, bool deleteAllElements, IEnumerable<oFamily> families)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(extraFilesLoc);

            // Same counting as DeletePNGFiles, but only ".dwfx" files are counted and matched
            // against family.DWFXPath.
            _allCount = Directory.GetFiles(extraFilesLoc, "*.dwfx", SearchOption.TopDirectoryOnly).Length;
            _successCount = 0;

            foreach (var item in directoryInfo.GetFiles())
            { 
                foreach (var family in families)
                {
                    if (item.Extension == ".dwfx")
                    {
                        // This must be an exact string match, including case and separators.
                        if ((extraFilesLoc + "\\" + item.Name) == family.DWFXPath)
                        {
                            item.Delete();
                            _successCount++;
                            break;
                        }
                    }

                }


            }
            if (_successCount > 0)
            {
                if (!deleteAllElements)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), 
                        string.Format(SmartBrowserMui.GetString("messageDWFFilesDeletedSuccessfully"), 
                        _successCount.ToString() + "/" + _allCount.ToString()));
                }
            }
            else
            {
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageDWFFilesNotFound"));
            }
        }
    }
}
