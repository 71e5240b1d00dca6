using DrataRo.CommonControls.UI.DialogService;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.LibraryInformation;
using DrataRo.SmartBrowser.UI.Views.LibraryInformation;

namespace DrataRo.SmartBrowser.BusinessLogic.XmlInformationProviders
{
    /// <summary>
    /// Shows a library's information in the library information window.
    /// </summary>
    public class XmlInformationProvider : IXmlInformationProvider
    {
        /// <summary>
        /// Shows args.XmlInfo when set, else the XmlInformation element of the library index at
        /// args.Path (a default record when it has none), in args.FormState; OK saves it unless
        /// the window only views it. Returns the information as confirmed, null on cancel.
        /// </summary>
        public XmlInformation Provide(XmlInformationProviderArgs args)
        {
            IRepository<XmlInformation> repository;
            if (args.XmlInfo != null)
            {
                repository = new RepositoryAsSimpleProvider<XmlInformation>(args.XmlInfo);
            }
            else
            {
                repository = new XmlFileRepository<XmlInformation>(args.Path, new XmlPartialReader<XmlInformation>(args.Path, "XmlInformation"), new XmlInformationDefaultFactory())
                {
                    Mode = args.Mode
                };
            }
            var viewModel = new FileInformationViewModel(new MessageDialogService(), repository, args.FormState);
            if (new FileInformationView(viewModel).ShowDialog() == true)
            {
                return viewModel.FileInformation?.Model;
            }
            return null;
        }
    }
}
