/*
 * A WPF window that keeps a category browser view model's selected family types in step with a
 * list box and a multi-select tree view, and lets the user drag the first selected type out as a
 * file drop. Tree selection changes rebind the window's DataContext to the clicked tree's view
 * model, and mouse-button release pushes node selection into it. List focus and selection events
 * then edit that view model's SelectedTypes. Pressing the left button records a start point, and
 * moving past the system drag threshold starts a blocking drag. IsClosed becomes true once the
 * window has closed.
 */
using DrataRo.Revit.Extentions.Forms.Moddles.ViewModels;
using DrataRo.Utilities;
using DrataRo.Wpf.UI.Controls.TreeViews;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrataRo.Revit.Extentions.Forms.Moddles
{
    /// <summary>
    /// Interaction logic for CategoryBrowserView.xaml
    /// </summary>
    public partial class CategoryBrowserView : Window
    {
        #region ctors

        public CategoryBrowserView()
        {
            InitializeComponent();
        }

        #endregion ctors

        #region props

        /// <summary>
        /// Indicates whether the view is closed or not.
        /// </summary>
        public bool IsClosed { get; private set; }

        #endregion props

        #region methods

        /// <summary>
        /// Clears both the view model's and the list's selection unless the list has more than one
        /// item and either selection is null or both counts match. For example, with 3 items, 2
        /// types in the view model and 1 selected row, the counts differ and both are cleared. A
        /// list of 0 or 1 item is always cleared. Any exception is swallowed.
        /// </summary>
        private void Selector_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bool keepSelection = false;
                if (lvFamilies.Items.Count > 1)
                {
                    if ((DataContext as CategoryBrowserVM)?.SelectedTypes == null || lvFamilies.SelectedItems == null)
                    {
                        keepSelection = true;
                    }
                    else
                    {
                        var contextCount = (DataContext as CategoryBrowserVM)?.SelectedTypes.Count;
                        var viewCount = lvFamilies.SelectedItems?.Count;
                        if (contextCount == viewCount)
                            keepSelection = true;
                    }
                }
                if (!keepSelection)
                {
                    (DataContext as CategoryBrowserVM)?.SelectedTypes?.Clear();
                    lvFamilies.SelectedItems?.Clear();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Translates each selection change into SelectedTypes. The removed-only and replace cases
        /// assign a new collection, while the added-only case may edit the existing one in place.
        /// Exceptions are swallowed.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (DataContext is CategoryBrowserVM vm)
                {
                    // Items were only removed. If some remain selected, the list's selection is
                    // copied; if none remain but the list holds exactly one item, that item is
                    // kept as the selection; otherwise the selection is emptied.
                    if (!CollectionUtils.IsNullOrEmptyIList(e.RemovedItems) && CollectionUtils.IsNullOrEmptyIList(e.AddedItems))
                    {
                        if (lvFamilies.SelectedItems.Count > 0)
                        {
                            vm.SelectedTypes = new ObservableCollection<FamilyTypeVM>(
                            lvFamilies.SelectedItems.Cast<FamilyTypeVM>().ToList());
                        }
                        else if (lvFamilies.Items.Count == 1)
                        {
                            vm.SelectedTypes = new ObservableCollection<FamilyTypeVM>(
                            lvFamilies.Items.Cast<FamilyTypeVM>().ToList());
                        }
                        else
                        {
                            vm.SelectedTypes = new ObservableCollection<FamilyTypeVM>();
                        }
                    }
                    else if (!CollectionUtils.IsNullOrEmptyIList(e.RemovedItems) && !CollectionUtils.IsNullOrEmptyIList(e.AddedItems))
                    {
                        vm.SelectedTypes = new ObservableCollection<FamilyTypeVM>(
                            e.AddedItems.Cast<FamilyTypeVM>().ToList());
                    }
                    else if (CollectionUtils.IsNullOrEmptyIList(e.RemovedItems) && !CollectionUtils.IsNullOrEmptyIList(e.AddedItems))
                    {
                        if (vm.SelectedTypes == null || vm.SelectedTypes.Count == 0)
                            vm.SelectedTypes = new ObservableCollection<FamilyTypeVM>(
                            e.AddedItems.Cast<FamilyTypeVM>().ToList());
                        else
                        {
                            foreach (var element in e.AddedItems.Cast<FamilyTypeVM>().ToList())
                            {
                                vm.SelectedTypes.Add(element);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // The flag is set after the base call, so handlers of the Closed event raised there
            // still read IsClosed as false.
            base.OnClosed(e);
            IsClosed = true;
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Clears node selection on the view model currently bound before switching DataContext to
        /// the sender tree's. Both the current DataContext and the sender must be of the cast
        /// types, or a NullReferenceException is thrown.
        /// </summary>
        private void TreeViewSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            (this.DataContext as CategoryBrowserVM).UnselectAllNodes();
            this.DataContext = (sender as MultiSelectTreeViewHierarchical).DataContext;
        }

        private void MouseClickEnd(object sender, MouseButtonEventArgs e)
        {
            // Node selection is refreshed first and then the selected types are filled. Unlike the
            // list handlers, no exception is caught here.
            var vm = DataContext as CategoryBrowserVM;
            vm.SetSelectedNodes();
            vm.FillSelectedTypes();
        }

        /// <summary>
        /// Stops a new drag from starting while one is already in progress.
        /// </summary>
        private bool _isDragging;
        /// <summary>
        /// Recorded on left-button down, relative to the window, as the origin for the drag
        /// threshold.
        /// </summary>
        private Point _startPoint;

        private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && !_isDragging)
            {
                Point position = e.GetPosition(null);
                // A drag starts when either axis exceeds its minimum. For example, moving from
                // (10,10) to (10,20) with a vertical minimum of 4 gives 10 > 4.
                if (Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    StartDrag(e);
                }
            }
        }

        private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
        }

        private void StartDrag(MouseEventArgs e)
        {
            _isDragging = true;
            var vm = DataContext as CategoryBrowserVM;
            // Only the first selected type's FamilyTypeName is dragged. With nothing selected, the
            // flag is reset and no drag occurs.
            var selectedType = vm?.SelectedTypes?.FirstOrDefault()?.FamilyTypeName;
            if (selectedType == null)
            {
                _isDragging = false;
                return;
            }

            DataObject dragData = new DataObject();
            dragData.SetFileDropList(new StringCollection { selectedType });

            // Blocks until the drop ends. Only a Move result calls OnDragDrop, which receives the
            // mouse event that started the drag.
            DragDropEffects de = DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);

            _isDragging = false;
            if (de == DragDropEffects.Move)
            {
                vm.OnDragDrop(e);
            }
        }

        #endregion methods
    }
}
