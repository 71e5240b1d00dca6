using System;
using System.Collections.Generic;
using System.Linq;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.DAL.FamilyManagers;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using DrataRo.SmartBrowser.UI.Views.FamiliesBrowses;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// Loads families chosen in the browser into the project: the user ticks their types in
    /// SelectTypesForLoadView, and the ticked types are loaded in Revit API context.
    /// </summary>
    public class SelectedFamilyViewModel : ViewModelBase
    {
        #region Fields

        private DocumentContainer _document;
        private IExecutor<Action> _taskExecutor;
        private FamilyModelManager _familyModelManager;

        #endregion

        #region Constructors

        public SelectedFamilyViewModel(SmartBrowserType browserType, DocumentContainer document, IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor, IMessageDialogService messageDialogService, IProgressDialogService progressDialogService,
            FamilyModelManager familyModelManager)
        {
            _document = document;
            _taskExecutor = taskExecutor;
            _familyModelManager = familyModelManager;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Asks which types of the families to load, then loads the ticked ones; with place, Revit
        /// then lets the user place the first of them. Nothing happens for no families or on
        /// Cancel.
        /// </summary>
        public void LoadFamilies(IList<oFamily> families, bool place = false)
        {
            if (families == null || families.Count == 0)
            {
                return;
            }

            var selectTypesVm = new SelectTypesForLoadViewModel(families);
            if (ShowSelectTypesView(selectTypesVm))
            {
                LoadSelectedTypes(selectTypesVm, place);
            }
        }

        /// <summary>
        /// Loads the types ticked in the dialog's view model into the active document, through the
        /// executor; with place, the first loaded type is handed to Revit for placing.
        /// </summary>
        public void LoadSelectedTypes(SelectTypesForLoadViewModel selectTypesVm, bool place = false)
        {
            List<oType> types = selectTypesVm.FamilyTypes?
                .SelectMany(f => f.FamilyTypes?.Where(t => t.IsSelected).Select(t => t.Type) ?? Enumerable.Empty<oType>())
                .ToList();
            if (types == null || types.Count == 0)
            {
                return;
            }

            _taskExecutor.Execute(() =>
            {
                var symbols = _familyModelManager.LoadTypes(types);
                if (place && symbols.Count > 0)
                {
                    _document.UiApp.ActiveUIDocument.PostRequestForElementTypePlacement(symbols[0]);
                }
            });
        }

        #endregion

        #region Private methods

        private bool ShowSelectTypesView(SelectTypesForLoadViewModel selectTypesVm)
        {
            return new SelectTypesForLoadView(selectTypesVm).ShowDialog() == true;
        }

        #endregion
    }
}
