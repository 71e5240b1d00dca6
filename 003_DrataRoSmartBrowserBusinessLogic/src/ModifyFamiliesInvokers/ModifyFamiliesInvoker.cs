using System;
using System.Collections.Generic;
using System.Linq;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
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
        /// Shows the grid of the families' types until the user closes it.
        /// </summary>
        public void Invoke(LibraryLocation library, IList<oFamily> families)
        {
            using (ModifyFamiliesForm form = CreateForm(library, families))
            {
                form?.ShowDialog();
            }
        }

        /// <summary>
        /// The grid of the chosen families' types, or of all the library's families when none is
        /// chosen; null when the library cannot be read.
        /// </summary>
        public ModifyFamiliesForm CreateForm(LibraryLocation library, IList<oFamily> families)
        {
            List<oFamily> chosen = families?.Count > 0 ? families.ToList() : _repositoryFactory?.Construct(library)?.Load()?.Family;
            if (chosen == null)
            {
                return null;
            }
            var form = new ModifyFamiliesForm(chosen)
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
