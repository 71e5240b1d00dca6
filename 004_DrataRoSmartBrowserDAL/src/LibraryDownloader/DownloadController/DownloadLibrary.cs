using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.DAL.LibraryDownloader.Interface;
using DrataRo.SmartBrowser.Mui;
using Ac.ProgressBar;
using System;
using System.Windows.Forms;

namespace DrataRo.SmartBrowser.DAL.LibraryDownloader.DownloadController
{
    /// <seealso cref="DrataRo.Revit.WPFStyles.Base.ViewModelBase" />
    /// <seealso cref="DrataRo.SmartBrowser.DAL.LibraryDownloader.Interface.IDownloadLibrary" />
    public class DownloadLibrary : ViewModelBase, IDownloadLibrary
    {
        /// <summary>
        /// Client for communication with API Smart Browser resource /buckets
        /// </summary>
        private ApiClient ApiClient = ApiClient.GetInstance();

        /// <summary>
        /// bucket id
        /// </summary>
        private string _bucketId;

        /// <summary>
        /// The folder the dialog opens at.
        /// </summary>
        public string SelectedPath { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadLibrary"/> class.
        /// </summary>
        /// <param name="bucketId">The bucket identifier.</param>
        public DownloadLibrary(string bucketId)
        {
            // The id is kept for ExecuteDownload, which downloads this bucket.
            _bucketId = bucketId;
        }

        /// <summary>
        /// Executes download.
        /// </summary>
        public void ExecuteDownload()
        {
            var fbd = new FolderBrowserDialog { SelectedPath = SelectedPath };

            // When the dialog is cancelled or closed, nothing is downloaded and no progress is
            // shown.
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // Progress is shown before the download call and hidden only after it returns.
                Progress.Show(SmartBrowserMui.GetString("messageDownloadingRFA"), true);
                Progress.ShowCancelButton();

                // Files are written to the folder the user picked.
                this.ApiClient.Buckets().Download(_bucketId, fbd.SelectedPath);

                Progress.HideCancelButton();
                Progress.Hide(true);
            }
        }
    }
}
