namespace DrataRo.SmartBrowser.Common.Cloud.Misc
{
    /// <summary>
    /// An answer of the library cloud web service: success is false on an HTTP or network error.
    /// </summary>
    public class ApiResponse<T>
    {
        /// <summary>
        /// True when the service carried out the request.
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// The payload of a successful answer.
        /// </summary>
        public T data { get; set; }
    }
}
