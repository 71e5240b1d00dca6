/*
 * Loads a saved Sort & Mark configuration into editable fields and turns the edits back into a new
 * configuration. Load runs on every RepositoryChangedEvent and copies the configuration into
 * SortParameters, NumberingParts and the numbering and target fields. BuildConfiguration reads
 * those fields and is used both for the toolbar's Save, Save As and Rename events and for OK. The
 * last loaded configuration is kept, so the "by configuration" target can still be resolved when
 * the result is built. OkCommand is re-evaluated by hand wherever the parts or the target change.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DrataRo.Common.Filtering.Interfaces;
using DrataRo.Common.Model;
using DrataRo.CommonControls.UI.GetValueViews;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.Services.FilterByProviders;
using Prism.Events;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.ViewModels
{
    /// <summary>
    /// The Sort &amp; Mark dialog of one category: picks a saved configuration (the repository
    /// toolbar), edits it (sort parameters, mark parts, numbering, target parameter) and returns
    /// it as CurrentConfig when OK closes the dialog. The toolbar's Save, Save As, Rename and
    /// Delete are answered with the configuration being edited.
    /// </summary>
    public class SortMarkMainViewModel : ViewModelBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ParameterData _sortMarkParameter;
        /// <summary>
        /// Stands for "keep the loaded configuration's own MarkParameter". Load and MarkParameter
        /// find it in AvailableWriteParameters with Equals, not by reference.
        /// </summary>
        private readonly ParameterData _byConfigurationParameter = AdditionalCalculatedParameterDataUtils.ConstructByConfigurationParameterData();
        /// <summary>
        /// The configuration last passed to Load. MarkParameter reads its target when "by
        /// configuration" is selected, so that target is carried into every configuration built
        /// afterwards.
        /// </summary>
        private SBSortMarkConfiguration _loadedConfig;
        private string _configurationName;
        private int _startNumber = 1;
        private int _numberDigits = 1;
        private DisplayModel<ParameterData> _selectedReadParameter;
        private DisplayModel<ParameterData> _selectedSortParameter;
        private DisplayModel<NumberingPart<ParameterData>> _selectedFirstEntry;
        private NumberingPart<ParameterData> _selectedNumberingPart;
        private DisplayModel<ParameterData> _selectedWriteParameter;

        /// <summary>
        /// The dialog for the category. sortMarkParameter fixes the target (null lets the user
        /// choose among writeParametersProvider's items); only the read parameters that
        /// availableTypeFilters can read are offered for sorting.
        /// </summary>
        public SortMarkMainViewModel(DocumentContainer document,
                                     RepositoryManager<SBSortMarkConfiguration> repositoryManager,
                                     IEventAggregator eventAggregator,
                                     CategoryNameAndId category,
                                     ParameterData sortMarkParameter,
                                     List<DisplayModel<ParameterData>> availableReadParameters,
                                     List<DisplayModel<NumberingPart<ParameterData>>> availableFirstEntries,
                                     ISimpleListSelectionProvider<ParameterData> writeParametersProvider,
                                     List<IFilterBy<oType, ParameterData, object>> availableTypeFilters)
        {
            RepositoryManager = repositoryManager;
            _eventAggregator = eventAggregator;
            _sortMarkParameter = sortMarkParameter;
            CategoryName = category?.Name;
            // A read parameter is kept only when some filter's FilterBy equals its value, and a
            // null filter list keeps none. LibraryFamiliesRenumberer skips sort parameters that
            // have no filter, so this stops the editor offering sorts that would have no effect.
            AvailableReadParameters = (availableReadParameters ?? new List<DisplayModel<ParameterData>>())
                .FindAll(p => availableTypeFilters?.Any(f => p.Value.Equals(f.FilterBy)) == true);
            AvailableFirstEntries = availableFirstEntries ?? new List<DisplayModel<NumberingPart<ParameterData>>>();
            // The provider's list is used as it is, not copied, so later changes to it show here.
            AvailableWriteParameters = writeParametersProvider?.AvailableItems ?? new List<DisplayModel<ParameterData>>();

            AddSortParameterCommand = new RelayCommand(o => AddSortParameter());
            // With nothing selected, Remove(null) finds no item and the list stays as it is.
            RemoveSortParameterCommand = new RelayCommand(o => SortParameters.Remove(SelectedSortParameter));
            AddNumberingPartCommand = new RelayCommand(o => AddNumberingPart());
            RemoveNumberingPartCommand = new RelayCommand(o => RemoveNumberingPart());
            // CanConfirm depends on NumberingParts and SelectedWriteParameter. Every method here
            // that changes them calls OkCommand.OnCanExecuteChanged, and a new one must do the
            // same.
            OkCommand = new RelayCommand(o => Confirm(), o => CanConfirm());
            CancelCommand = new RelayCommand(o => CloseView(false));

            // The repository publishes the selected configuration through this event, and the
            // editor is refilled from it each time.
            _eventAggregator.GetEvent<RepositoryChangedEvent<SBSortMarkConfiguration>>().Subscribe(Load);
            // Save, Save As and Rename each publish a configuration built from the editor's
            // current values. Delete instead publishes the repository's selected configuration, so
            // unsaved edits play no part in a deletion.
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositorySaveEvent<SBSortMarkConfiguration>>().Publish(BuildConfiguration()));
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositorySaveAsEvent<SBSortMarkConfiguration>>().Publish(BuildConfiguration()));
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositoryRenameEvent<SBSortMarkConfiguration>>().Publish(BuildConfiguration()));
            _eventAggregator.GetEvent<RepositoryDeleteInvokedEvent>().Subscribe(() => _eventAggregator.GetEvent<RepositoryDeleteEvent<SBSortMarkConfiguration>>().Publish(RepositoryManager.CurrentConfig));

            // Selects the first saved configuration, or null when the category has none.
            RepositoryManager.CurrentConfig = RepositoryManager.Configurations.FirstOrDefault();
        }

        #region Properties

        /// <summary>
        /// The saved configurations (the repository toolbar).
        /// </summary>
        public RepositoryManager<SBSortMarkConfiguration> RepositoryManager { get; }

        public string CategoryName { get; }

        /// <summary>
        /// The configuration chosen with OK; null until then.
        /// </summary>
        public SBSortMarkConfiguration CurrentConfig { get; private set; }

        /// <summary>
        /// The name the configuration is saved under.
        /// </summary>
        public string ConfigurationName
        {
            get => _configurationName;
            set => SetProperty(ref _configurationName, value);
        }

        public List<DisplayModel<ParameterData>> AvailableReadParameters { get; }

        public List<DisplayModel<NumberingPart<ParameterData>>> AvailableFirstEntries { get; }

        public List<DisplayModel<ParameterData>> AvailableWriteParameters { get; }

        /// <summary>
        /// The parameters the types are sorted by, the first one first.
        /// </summary>
        public ObservableCollection<DisplayModel<ParameterData>> SortParameters { get; } = new ObservableCollection<DisplayModel<ParameterData>>();

        /// <summary>
        /// The parts of a mark, in order; each part's prefix is edited in place.
        /// </summary>
        public ObservableCollection<NumberingPart<ParameterData>> NumberingParts { get; } = new ObservableCollection<NumberingPart<ParameterData>>();

        public int StartNumber
        {
            get => _startNumber;
            set => SetProperty(ref _startNumber, value);
        }

        public int NumberDigits
        {
            get => _numberDigits;
            set => SetProperty(ref _numberDigits, value);
        }

        /// <summary>
        /// False when the caller fixed the target parameter.
        /// </summary>
        public bool CanChooseWriteParameter => _sortMarkParameter == null;

        public DisplayModel<ParameterData> SelectedReadParameter
        {
            get => _selectedReadParameter;
            set => SetProperty(ref _selectedReadParameter, value);
        }

        public DisplayModel<ParameterData> SelectedSortParameter
        {
            get => _selectedSortParameter;
            set => SetProperty(ref _selectedSortParameter, value);
        }

        public DisplayModel<NumberingPart<ParameterData>> SelectedFirstEntry
        {
            get => _selectedFirstEntry;
            set => SetProperty(ref _selectedFirstEntry, value);
        }

        public NumberingPart<ParameterData> SelectedNumberingPart
        {
            get => _selectedNumberingPart;
            set => SetProperty(ref _selectedNumberingPart, value);
        }

        /// <summary>
        /// The parameter the marks go to.
        /// </summary>
        public DisplayModel<ParameterData> SelectedWriteParameter
        {
            get => _selectedWriteParameter;
            set
            {
                if (SetProperty(ref _selectedWriteParameter, value))
                {
                    // Only a real change, as reported by SetProperty, re-evaluates OK.
                    OkCommand.OnCanExecuteChanged();
                }
            }
        }

        public RelayCommand AddSortParameterCommand { get; }

        public RelayCommand RemoveSortParameterCommand { get; }

        public RelayCommand AddNumberingPartCommand { get; }

        public RelayCommand RemoveNumberingPartCommand { get; }

        /// <summary>
        /// Closes the dialog with the edited configuration; enabled when it has parts and a target.
        /// </summary>
        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }

        #endregion

        #region Private methods

        /// <summary>
        /// Shows the configuration in the editor; a configuration with its own target selects the
        /// "by configuration" entry when it is offered.
        /// </summary>
        private void Load(SBSortMarkConfiguration config)
        {
            _loadedConfig = config;
            ConfigurationName = config?.Name;
            // A null configuration falls back to 1, the same default SBSortMarkConfiguration uses.
            StartNumber = config?.StartNumber ?? 1;
            NumberDigits = config?.NumberDigits ?? 1;
            SortParameters.Clear();
            foreach (ParameterData parameter in config?.SortParameters ?? new List<ParameterData>())
            {
                // A saved sort parameter that AvailableReadParameters doesn't offer is dropped
                // here, so saving after this load removes it from the configuration. Reusing the
                // offered DisplayModel instances lets AddSortParameter's Contains check spot
                // duplicates.
                DisplayModel<ParameterData> item = AvailableReadParameters.Find(p => p.Value.Equals(parameter));
                if (item != null)
                {
                    SortParameters.Add(item);
                }
            }
            NumberingParts.Clear();
            foreach (NumberingPart<ParameterData> part in config?.NumberingParts ?? new List<NumberingPart<ParameterData>>())
            {
                // Parts are copied, so editing a prefix in place leaves the loaded configuration
                // unchanged.
                NumberingParts.Add(new NumberingPart<ParameterData>(part.Value, part.IsSortMarkNumber) { Prefix = part.Prefix });
            }
            // Suppose the configuration targets M. If "by configuration" is offered, that entry
            // wins even when M is also listed; if it isn't offered, M's own entry is selected.
            // With no MarkParameter, the first search is skipped and the second looks for an entry
            // equal to null.
            SelectedWriteParameter = AvailableWriteParameters.Find(p => p.Value.Equals(_byConfigurationParameter) && config?.MarkParameter != null)
                                     ?? AvailableWriteParameters.Find(p => p.Value.Equals(config?.MarkParameter));
            OkCommand.OnCanExecuteChanged();
        }

        private void AddSortParameter()
        {
            // The same entry is never added twice, and nothing happens when no read parameter is
            // selected.
            if (SelectedReadParameter != null && !SortParameters.Contains(SelectedReadParameter))
            {
                SortParameters.Add(SelectedReadParameter);
            }
        }

        private void AddNumberingPart()
        {
            if (SelectedFirstEntry != null)
            {
                // A new part copies only the template's value and its sort-mark flag, so its
                // Prefix starts as "" whatever the template holds.
                NumberingParts.Add(new NumberingPart<ParameterData>(SelectedFirstEntry.Value.Value, SelectedFirstEntry.Value.IsSortMarkNumber));
                OkCommand.OnCanExecuteChanged();
            }
        }

        private void RemoveNumberingPart()
        {
            // With nothing selected, nothing is removed, but OK is still re-evaluated.
            NumberingParts.Remove(SelectedNumberingPart);
            OkCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// The target: the fixed one, else the loaded configuration's own for "by configuration",
        /// else the chosen parameter.
        /// </summary>
        private ParameterData MarkParameter()
        {
            if (_sortMarkParameter != null)
            {
                return _sortMarkParameter;
            }
            // "By configuration" yields the loaded configuration's own target, which is null when
            // nothing was loaded or that configuration had none; in both cases CanConfirm disables
            // OK.
            if (SelectedWriteParameter?.Value?.Equals(_byConfigurationParameter) == true)
            {
                return _loadedConfig?.MarkParameter;
            }
            return SelectedWriteParameter?.Value;
        }

        private SBSortMarkConfiguration BuildConfiguration()
        {
            // A blank name takes the category's name. NumberDigits below 1 becomes 1 (0 → 1),
            // while StartNumber is passed on unchanged, even when it is zero or negative.
            var config = new SBSortMarkConfiguration
            {
                Name = string.IsNullOrWhiteSpace(ConfigurationName) ? CategoryName : ConfigurationName,
                MarkParameter = MarkParameter(),
                StartNumber = StartNumber,
                NumberDigits = NumberDigits < 1 ? 1 : NumberDigits
            };
            config.SortParameters.AddRange(SortParameters.Select(p => p.Value));
            // The part objects are the editor's own, so this configuration and the editor share
            // them from here on.
            config.NumberingParts.AddRange(NumberingParts);
            return config;
        }

        private bool CanConfirm()
        {
            // At least one part is needed, because RenumberElements reports a configuration
            // without parts and marks nothing, and the marks need a target to go to.
            return NumberingParts.Count > 0 && MarkParameter() != null;
        }

        private void Confirm()
        {
            // OK returns a configuration built from the editor, not the saved one, so unsaved
            // edits are used.
            CurrentConfig = BuildConfiguration();
            CloseView(true);
        }

        #endregion
    }
}
