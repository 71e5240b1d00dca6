using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.XmlInformationReaders
{
    /// <summary>
    /// Shows a library's information for viewing or editing.
    /// </summary>
    public interface IXmlInformationProvider
    {
        /// <summary>
        /// The information as shown or edited; null when the user cancels.
        /// </summary>
        XmlInformation Provide(XmlInformationProviderArgs args);
    }
}
