using System.Collections.Generic;
using DrataRo.SmartBrowser.Common.Cloud.Misc;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Constants;

namespace DrataRo.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// Client of the /workspaces resource of the library cloud web service.
    /// </summary>
    public class WorkspaceClient
    {
        private static WorkspaceClient _instance;

        /// <summary>
        /// The one workspace client of the process.
        /// </summary>
        public static WorkspaceClient GetInstance()
        {
            return _instance ?? (_instance = new WorkspaceClient());
        }

        /// <summary>
        /// The signed-in user's workspaces; success is false when signed out or unreachable.
        /// </summary>
        public ApiResponse<List<Workspace>> Get()
        {
            return ApiClient.GetInstance().Send<List<Workspace>>("GET", GlobalConstants.SBApiUrl + "/workspaces");
        }
    }
}
