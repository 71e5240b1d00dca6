namespace DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    /// <summary>
    /// How a read ended. Failure is the same value as Failed.
    /// </summary>
    public enum ReadStatus
    {
        Success,
        Failed,
        Canceled,
        Failure = Failed
    }

    /// <summary>
    /// The outcome of a read and the message for the user (empty when there is none).
    /// </summary>
    public class RfaReaderResult
    {
        /// <summary>
        /// A result without a message.
        /// </summary>
        public RfaReaderResult(ReadStatus state) : this(state, string.Empty)
        {
        }

        /// <summary>
        /// A result with the message to show.
        /// </summary>
        public RfaReaderResult(ReadStatus state, string message)
        {
            State = state;
            Message = message;
        }

        /// <summary>
        /// How the read ended.
        /// </summary>
        public ReadStatus State { get; private set; }

        /// <summary>
        /// The message for the user.
        /// </summary>
        public string Message { get; private set; }
    }
}
