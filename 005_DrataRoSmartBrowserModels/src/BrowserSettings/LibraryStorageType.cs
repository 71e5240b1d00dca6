using System.Xml.Serialization;

namespace DrataRo.SmartBrowser.Models.BrowserSettings
{
    /// <summary>
    /// Where a library is kept. Folder is Local and CloudStorage is Cloud under another name; the
    /// settings files always carry the first names.
    /// </summary>
    public enum LibraryStorageType
    {
        Local = 0,
        [XmlIgnore]
        Folder = Local,
        NetShared = 1,
        Cloud = 2,
        [XmlIgnore]
        CloudStorage = Cloud
    }
}
