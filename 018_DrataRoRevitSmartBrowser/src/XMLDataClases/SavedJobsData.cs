using System;
using System.Collections.Generic;
using System.IO;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.Revit.SmartBrowser.XMLDataClases
{
    /// <summary>
    /// A saved modification job: the library index it was made from, its name and the file it was
    /// saved as.
    /// </summary>
    public class SavedJob
    {
        /// <summary>
        /// File name of the library index the job modifies, e.g. "Doors.xml".
        /// </summary>
        public string OriginalFileName { get; set; }

        public string JobName { get; set; }

        /// <summary>
        /// Full path of the job's file, inside the job's own folder.
        /// </summary>
        public string JobOriginalFilePath { get; set; }
    }

    /// <summary>
    /// The saved modification jobs, stored in SBGlobalConstants.File_SavedJobs in the tool's
    /// application data folder.
    /// </summary>
    public class SavedJobsData
    {
        public List<SavedJob> SavedJobs { get; set; } = new List<SavedJob>();

        /// <summary>
        /// The stored jobs; an empty list when none are stored or the file cannot be read.
        /// </summary>
        public static SavedJobsData GetExistingSavedJobs()
        {
            try
            {
                if (ApplicationData.DeserializeXml(typeof(SavedJobsData), SBGlobalConstants.File_SavedJobs) is SavedJobsData stored)
                {
                    return stored;
                }
            }
            catch
            {
            }
            return new SavedJobsData();
        }

        /// <summary>
        /// Deletes the files directly in the folder whose names start with the job's name; files
        /// in sub-folders stay. Failures are ignored.
        /// </summary>
        public static void DeleteAllTopFilesofSavedJob(string folder, string jobName)
        {
            try
            {
                if (string.IsNullOrEmpty(jobName) || !Directory.Exists(folder))
                {
                    return;
                }
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.TopDirectoryOnly))
                {
                    if (Path.GetFileName(file).StartsWith(jobName, StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
