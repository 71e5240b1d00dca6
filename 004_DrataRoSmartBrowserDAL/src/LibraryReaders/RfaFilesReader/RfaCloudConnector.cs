using System.Linq;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Utilities;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    /// <summary>
    /// Connects a cloud library: binds it to the bucket of its name in its workspace when there is
    /// one, then reads its families folders into the bucket like RfaFamilyReader, whose cloud
    /// repository creates the bucket on the first save when there is none yet.
    /// </summary>
    public class RfaCloudConnector : RfaFamilyReader
    {
        /// <summary>
        /// A connector reading families through the document's application.
        /// </summary>
        public RfaCloudConnector(DocumentContainer docH,
            IMessageDialogService messageService,
            IProgressDialogService progressService,
            IFamiliesXmlLibraryRepositoryFactory repositoryFactory)
            : base(docH, messageService, progressService, repositoryFactory)
        {
        }

        /// <summary>
        /// A library bound to an existing bucket is connected even when its folders hold no new
        /// families; otherwise the result is the family reader's.
        /// </summary>
        public override RfaReaderResult Provide(RfaReaderArgs args)
        {
            var lib = args.LibLocation;
            bool bound = BucketClient.GetInstance().Get(lib.ID).success;
            if (!bound)
            {
                var bucket = BucketUtility.GetBucketsByName(lib.StorageName, lib.WorkspaceId).FirstOrDefault();
                if (bucket != null)
                {
                    lib.ID = bucket._id;
                    bound = true;
                }
            }
            var result = base.Provide(args);
            return bound && result.State == ReadStatus.Failed ? new RfaReaderResult(ReadStatus.Success) : result;
        }
    }
}
