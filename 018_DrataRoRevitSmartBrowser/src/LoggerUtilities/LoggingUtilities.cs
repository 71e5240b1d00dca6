using System;
using System.IO;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.Revit.SmartBrowser.LoggerUtilities
{
    /// <summary>
    /// Appends lines to the browser's log file in the tool's application data folder. Logging never
    /// throws.
    /// </summary>
    public static class LoggingUtilities
    {
        private const string LogFileName = "SmartBrowser.log";

        private static readonly object _lock = new object();

        /// <summary>
        /// The log file's full path.
        /// </summary>
        public static string LogFilePath
        {
            get { return ApplicationData.GetFileName(LogFileName, false); }
        }

        /// <summary>
        /// Appends the text as one time-stamped entry.
        /// </summary>
        public static void WriteToLogFile(this string text)
        {
            try
            {
                lock (_lock)
                {
                    File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends the message followed by the path, e.g. "Opening file C:\Lib\Door.rfa".
        /// </summary>
        public static void WriteToLogFileMessage(string message, string path)
        {
            WriteToLogFile(message + " " + path);
        }
    }
}
