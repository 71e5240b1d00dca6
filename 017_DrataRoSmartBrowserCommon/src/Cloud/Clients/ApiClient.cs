using System.IO;
using System.Net;
using System.Text;
using DrataRo.SmartBrowser.Common.Cloud.Events;
using DrataRo.SmartBrowser.Common.Cloud.Misc;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Constants;
using Newtonsoft.Json;
using Prism.Events;

namespace DrataRo.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// The process-wide client of the library cloud web service at GlobalConstants.SBApiUrl: keeps
    /// the sign-in and sends the requests of the bucket and workspace clients.
    /// </summary>
    public class ApiClient
    {
        private static ApiClient _instance;
        private IEventAggregator _eventAggregator;
        private string _token;

        /// <summary>
        /// The signed-in user, null while signed out.
        /// </summary>
        public User CurrentUser { get; private set; }

        /// <summary>
        /// Binds the client to the event aggregator on which sign-in and sign-out are published.
        /// </summary>
        public static void Initialize(IEventAggregator eventAggregator)
        {
            GetInstance()._eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The one client of the process.
        /// </summary>
        public static ApiClient GetInstance()
        {
            return _instance ?? (_instance = new ApiClient());
        }

        /// <summary>
        /// The client of the /buckets resource.
        /// </summary>
        public BucketClient Buckets()
        {
            return BucketClient.GetInstance();
        }

        /// <summary>
        /// The client of the /workspaces resource.
        /// </summary>
        public WorkspaceClient Workspaces()
        {
            return WorkspaceClient.GetInstance();
        }

        /// <summary>
        /// Signs in; on success keeps the user and publishes OnLoginEvent with it.
        /// </summary>
        public ApiResponse<User> Login(string email, string password)
        {
            var response = Send<SignIn>("POST", GlobalConstants.SBApiUrl + "/auth/login", new { email, password }, true);
            if (!response.success || response.data?.user == null)
            {
                return new ApiResponse<User>();
            }
            _token = response.data.token;
            CurrentUser = response.data.user;
            _eventAggregator?.GetEvent<OnLoginEvent<User>>().Publish(CurrentUser);
            return new ApiResponse<User> { success = true, data = CurrentUser };
        }

        /// <summary>
        /// Signs out (also when the service cannot be reached) and publishes OnLogoutEvent.
        /// </summary>
        public void Logout()
        {
            Send<object>("POST", GlobalConstants.SBApiUrl + "/auth/logout");
            _token = null;
            CurrentUser = null;
            _eventAggregator?.GetEvent<OnLogoutEvent>().Publish();
        }

        /// <summary>
        /// Sends a request with body (a byte[] as it is, anything else as JSON) and reads the JSON
        /// answer; success is false when the request fails. noAuth sends it without the sign-in.
        /// </summary>
        public ApiResponse<T> Send<T>(string method, string address, object body = null, bool noAuth = false)
        {
            try
            {
                byte[] content = body as byte[] ?? (body == null ? null : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)));
                string answer = Encoding.UTF8.GetString(Transfer(method, address, content, noAuth));
                return JsonConvert.DeserializeObject<ApiResponse<T>>(answer) ?? new ApiResponse<T>();
            }
            catch
            {
                return new ApiResponse<T>();
            }
        }

        /// <summary>
        /// Sends a request and returns the answer's bytes; throws WebException when it fails.
        /// </summary>
        public byte[] Transfer(string method, string address, byte[] content = null, bool noAuth = false)
        {
            var request = (HttpWebRequest)WebRequest.Create(address);
            request.Method = method;
            if (!noAuth && _token != null)
            {
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + _token;
            }
            if (method != "GET")
            {
                content = content ?? new byte[0];
                request.ContentLength = content.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(content, 0, content.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private class SignIn
        {
            public string token { get; set; }

            public User user { get; set; }
        }
    }
}
