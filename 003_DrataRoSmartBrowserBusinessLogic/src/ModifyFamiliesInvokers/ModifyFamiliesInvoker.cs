using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.Revit.SmartBrowser.ModifyManager;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering;
using DrataRo.SmartBrowser.BusinessLogic.ModifyFamilies;
using DrataRo.SmartBrowser.DAL.FamilyManagers;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using Prism.Events;

namespace DrataRo.SmartBrowser.BusinessLogic.ModifyFamiliesInvokers
{
    /// <summary>
    /// Opens the modify-families grid from the browser screen, with Sort &amp; Mark
    /// (LibraryElements) and the export (DataConverter) joined to it.
    /// </summary>
    public class ModifyFamiliesInvoker : IModifyFamiliesInvoker
    {
        private readonly DocumentContainer _document;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IProgressDialogService _progressDialogService;
        private readonly IFamiliesXmlLibraryRepositoryFactory _repositoryFactory;

        /// <summary>
        /// The grid reads the library through repositoryFactory; Sort &amp; Mark works on the
        /// document with the two dialog services. The other arguments are the browser's shared
        /// parts, which the grid does not use.
        /// </summary>
        public ModifyFamiliesInvoker(SmartBrowserType browserType,
                                     DocumentContainer document,
                                     IEventAggregator eventAggregator,
                                     IExecutor<Action> taskExecutor,
                                     IMessageDialogService messageDialogService,
                                     IProgressDialogService progressDialogService,
                                     IXmlInformationProvider xmlInformationProvider,
                                     IFamiliesXmlLibraryRepositoryFactory repositoryFactory)
        {
            _document = document;
            _messageDialogService = messageDialogService;
            _progressDialogService = progressDialogService;
            _repositoryFactory = repositoryFactory;
        }

        /// <summary>
        /// Shows the grid of the chosen families' types, or of all the library's families when
        /// none is chosen, until the user closes it. On OK the changed values are written into
        /// the types and the chosen families replace theirs (same path) in the saved library.
        /// </summary>
        public void Invoke(LibraryLocation library, IList<oFamily> families)
        {
            IRepository<Families> repository = _repositoryFactory?.Construct(library);
            Families index = repository?.Load();
            List<oFamily> chosen = families?.Count > 0 ? families.ToList() : index?.Family;
            using (ModifyFamiliesForm form = CreateForm(library, chosen))
            {
                if (form?.ShowDialog() == DialogResult.OK && form.WriteChangedValues() && index != null)
                {
                    index.Family = index.Family.Select(f => chosen.Find(c => c.Path == f.Path) ?? f).ToList();
                    repository.Save(index);
                }
            }
        }

        /// <summary>
        /// The grid of the families' types; null when the list is null. An unreadable library gives
        /// an empty grid.
        /// </summary>
        public ModifyFamiliesForm CreateForm(LibraryLocation library, List<oFamily> families)
        {
            if (families == null)
            {
                return null;
            }
            var form = new ModifyFamiliesForm(families)
            {
                LibraryElements = new LibraryElements
                {
                    DocH = _document,
                    MessageDialogService = _messageDialogService,
                    ProgressDialogService = _progressDialogService
                },
                DataConverter = new DataConverter()
            };
            if (!string.IsNullOrEmpty(library?.StorageName))
            {
                form.Text += " - " + library.StorageName;
            }
            return form;
        }
    }
}
