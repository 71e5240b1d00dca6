using System.IO;
using System.Linq;

namespace DrataRo.Utilities
{
    /// <summary>
    /// String helpers shared by the suite.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Decodes %-escapes of a stored path or address ("My%20Door.rfa" gives "My Door.rfa");
        /// '+' stays as it is, since it is a legal file-name character.
        /// </summary>
        public static string DecodeString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            try
            {
                return System.Uri.UnescapeDataString(text);
            }
            catch
            {
                return text;
            }
        }

        /// <summary>
        /// Trims the name and strips characters that no path may hold. Folder separators and a
        /// drive colon stay, so a name may carry sub-folders or be a full path.
        /// </summary>
        public static string PrepareFileName(string fileName)
        {
            if (fileName == null)
            {
                return null;
            }
            var invalid = Path.GetInvalidPathChars();
            return new string(fileName.Trim().Where(c => !invalid.Contains(c)).ToArray());
        }

        /// <summary>
        /// Date and time to the minute, "yyyy-MM-dd HH:mm", which DateTime.TryParse reads back. With
        /// forFileName the separators are ones a file name may hold: "yyyy-MM-dd_HH-mm".
        /// </summary>
        public static string GetTimestampWithHoursAndMinutes(System.DateTime date, bool forFileName = false)
        {
            return date.ToString(forFileName ? "yyyy-MM-dd_HH-mm" : "yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
