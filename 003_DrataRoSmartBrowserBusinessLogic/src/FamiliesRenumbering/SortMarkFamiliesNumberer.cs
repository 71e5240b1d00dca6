/*
 * Renumber drives the run: it loads the library, then for each category collects the families,
 * their parameters and the filters that read type values, asks the dialog for a configuration,
 * renumbers through LibraryFamiliesRenumberer, writes the marks and reports. Marks are written
 * into the ParameterData objects of the loaded Families, so the single Save at the end stores
 * them. The order matters: RenumberCategory sets each type's Family, which WriteMarks groups by
 * and Report prints. The dialog services are shared by every category's run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.Common.Filtering.Interfaces;
using DrataRo.Common.Model;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Services;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.ViewModels;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Views;
using DrataRo.SmartBrowser.DAL.FamilyManagers;
using DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.Services.FilterByProviders;
using DrataRo.SmartBrowser.Mui;
using Prism.Events;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    /// <summary>
    /// Sort &amp; Mark of a whole library from the browser screen: for each category the user picks
    /// a configuration in the Sort &amp; Mark dialog (cancel skips the category), the category's
    /// types are renumbered and their marks written into the library index, which is then saved.
    /// </summary>
    public class SortMarkFamiliesNumberer : ISortMarkFamiliesNumberer
    {
        /// <summary>
        /// Used by the filter provider, each dialog's view model and each renumberer.
        /// </summary>
        private readonly DocumentContainer _document;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IProgressDialogService _progressDialogService;

        /// <summary>
        /// A numberer working on the document with the two dialog services; the aggregator and
        /// executor of the browser are not needed (each dialog gets its own aggregator).
        /// </summary>
        public SortMarkFamiliesNumberer(DocumentContainer document, IEventAggregator eventAggregator, IExecutor<Action> taskExecutor, IMessageDialogService messageDialogService, IProgressDialogService progressDialogService)
        {
            _document = document;
            _messageDialogService = messageDialogService;
            _progressDialogService = progressDialogService;
        }

        /// <summary>
        /// Renumbers the library's types category by category and saves the library when any
        /// mark was written; each category's outcome is reported. Errors are swallowed.
        /// </summary>
        public void Renumber(IRepository<Families> library)
        {
            // An exception anywhere, in a dialog, a provider or Save, ends the whole run with no
            // message. Categories after it are not processed, and nothing is saved if it came
            // before Save.
            try
            {
                // A null library, or a Load that gives null, ends the run before any dialog is
                // shown.
                Families families = library?.Load();
                if (families == null)
                {
                    return;
                }
                bool anyWritten = false;
                // Result blocks until the categories are collected; the loop then handles them one
                // dialog at a time.
                foreach (CategoryNameAndId category in new LibraryCategoriesProvider().CollectCategories(families).Result)
                {
                    List<oFamily> categoryFamilies = families.Family.FindAll(f => f.CategoryID == category.Id);
                    // The parameters found on this category's families feed both the filters and
                    // the dialog's lists.
                    HashSet<ParameterData> parameters = new LibraryParametersProvider().CollectLibraryParameters(categoryFamilies).Result;
                    List<IFilterBy<oType, ParameterData, object>> filters = new AvailableTypeFiltersByParameterDataProvider(_document).Provide(parameters);
                    SBSortMarkConfiguration config = AskConfiguration(category, parameters, filters);
                    // A cancelled dialog, or a chosen configuration with no mark parameter, skips
                    // the category: nothing is written or reported for it.
                    if (config?.MarkParameter == null)
                    {
                        continue;
                    }
                    NumberingResult result = WriteMarks(config.MarkParameter, RenumberCategory(config, categoryFamilies, filters));
                    // Once any category's result answers AnyValid with true, the flag stays true
                    // for the rest of the run.
                    anyWritten |= result.AnyValid();
                    Report(category.Name, config.MarkParameter, result);
                }
                // The library is saved once, after all categories; when no category wrote a mark,
                // the file is left untouched.
                if (anyWritten)
                {
                    library.Save(families);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The marks of the families' types by the configuration; each type knows its family.
        /// </summary>
        private ElementRenumbererResult<ElementAndCalculatedNumber<oType>> RenumberCategory(SBSortMarkConfiguration config, List<oFamily> families, List<IFilterBy<oType, ParameterData, object>> filters)
        {
            var types = new List<oType>();
            foreach (oFamily family in families)
            {
                foreach (oType type in family.Types)
                {
                    // WriteMarks groups by this reference and Report reads the family name from
                    // it, so it has to be set before renumbering.
                    type.Family = family;
                    type.FamilyPath = family.Path;
                    types.Add(type);
                }
            }
            // Each call builds a new renumberer; of the three arguments its constructor keeps only
            // the message service.
            return new LibraryFamiliesRenumberer(_document, _messageDialogService, _progressDialogService).RenumberElements(config, types, filters);
        }

        /// <summary>
        /// Writes each mark into the type's own value of markParameter; a type without that
        /// parameter fails with a message. One result per family.
        /// </summary>
        private NumberingResult WriteMarks(ParameterData markParameter, ElementRenumbererResult<ElementAndCalculatedNumber<oType>> marks)
        {
            var result = new NumberingResult();
            // Types of the same oFamily object land in one FamilyNumberingResult, in their sorted
            // order.
            foreach (var family in marks.MarkedItems.GroupBy(m => m.Element.Family))
            {
                var familyResult = new FamilyNumberingResult { Family = family.Key };
                foreach (ElementAndCalculatedNumber<oType> item in family)
                {
                    // The target is the type's own entry equal to markParameter. A type with no
                    // such entry, or with a null Parameters list, gets no target and fails.
                    ParameterData target = item.Element.Parameters?.Find(p => p.Equals(markParameter));
                    if (target != null)
                    {
                        // This only changes the in-memory value; the library file changes only
                        // when Renumber saves.
                        target.Value = item.CalculatedMark;
                    }
                    familyResult.RenumberedTypes.Add(new TypeNumberingResult
                    {
                        Type = item.Element,
                        Success = target != null,
                        RenumberingMessage = target != null ? null : string.Format(SmartBrowserMui.GetString("messageTypeHasNoParameter", "The type has no parameter {0}."), markParameter.ParameterName)
                    });
                }
                result.RenumberedFamilies.Add(familyResult);
            }
            return result;
        }

        /// <summary>
        /// The Sort &amp; Mark dialog for the category (WPF), as LibraryElements shows it with no
        /// fixed target; null when cancelled.
        /// </summary>
        private SBSortMarkConfiguration AskConfiguration(CategoryNameAndId category, HashSet<ParameterData> parameters, List<IFilterBy<oType, ParameterData, object>> filters)
        {
            // The enum name of the category id is the key, and so also the name of the
            // configuration file. An id with the value of BuiltInCategory.OST_Doors gives
            // "OST_Doors" and OST_Doors.xml.
            string categoryKey = ((BuiltInCategory)category.Id).ToString();
            List<SBSortMarkConfiguration> categoryConfigs = SBSortMarkConfiguration.GetAllConfigurations(categoryKey).Result;
            var readParameters = parameters.Select(x => new DisplayModel<ParameterData>(x.ParameterGUID, x.NameSource, x)).ToList();
            // Only entries that are not family parameters, store strings, are not read-only and
            // have no formula can take a mark.
            List<DisplayModel<ParameterData>> writeParameters = readParameters.FindAll(p => !p.Value.IsFamilyParameter && p.Value.BuiltInStorageType == StorageType.String && !p.Value.isReadOnly && string.IsNullOrWhiteSpace(p.Value.Formula));
            // The "by configuration" target is offered first, and only when some saved
            // configuration has a mark parameter of its own.
            if (categoryConfigs.Any(c => c.MarkParameter != null))
            {
                ParameterData byConfigParam = AdditionalCalculatedParameterDataUtils.ConstructByConfigurationParameterData();
                writeParameters.Insert(0, new DisplayModel<ParameterData>(byConfigParam.ParameterGUID, byConfigParam.NameSource, byConfigParam));
            }
            // Every read parameter can be a mark part; the running number is inserted at the front
            // with isSortMarkNumber set.
            var firstEntries = readParameters.Select(x => new DisplayModel<NumberingPart<ParameterData>>(x.Id, x.Name, new NumberingPart<ParameterData>(x.Value))).ToList();
            ParameterData sortMarkNumber = AdditionalCalculatedParameterDataUtils.ConstructSortMarkNumberParameterData();
            firstEntries.Insert(0, new DisplayModel<NumberingPart<ParameterData>>(sortMarkNumber.ParameterGUID, sortMarkNumber.NameSource, new NumberingPart<ParameterData>(sortMarkNumber, true)));

            IEventAggregator eventAggregator = new EventAggregator();
            var view = new SortMarkMainView(true)
            {
                Title = SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements") + " - " + category.Name
            };
            // The null sort-mark parameter makes the default configuration, used when none is
            // saved, have no mark parameter, so choosing it unchanged skips the category.
            var viewModel = new SortMarkMainViewModel(_document, SBSortMarkConfiguration.ConstructRepositoryManager(categoryKey, eventAggregator, null), eventAggregator, category, null,
                                                      readParameters, firstEntries, new SortMarkWriteToParameterProvider(writeParameters), filters);
            // The view is modal, so CloseView sets DialogResult and ShowDialog returns the view
            // model's result.
            viewModel.Close += view.CloseView;
            view.DataContext = viewModel;
            // Only a true result gives the configuration; false or null gives null.
            return view.ShowDialog() == true ? viewModel.CurrentConfig : null;
        }

        /// <summary>
        /// The count of renumbered types, or the types that failed with their messages.
        /// </summary>
        private void Report(string categoryName, ParameterData markParameter, NumberingResult result)
        {
            List<TypeNumberingResult> types = result.RenumberedFamilies.SelectMany(f => f.RenumberedTypes).ToList();
            string title = SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements");
            List<TypeNumberingResult> failed = types.FindAll(t => !t.Success);
            // When nothing failed, also when the category had no types, the message reports the
            // count, e.g. 12 for 12 marked types.
            if (failed.Count == 0)
            {
                _messageDialogService.ShowOkDialog(title, string.Format(SmartBrowserMui.GetString("messageElementsOfCategoryRenumbered", ""), types.Count, categoryName, markParameter.ParameterName));
                return;
            }
            // Each failed type is one line, "family - type: message", shown as an error.
            _messageDialogService.ShowOkDialog(title, string.Join(Environment.NewLine, failed.Select(t => t.Type.Family?.FamilyName + " - " + t.Type.Name + ": " + t.RenumberingMessage)), MessageDialogResult.Error);
        }
    }
}
