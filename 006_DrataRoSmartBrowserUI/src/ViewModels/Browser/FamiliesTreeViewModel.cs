/*
 * Shows the opened library's families as a tree. SetFamilies keeps the families, and BuildTree
 * asks the organizer view model for the saved levels. The tree searcher factory groups the
 * families by the level functions, and the result is turned into FamilyTreeNodeViewModel objects.
 * The root node itself is not shown; its children become Nodes. OrganizeCommand opens the
 * organizer dialog on the same organizer view model and rebuilds only when it closes with true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using DrataRo.SmartBrowser.UI.Views.FamiliesBrowses;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// The opened library's families as a tree (FamiliesTreeView), grouped by the levels chosen in
    /// the tree organizer.
    /// </summary>
    public class FamiliesTreeViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Asked for a new searcher on every BuildTree, built from that moment's level functions.
        /// </summary>
        private FilterTreeSearcherFactory<oFamily> _treeSearcherFactory;

        /// <summary>
        /// Kept so BuildTree can regroup the same families after the levels change, without
        /// reopening the library.
        /// </summary>
        private List<oFamily> _families = new List<oFamily>();
        private ObservableCollection<object> _nodes = new ObservableCollection<object>();
        private List<string> _levelNames = new List<string>();

        #endregion

        #region Properties

        /// <summary>
        /// The organizer dialog's view model, which keeps the levels.
        /// </summary>
        public BrowserTreeOrganizerViewModel OrganizerVm { get; private set; }

        /// <summary>
        /// The outermost groups, or the families when no level is chosen.
        /// </summary>
        public ObservableCollection<object> Nodes
        {
            get => _nodes;
            private set => SetProperty(ref _nodes, value);
        }

        /// <summary>
        /// The names of the levels, outermost first.
        /// </summary>
        public List<string> LevelNames
        {
            get => _levelNames;
            private set => SetProperty(ref _levelNames, value);
        }

        public RelayCommand OrganizeCommand { get; private set; }

        #endregion

        #region Constructors

        public FamiliesTreeViewModel(SmartBrowserType browserType, DocumentContainer document, IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor, IMessageDialogService messageDialogService, IProgressDialogService progressDialogService,
            BrowserTreeOrganizerViewModel organizerVm, FilterTreeSearcherFactory<oFamily> treeSearcherFactory)
        {
            OrganizerVm = organizerVm;
            _treeSearcherFactory = treeSearcherFactory;

            OrganizeCommand = new RelayCommand(o => ExecuteOrganizeCommand());
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the families of a newly opened library.
        /// </summary>
        public void SetFamilies(List<oFamily> families)
        {
            _families = families ?? new List<oFamily>();
            BuildTree();
        }

        /// <summary>
        /// Groups the families by the saved levels.
        /// </summary>
        public void BuildTree()
        {
            // GetLevels rereads the saved configuration, so levels saved by the organizer's OK
            // take effect here.
            var levels = OrganizerVm.GetLevels();
            // Same order as the level functions passed to the searcher, so LevelNames[i] names the
            // tree's depth i.
            LevelNames = levels.Select(l => l.Key).ToList();

            FilterTreeNode<oFamily> root = _treeSearcherFactory.Construct(levels.Select(l => l.Value).ToList()).Search(_families);
            // The root's name and count are dropped; only its sub-groups and families reach the
            // view.
            Nodes = ToNodeViewModel(root).Children;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Recursive, one call per group, so the view model tree has as many group levels as the
        /// searcher's result.
        /// </summary>
        private FamilyTreeNodeViewModel ToNodeViewModel(FilterTreeNode<oFamily> node)
        {
            var nodeVm = new FamilyTreeNodeViewModel { Name = node.Name, Count = node.Count };
            // Sub-groups are added before families, which is the order Children promises.
            foreach (var child in node.Nodes)
            {
                nodeVm.Children.Add(ToNodeViewModel(child));
            }
            foreach (var family in node.Items)
            {
                nodeVm.Children.Add(family);
            }
            return nodeVm;
        }

        private void ExecuteOrganizeCommand()
        {
            // ShowDialog returns a nullable bool; only true rebuilds, while Cancel or closing the
            // window leaves the tree as it was.
            if (new BrowserTreeOrganizerWindow(OrganizerVm).ShowDialog() == true)
            {
                BuildTree();
            }
        }

        #endregion
    }
}
