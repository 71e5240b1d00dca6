/*
 * Runs sort-and-mark numbering for library family types shown in a Windows Forms grid.
 * RenumberLibraryElements reads the grid's DataTable and gathers the category's parameters from
 * its first row, plus two calculated ones. It then opens a modal dialog where the user picks or
 * edits a stored configuration. On confirmation it collects the types to number from the grid
 * selection, lets LibraryFamiliesRenumberer compute the marks, and hands them to MarkSetter.
 * MarkSetter writes each mark into the grid row that holds that type, family by family, behind a
 * cancellable progress dialog. ShowReport then uses the NumberingResult that MarkSetter builds to
 * show either a single success message or a per-family report of failures.
 */
using DrataRo.BimCore.Enums;
using DrataRo.CommonControls.DTO;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.Common.Model;
using DrataRo.ElementExtentions;
using DrataRo.Revit.SmartBrowser.Interfaces;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Services;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.ViewModels;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Views;
using DrataRo.SmartBrowser.DAL;
using DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.Services.FilterByProviders;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using Autodesk.Revit.DB;
using Prism.Events;
using DrataRo.Revit.SmartBrowser;
using DrataRo.Revit.SmartBrowser.LoggerUtilities;
using DrataRo.Revit.SmartBrowser.ModifyManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DrataRo.BimCore.Parameters.Enum;
using DrataRo.Common.Filtering.Interfaces;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Utilities;
using DataGridView = System.Windows.Forms.DataGridView;
using IProgressDialogService = DrataRo.CommonControls.UI.Progress.IProgressDialogService;
using ISimpleListSelectionProvider = DrataRo.CommonControls.UI.GetValueViews.ISimpleListSelectionProvider<DrataRo.SmartBrowser.Models.FamilyLibrary.ParameterData>;
using ProgressDialogService = DrataRo.CommonControls.UI.Progress.ProgressDialogService;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    /// <summary>
    /// Entry object for library renumbering. DocH, MessageDialogService and ProgressDialogService
    /// must be set before RenumberLibraryElements runs, since ElementRenumberer stays null without
    /// them and the progress service is called at the end of that method.
    /// </summary>
    public class LibraryElements : ILibraryElements
    {
        #region Fields
        public DocumentContainer _docH;
        public IMessageDialogService _messageDialogService;
        IProgressDialogService _progressDialogService;
        private LibraryFamiliesRenumberer _elementRenumberer;
        private IFamiliesXmlLibraryRepositoryFactory _repositoryFactory;
        #endregion

        #region Properties
        public DocumentContainer DocH { get => _docH; set => _docH = value; }
        public IMessageDialogService MessageDialogService { get => _messageDialogService; set => _messageDialogService = value; }
        public IProgressDialogService ProgressDialogService { set => _progressDialogService = value; }

        /// <summary>
        /// Built on first read once DocH and both dialog services are set, then cached. Until then
        /// it returns null, and later changes to DocH or the services do not reach the cached
        /// instance.
        /// </summary>
        public LibraryFamiliesRenumberer ElementRenumberer
        {
            get
            {
                if (_elementRenumberer == null &&
                    DocH != null &&
                    _messageDialogService != null &&
                    _progressDialogService != null)
                {
                    _elementRenumberer = new LibraryFamiliesRenumberer(DocH, _messageDialogService, _progressDialogService);
                }
                return _elementRenumberer;
            }
        }

        /// <summary>
        /// Through ILibraryElements the progress service can also be read, while the public
        /// class-level property is write-only.
        /// </summary>
        IProgressDialogService ILibraryElements.ProgressDialogService { get => _progressDialogService; set => _progressDialogService = value; }
        private IFamiliesXmlLibraryRepositoryFactory RepositoryFactory { set => _repositoryFactory = value; }

        #endregion

        /// <summary>
        /// One MarkSetter serves every call; RenumberLibraryElements reassigns its grid and
        /// progress service just before each write.
        /// </summary>
        IMarkSetter _markSetter = new MarkSetter();
        ILibraryCategoriesProvider _libraryCategoriesProvider = new LibraryCategoriesProvider();
        ILibraryParametersProvider _libraryParametersProvider = new LibraryParametersProvider();

        public LibraryElements()
        {
            _repositoryFactory = new FamiliesXmlLibraryRepositoryFactory();
        }

        /// <summary>
        /// Nothing is written unless the user confirms the dialog with a current configuration and
        /// the renumberer returns at least one marked item.
        /// </summary>
        public async System.Threading.Tasks.Task RenumberLibraryElements(ParameterData sortMarkParameter, FamilyTypeInfo familyTypeInfo, DataGridView dataGridView)
        {
            try
            {
                // The pattern fails when familyTypeInfo is null or its CategoryId holds no int;
                // the method then only hides the progress dialog.
                if (familyTypeInfo?.CategoryId is int categoryId)
                {
                    DataTable sourceTable = (DataTable)dataGridView.DataSource;
                    if (sourceTable != null)
                    {
                        CategoryNameAndId selectedCategory = new CategoryNameAndId(familyTypeInfo?.CategoryName, categoryId);
                        // The category id is cast to BuiltInCategory, and its enum name keys both
                        // the stored configurations and the repository manager. An id with no
                        // matching enum member gives its number as text instead.
                        BuiltInCategory bic = (BuiltInCategory)categoryId;
                        List<SortMarkConfiguration.SBSortMarkConfiguration> categoryConfigs = await SortMarkConfiguration.SBSortMarkConfiguration.GetAllConfigurations(bic.ToString());
                        HashSet<ParameterData> libraryParameters = await CollectLibraryParameters(sourceTable, categoryId);
                        // A successful collection holds at least the two calculated parameters, so
                        // this check mainly stops the flow when collection failed before adding
                        // them.
                        if (!CollectionUtils.IsNullOrEmpty(libraryParameters))
                        {
                            List<DisplayModel<ParameterData>> AvailableReadParameters = new List<DisplayModel<ParameterData>>(libraryParameters.Select(x => new DisplayModel<ParameterData>(x.ParameterGUID, x.NameSource, x)));
                            // Write targets are limited to type-level string parameters that are
                            // not read-only and have no formula, while every collected parameter
                            // stays available for reading.
                            List<DisplayModel<ParameterData>> AvailableWriteParameters = AvailableReadParameters.FindAll(p => !p.Value.IsFamilyParameter && p.Value.BuiltInStorageType == StorageType.String && !p.Value.isReadOnly && string.IsNullOrWhiteSpace(p.Value.Formula));
                            ParameterData byConfigParam = null;
                            // The "by configuration" target is offered, at the top of the list,
                            // only when some stored configuration for this category names a mark
                            // parameter.
                            if (categoryConfigs.Any(c => c.MarkParameter != null))
                            {
                                byConfigParam = AdditionalCalculatedParameterDataUtils.ConstructByConfigurationParameterData();
                                AvailableWriteParameters.Insert(0, new DisplayModel<ParameterData>(byConfigParam.ParameterGUID, byConfigParam.NameSource, byConfigParam));
                            }
                            ISimpleListSelectionProvider availableWriteParametersProvider = new SortMarkWriteToParameterProvider(AvailableWriteParameters);
                            // When the caller already fixes the mark parameter, the "by
                            // configuration" choice is removed from the provider's items.
                            if (sortMarkParameter != null)
                            {
                                if (byConfigParam != null)
                                {
                                    availableWriteParametersProvider.AvailableItems.RemoveAll(x => x.Value.Equals(byConfigParam));
                                }
                            }
                                // A numbering part can start from any library parameter. The
                                // calculated sort-mark number goes to index 0 and, unlike the
                                // others, is built with the extra true flag.
                                List<DisplayModel<NumberingPart<ParameterData>>> availableFirstEntries = new List<DisplayModel<NumberingPart<ParameterData>>>(libraryParameters.Select(x => new DisplayModel<NumberingPart<ParameterData>>(x.ParameterGUID, x.NameSource, new NumberingPart<ParameterData>(x))));
                                ParameterData sortMarkNubmerParameter = AdditionalCalculatedParameterDataUtils.ConstructSortMarkNumberParameterData();
                                availableFirstEntries.Insert(0, new DisplayModel<NumberingPart<ParameterData>>(sortMarkNubmerParameter.ParameterGUID, sortMarkNubmerParameter.NameSource, new NumberingPart<ParameterData>(sortMarkNubmerParameter, true)));
                                // A new aggregator is made per call and shared only by the
                                // repository manager and the view model, so their events stay
                                // within this dialog session.
                                IEventAggregator eventAggregator = new EventAggregator();
                                RepositoryManager<SBSortMarkConfiguration> editManager = SortMarkConfiguration.SBSortMarkConfiguration.ConstructRepositoryManager(bic.ToString(), eventAggregator, sortMarkParameter);

                                SortMarkMainView sortAndMarkView = new SortMarkMainView(true);
                                sortAndMarkView.Title = SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements");
                                // The same filter list goes to the dialog and later to
                                // RenumberElements, so numbering uses the filters the dialog was
                                // built with.
                                List<IFilterBy<oType, ParameterData, object>> availableTypeFilters = new AvailableTypeFiltersByParameterDataProvider(DocH).Provide(libraryParameters);
                                SortMarkMainViewModel sortMarkMainViewModel = new SortMarkMainViewModel(_docH, editManager, eventAggregator, selectedCategory, sortMarkParameter, AvailableReadParameters, availableFirstEntries, availableWriteParametersProvider, availableTypeFilters);
                                // Lets the view model close the window it is bound to.
                                sortMarkMainViewModel.Close += sortAndMarkView.CloseView;
                                sortAndMarkView.DataContext = sortMarkMainViewModel;
                                // ShowDialog returns a nullable bool. Only an explicit true
                                // continues; false or null ends the flow with nothing written.
                                if (sortAndMarkView.ShowDialog() == true)
                                {
                                    SortMarkConfiguration.SBSortMarkConfiguration config = sortMarkMainViewModel.CurrentConfig;
                                    if (config != null)
                                    {
                                        // Types are gathered after the dialog closes, from the
                                        // grid selection at that moment.
                                        List<oType> allTypes = CollectoTypes(sourceTable, categoryId, dataGridView);
                                        var orderedTypes = ElementRenumberer.RenumberElements(config, allTypes, availableTypeFilters);
                                        // orderedTypes may be null or hold no marked items, in
                                        // which case no mark is written and no report is shown.
                                        if (!CollectionUtils.IsNullOrEmptyIList(orderedTypes?.MarkedItems) && _markSetter != null)
                                        {
                                            _markSetter.DataGridView = dataGridView;
                                            _markSetter.ProgressDialogService = _progressDialogService;
                                            NumberingResult result = _markSetter.WriteCalculatedMarks(config.MarkParameter, orderedTypes);
                                            // WriteCalculatedMarks can return on user cancel
                                            // without hiding the progress window, so it is hidden
                                            // here before the report opens.
                                            _progressDialogService.Hide();
                                            ShowReport(selectedCategory.Name, config.MarkParameter, result);
                                        }
                                    }
                                }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception in the flow, including ones from the dialogs and the renumberer,
                // ends in this error dialog showing the exception message.
                _messageDialogService?.ShowOkDialog(SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements"), string.Format(SmartBrowserMui.GetString("messageUnexpectedError", "An unexpected error occurred: {0}"), ex.Message), MessageDialogResult.Error);
            }
            // Reached after success, after each early exit and after a caught error, so the
            // progress window is hidden in all these cases.
            _progressDialogService.Hide();
        }

        /// <summary>
        /// Parameters come only from the first grid row of the category: its family parameters and
        /// its type's parameters. They are merged into a set, so entries equal under
        /// ParameterData's equality appear once.
        /// </summary>
        private async System.Threading.Tasks.Task<HashSet<ParameterData>> CollectLibraryParameters(DataTable dataTable, int categoryId)
        {
            HashSet<ParameterData> libraryParameters = new HashSet<ParameterData>();
            try
            {
                DataRow rowForCategory = dataTable.AsEnumerable().Where(w => w.Field<FamilyTypeInfo>(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo).CategoryId == categoryId).FirstOrDefault();
                if (rowForCategory != null)
                {
                    foreach (ParameterData paramData in (List<ParameterData>)rowForCategory[SBGlobalConstants.ColumnName_AGAFamilyParameters])
                    {
                        libraryParameters.Add(paramData);
                    }
                    foreach (ParameterData paramData in ((oType)rowForCategory[SBGlobalConstants.ColumnName_AGAoType]).Parameters)
                    {
                        libraryParameters.Add(paramData);
                    }
                }
                // The calculated family-name and type-name parameters are added even when no row
                // matches the category, so a call that does not fail yields at least these two.
                libraryParameters.Add(AdditionalCalculatedParameterDataUtils.ConstructCalculatedFamilyNameParameterData());
                libraryParameters.Add(AdditionalCalculatedParameterDataUtils.ConstructCalculatedTypeNameParameterData());
                // The set is rebuilt from a sequence ordered by Source, then by ParameterName
                // through an alphanumeric comparer.
                libraryParameters = new HashSet<ParameterData>(libraryParameters.OrderBy(x => x.Source).ThenBy(x => x.ParameterName, new Utilities.Comparers.AlphanumComparatorFast<string>(false)));

            }
            catch (Exception ex) { }
            // An exception above is swallowed, and the set is returned as gathered up to that
            // point: possibly empty, or not yet rebuilt in sorted form.
            return libraryParameters;
        }
        /// <summary>
        /// Returns the types to number for the category, each prepared by CreateRowTypeFromRow so
        /// that it carries its family's name, parameters and path.
        /// </summary>
        private List<oType> CollectoTypes(DataTable dataTable, int categoryId, DataGridView dataGridView)
        {
            List<oType> types = new List<oType>();
            try
            {
                // Each selected cell maps to its row and then to the row's type. Distinct makes
                // several cells in one row count once.
                List<oType> selectedTypes = dataGridView.SelectedCells.
                                        Cast<DataGridViewCell>().
                                        Select(cell => cell.OwningRow).
                                        Select(s => (oType)s.Cells[SBGlobalConstants.ColumnName_AGAoType].Value).
                                        Distinct().
                                        ToList();
                // With zero or one distinct selected type, every row of the category is taken.
                // With two or more, only the rows of those types are taken, so a type name shared
                // by two families takes only the selected family's row. For example, one selected
                // cell numbers the whole category, while cells in rows "A" and "B" number just
                // those two types.
                types =
                    (from DataRow r in dataTable.AsEnumerable().Where(w => w.Field<FamilyTypeInfo>(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo).CategoryId == categoryId &&
                                                                        ((selectedTypes?.Count ?? 0) <= 1 || selectedTypes.Contains((oType)w[SBGlobalConstants.ColumnName_AGAoType])))
                     select CreateRowTypeFromRow(r)).ToList();

            }
            catch (Exception ex)
            {
                // On failure an error dialog is shown and the empty list is returned, because
                // types is only assigned once the whole query has completed.
                _messageDialogService?.ShowOkDialog(SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements"), string.Format(SmartBrowserMui.GetString("messageUnexpectedError", "An unexpected error occurred: {0}"), ex.Message), MessageDialogResult.Error);
            }
            return types;
        }

        /// <summary>
        /// Sets FamilyPath and a new oFamily on the type read from the row, using the row's family
        /// name, family-parameter list and full path. MarkSetter later groups the types by that
        /// Family.Path.
        /// </summary>
        private oType CreateRowTypeFromRow(DataRow databaseRow)
        {
            oType typeFromRow = (oType)databaseRow[SBGlobalConstants.ColumnName_AGAoType];
            typeFromRow.FamilyPath = databaseRow[SBGlobalConstants.ColumnName_FullPath].ToString();
            typeFromRow.Family = new oFamily()
            {
                FamilyName = databaseRow[SBGlobalConstants.ColumnName_FamilyName].ToString(),
                FamilyParameters = (List<ParameterData>)databaseRow[SBGlobalConstants.ColumnName_AGAFamilyParameters],
                Path = databaseRow[SBGlobalConstants.ColumnName_FullPath].ToString()
            };
            return typeFromRow;
        }

        /// <summary>
        /// Shows a single message when every type of every family succeeded. Otherwise it opens a
        /// report listing each family that has a message or fails IsValid, with one item for the
        /// family message and one for each failed type.
        /// </summary>
        private void ShowReport(string categoryName, ParameterData markParameter, NumberingResult numberingFamiliesResult)
        {
            // All is true for an empty list, so a result with no families takes the success
            // branch.
            if (numberingFamiliesResult.RenumberedFamilies.All(x => x.RenumberedTypes.All(t => t.Success)))
            {
                _messageDialogService.ShowOkDialog(SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements"), string.Format(SmartBrowserMui.GetString("messageElementsOfCategoryRenumbered", ""), numberingFamiliesResult.RenumberedFamilies.Count, categoryName, markParameter.ParameterName), MessageDialogResult.Ok);
                return;
            }
            else
            {
                // Families that fail IsValid count as failed, and the report's succeeded count is
                // the total minus these.
                List<FamilyNumberingResult> failed = numberingFamiliesResult.RenumberedFamilies.FindAll(x => !x.IsValid());

                List<CommonControls.UI.ReportViews.SimpleReportItemViewModel> reportItems = new List<CommonControls.UI.ReportViews.SimpleReportItemViewModel>();
                foreach (FamilyNumberingResult family in numberingFamiliesResult.RenumberedFamilies)
                {
                    if (!string.IsNullOrWhiteSpace(family.RenumberingMessage) || !family.IsValid())
                    {
                        // Reference text shared by all items of one family: the family name, a
                        // dash, then the family's path.
                        string currentRowReference = family.Family.FamilyName + " - " + family.Family.Path;
                        if (!string.IsNullOrWhiteSpace(family.RenumberingMessage))
                        {
                            reportItems.Add(new CommonControls.UI.ReportViews.SimpleReportItemViewModel(currentRowReference, family.Family.FamilyName, family.RenumberingMessage));
                        }

                        if (!family.IsValid())
                        {
                            foreach (TypeNumberingResult type in family.RenumberedTypes)
                            {
                                // Failed types without a Type object are left out of the report.
                                if (!type.Success && type.Type != null)
                                {
                                    reportItems.Add(new CommonControls.UI.ReportViews.SimpleReportItemViewModel(currentRowReference, type.Type.Name, type.RenumberingMessage));
                                }
                            }
                        }
                    }
                }

                CommonControls.UI.ReportViews.ProcessedElementsWithWarningsReportView reportView = new CommonControls.UI.ReportViews.ProcessedElementsWithWarningsReportView();
                reportView.Title = SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements");
                // Counts follow from the result; for example, 10 families with 2 failing show 10
                // total, 8 succeeded and 2 failed.
                CommonControls.UI.ReportViews.ProcessedElementsWithWarningsReportViewModel reportModel = new CommonControls.UI.ReportViews.ProcessedElementsWithWarningsReportViewModel(SmartBrowserMui.GetString("labelFamiliesRenumberingResult", "Families renumbering result"), null, null, null,
                 numberingFamiliesResult.RenumberedFamilies.Count,
                 numberingFamiliesResult.RenumberedFamilies.Count - failed.Count,
                 failed.Count, SmartBrowserMui.GetString("comboBoxItemSearchFamilyName", "Family Name"), reportItems);
                reportView.DataContext = reportModel;
                reportView.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Writes calculated marks into the grid cells of the mark parameter's column. It needs
    /// DataGridView set, and creates its own progress service when none was given.
    /// </summary>
    public class MarkSetter : IMarkSetter
    {
        DataGridView _dataGridView;
        IProgressDialogService _progressDialogService;
        public DataGridView DataGridView { get => _dataGridView; set => _dataGridView = value; }
        public IProgressDialogService ProgressDialogService { get => _progressDialogService; set => _progressDialogService = value; }

        /// <summary>
        /// Groups marked items by family path, with items that have no family under the empty path,
        /// and handles one group per progress step. For example, 12 types in 3 family files give 3
        /// steps, shown as 1/3, 2/3 and 3/3.
        /// </summary>
        public NumberingResult WriteCalculatedMarks(ParameterData markParameter, ElementRenumbererResult<ElementAndCalculatedNumber<oType>> calculatedMarksResult)
        {
            NumberingResult result = new NumberingResult();
            // Without a grid nothing can be written, so an empty result is returned.
            if (_dataGridView == null)
            {
                return result;
            }
            if (_progressDialogService == null)
            {
                _progressDialogService = new ProgressDialogService();
            }
            try
            {
                var calculatedMarkGroupedByFamilies = calculatedMarksResult.MarkedItems.GroupBy(x => x.Element.Family?.Path ?? "");
                int familiesCounter = 0;
                int familiesCount = calculatedMarkGroupedByFamilies.Count();
                _progressDialogService.Show(SmartBrowserMui.GetString("labelNumberingElements", "Numbering Elements"), true);
                _progressDialogService.ProgressInit(familiesCount);
                _progressDialogService.ShowCancelButton();
                foreach (var family in calculatedMarkGroupedByFamilies)
                {
                    FamilyNumberingResult renumberFamilyResult = new FamilyNumberingResult()
                    {
                        Family = family.FirstOrDefault()?.Element?.Family
                    };
                    // On cancel the partial result is returned at once: the current family is not
                    // added, and the progress window is left for the caller to hide.
                    if (_progressDialogService.WasTerminatedByUser())
                    {
                        return result;
                    }
                    _progressDialogService.SetComment(string.Format("{0}/{1}", ++familiesCounter, familiesCount));
                    try
                    {
                        renumberFamilyResult.RenumberedTypes = SetMarkValue(markParameter, family.ToList());
                    }
                    catch (Exception ex)
                    {
                        // An exception for one family is kept as that family's message, and the
                        // loop moves on to the next family.
                        renumberFamilyResult.RenumberingMessage = ex.Message;
                    }
                    result.RenumberedFamilies.Add(renumberFamilyResult);
                    _progressDialogService.ProgressNext();
                }
            }
            catch (Exception ex) { }
            // Any exception outside the per-family handling is swallowed, so the result so far is
            // returned after the progress window is hidden.
            _progressDialogService.Hide();
            return result;
        }

        /// <summary>
        /// Returns one TypeNumberingResult per input type, in input order. Each is added before its
        /// write is tried, so failed types still appear in the result.
        /// </summary>
        private List<TypeNumberingResult> SetMarkValue(ParameterData markParameter, List<ElementAndCalculatedNumber<oType>> typesWithResult)
        {
            List<TypeNumberingResult> result = new List<TypeNumberingResult>();
            try
            {
                foreach (var typeWithResult in typesWithResult)
                {
                    string typeName = typeWithResult.Element.Name;
                    TypeNumberingResult numberingResult = new TypeNumberingResult() { Type = typeWithResult.Element };
                    result.Add(numberingResult);
                    try
                    {
                        // The grid row is the one holding this very type object, so a type name
                        // shared by two families marks each family's own row.
                        DataGridViewRow rowForType = _dataGridView.Rows.Cast<DataGridViewRow>().Where(w => w.Cells[SBGlobalConstants.ColumnName_AGAoType].Value == typeWithResult.Element).
                                   FirstOrDefault();
                        // When no grid row holds this type, the write is skipped, Success is left
                        // unset and no message is recorded.
                        if (rowForType != null)
                        {
                            // The cell is found by using the mark parameter's name as the column
                            // name. An exception here, such as a missing column, becomes this
                            // type's message.
                            rowForType.Cells[markParameter.ParameterName].Value = typeWithResult.CalculatedMark;
                            numberingResult.Success = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        numberingResult.RenumberingMessage = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-type handling are only logged, and a failure while
                // logging is ignored, so the results gathered so far are still returned.
                try
                {
                    LoggingUtilities.WriteToLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), "", "", ex.Message));
                }
                catch (Exception e)
                {
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Holds the per-family outcomes of one WriteCalculatedMarks call.
    /// </summary>
    public class NumberingResult
    {
        /// <summary>
        /// True when at least one type in any family was written successfully.
        /// </summary>
        public bool AnyValid()
        {
            return RenumberedFamilies.Any(x => x.RenumberedTypes.Any(t => t.Success));
        }
        public List<FamilyNumberingResult> RenumberedFamilies { get; set; } = new List<FamilyNumberingResult>();
    }
}
