using DrataRo.Revit.SmartBrowser.XMLDataClases;

namespace DrataRo.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// The saved jobs the library-deleting panel works on, shared with that panel.
    /// </summary>
    public class SelectItemVM
    {
        public SelectItemVM(SavedJobsData savedJobsData)
        {
            SavedJobsData = savedJobsData;
        }

        public SavedJobsData SavedJobsData { get; set; }
    }
}
