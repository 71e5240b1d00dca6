/*
 * The dialog's view model splits the repository's filters into two observable lists: the tree's
 * levels in order, and the filters not used. ViewLoaded reads the saved configuration and matches
 * each saved TreeFilter to a repository filter by Id, dropping any without a match. The Add,
 * Remove, MoveUp and MoveDown commands edit the two lists through Move and Shift, and OK writes
 * the levels back and closes with true. GetLevels reads the saved configuration on its own, not
 * the lists, and gives the tree a name and a group-name function per level. Both paths load
 * through LoadConfiguration, which turns a failing or empty load into no levels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.Common.Model;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.DAL.FamiliesTreeRepositories;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer
{
    /// <summary>
    /// The tree organizer dialog (BrowserTreeOrganizerWindow): picks the levels the families tree
    /// groups by, in order, from the filters the repository offers, and saves them in the tree
    /// filters configuration. OK closes with true.
    /// </summary>
    public class BrowserTreeOrganizerViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; ViewLoaded and GetLevels each call Load on it anew.
        /// </summary>
        private FilterFactoryDisplayModelRepository _filterRepository;
        /// <summary>
        /// Stays null until ConfigurationRepository is first read or set.
        /// </summary>
        private IRepository<TreeFiltersConfiguration> _configurationRepository;

        /// <summary>
        /// Move only adds an item to one list after removing it from the other, so a move never
        /// leaves an item in both.
        /// </summary>
        private ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>> _availableFilters = new ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>>();
        private ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>> _selectedFilters = new ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>>();
        private DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>> _selectedAvailableFilter;
        /// <summary>
        /// Read by RemoveCommand and by Shift; null makes both do nothing.
        /// </summary>
        private DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>> _selectedLevel;

        #endregion

        #region Properties

        /// <summary>
        /// Where the levels are kept; by default the tree filters configuration file.
        /// </summary>
        public IRepository<TreeFiltersConfiguration> ConfigurationRepository
        {
            // Built on first read only; a repository set before that replaces the default, and no
            // factory is then constructed.
            get => _configurationRepository ?? (_configurationRepository = new TreeFilteringRepositoryFactory().Construct());
            set => _configurationRepository = value;
        }

        /// <summary>
        /// The filters not used as a level.
        /// </summary>
        public ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>> AvailableFilters
        {
            get => _availableFilters;
            set => SetProperty(ref _availableFilters, value);
        }

        /// <summary>
        /// The tree's levels, outermost first.
        /// </summary>
        public ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>> SelectedFilters
        {
            get => _selectedFilters;
            set => SetProperty(ref _selectedFilters, value);
        }

        public DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>> SelectedAvailableFilter
        {
            get => _selectedAvailableFilter;
            set => SetProperty(ref _selectedAvailableFilter, value);
        }

        public DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>> SelectedLevel
        {
            get => _selectedLevel;
            set => SetProperty(ref _selectedLevel, value);
        }

        public RelayCommand AddCommand { get; private set; }
        public RelayCommand RemoveCommand { get; private set; }
        public RelayCommand MoveUpCommand { get; private set; }
        public RelayCommand MoveDownCommand { get; private set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        #endregion

        #region Constructors

        public BrowserTreeOrganizerViewModel(SmartBrowserType browserType, DocumentContainer document, IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor, IMessageDialogService messageDialogService, IProgressDialogService progressDialogService,
            FilterFactoryDisplayModelRepository filterRepository)
        {
            _filterRepository = filterRepository;

            // The added filter goes to the end of the levels, so it becomes the innermost level.
            AddCommand = new RelayCommand(o => Move(SelectedAvailableFilter, AvailableFilters, SelectedFilters));
            // A removed level goes to the end of AvailableFilters, not back to its place in the
            // repository order.
            RemoveCommand = new RelayCommand(o => Move(SelectedLevel, SelectedFilters, AvailableFilters));
            // -1 moves the selected level one step toward the outermost; MoveDown's 1 moves it
            // inward.
            MoveUpCommand = new RelayCommand(o => Shift(-1));
            MoveDownCommand = new RelayCommand(o => Shift(1));
            OkCommand = new RelayCommand(o => ExecuteOkCommand());
            // Nothing is saved; the edited lists stay as they are until the next ViewLoaded
            // rebuilds both from the saved configuration.
            CancelCommand = new RelayCommand(o => CloseView(false));
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the saved levels and the filters left over.
        /// </summary>
        public override void ViewLoaded()
        {
            var filters = _filterRepository.Load();
            // Keeps the saved order, outermost first. If the saved levels are A, X and B and the
            // repository has no X, the levels shown are A and B.
            var levels = LoadConfiguration().TreeFilters
                .Select(t => filters.FirstOrDefault(f => f.Id == t.FactoryId))
                .Where(f => f != null)
                .ToList();
            SelectedFilters = new ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>>(levels);
            // Levels are taken from the same loaded list, so Contains finds them even by
            // reference. The rest keep repository order.
            AvailableFilters = new ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>>(filters.Where(f => !levels.Contains(f)));
        }

        /// <summary>
        /// The saved levels, outermost first, each with its name and the group name it gives a
        /// family; levels of filters the repository does not offer are skipped.
        /// </summary>
        public List<KeyValuePair<string, Func<oFamily, string>>> GetLevels()
        {
            // Filters are reloaded on each call, so a level whose filter is no longer offered is
            // skipped here too.
            var filters = _filterRepository.Load();
            var levels = new List<KeyValuePair<string, Func<oFamily, string>>>();
            foreach (var treeFilter in LoadConfiguration().TreeFilters)
            {
                var filter = filters.FirstOrDefault(f => f.Id == treeFilter.FactoryId);
                if (filter != null)
                {
                    // Construct turns the saved TreeFilter into the function that gives a family's
                    // group name at this level.
                    levels.Add(new KeyValuePair<string, Func<oFamily, string>>(filter.Name, filter.Value.Construct(treeFilter)));
                }
            }
            return levels;
        }

        #endregion

        #region Private methods

        private TreeFiltersConfiguration LoadConfiguration()
        {
            TreeFiltersConfiguration configuration = null;
            // Any exception from Load is swallowed, so a missing or unreadable configuration means
            // no levels rather than an error.
            try
            {
                configuration = ConfigurationRepository.Load();
            }
            catch
            {
                // ignored: no levels
            }
            configuration = configuration ?? new TreeFiltersConfiguration();
            // Callers enumerate TreeFilters directly, so a null list is replaced with an empty
            // one.
            configuration.TreeFilters = configuration.TreeFilters ?? new List<TreeFilter>();
            return configuration;
        }

        private void Move(DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>> item,
            ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>> from,
            ObservableCollection<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>> to)
        {
            // Remove both checks membership and takes the item out. Nothing selected, or an item
            // not in the source list, leaves both lists unchanged.
            if (item == null || !from.Remove(item))
            {
                return;
            }

            to.Add(item);
        }

        private void Shift(int step)
        {
            // A null SelectedLevel gives index -1, so nothing moves.
            int index = SelectedFilters.IndexOf(SelectedLevel);
            int newIndex = index + step;
            // With three levels, the outermost (index 0) moved up gives -1 and is ignored. Index 1
            // moved down gives 2 and becomes the innermost.
            if (index < 0 || newIndex < 0 || newIndex >= SelectedFilters.Count)
            {
                return;
            }

            SelectedFilters.Move(index, newIndex);
        }

        private void ExecuteOkCommand()
        {
            // Each level is saved with its filter's Id and the same FilterSource. The list order
            // is the order GetLevels later reads back as outermost first.
            var configuration = new TreeFiltersConfiguration
            {
                TreeFilters = SelectedFilters.Select(f => new TreeFilter(f.Id, FilterSource.InfernalRevitColumn)).ToList()
            };
            // If Save throws, CloseView is not reached and the dialog stays open.
            ConfigurationRepository.Save(configuration);
            CloseView(true);
        }

        #endregion
    }
}
