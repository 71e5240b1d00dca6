using System.Xml;

namespace DrataRo.Utilities.XMLUtils
{
    /// <summary>
    /// Forward-only reading helpers for XmlReader.
    /// </summary>
    public static class XmlReaderUtils
    {
        /// <summary>
        /// Moves to the next element with this name and returns its text; null when no such
        /// element follows.
        /// </summary>
        public static string ReadToFollowingAndGetValue(this XmlReader reader, string elementName)
        {
            if (!reader.ReadToFollowing(elementName))
            {
                return null;
            }
            return reader.ReadElementContentAsString();
        }
    }
}
