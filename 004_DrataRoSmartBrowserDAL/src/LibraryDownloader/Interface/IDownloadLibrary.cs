namespace DrataRo.SmartBrowser.DAL.LibraryDownloader.Interface
{
    /// <summary>
    /// Downloads a cloud library into a folder.
    /// </summary>
    public interface IDownloadLibrary
    {
        /// <summary>
        /// Asks for the folder and downloads.
        /// </summary>
        void ExecuteDownload();
    }
}
