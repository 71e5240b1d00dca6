using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Revit.SmartBrowser;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.XmlInformationReaders
{
    /// <summary>
    /// The information of a library that has none yet: the current index version.
    /// </summary>
    public class XmlInformationDefaultFactory : IFactory<XmlInformation>
    {
        public XmlInformation Construct()
        {
            return new XmlInformation
            {
                Version = SBGlobalConstants.XML_Version
            };
        }
    }
}
