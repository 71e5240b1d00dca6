/*
 * Mirrors the list's multi-selection into the view model's Selected collection, and turns a drag
 * past the system threshold into a file drag that carries the first selected family's name. Each
 * selection change is sorted into a removal, swap or addition case: removals and swaps rebuild
 * Selected as a new collection, while additions append to it. The three drag fields are shared by
 * the mouse-down, mouse-move and mouse-up handlers, and a drop accepted as a move calls the view
 * model's OnDragDrop.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using DrataRo.Utilities;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    /// <summary>
    /// Interaction logic for FamilyListView.xaml
    /// </summary>
    public partial class FamilyListView : UserControl
    {
        public FamilyListView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception) { }
        }

        #region Events
        /// <summary>
        /// Both selections are cleared when the list has one item or none, or when the two
        /// selections have different sizes and neither is null. Example: with 5 items, 2 selected
        /// in the list and 3 in Selected, both are cleared; with a single item, focus always
        /// clears.
        /// </summary>
        private void Selector_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
            if (!(lvFamilies.Items.Count > 1 &&
                ((DataContext as FamilyListViewModel)?.Selected == null || this.lvFamilies.SelectedItems == null || (DataContext as FamilyListViewModel)?.Selected.Count == this.lvFamilies.SelectedItems.Count)))
            {
                    (DataContext as FamilyListViewModel)?.Selected?.Clear();
                    lvFamilies.SelectedItems?.Clear();
            }
            }
            catch { }
        }

        /// <summary>
        /// The branch depends on which of RemovedItems and AddedItems are empty. When both are
        /// empty, nothing changes.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
            if (this.DataContext is FamilyListViewModel vm)
            {
                    if (!CollectionUtils.IsNullOrEmptyIList(e.RemovedItems) && CollectionUtils.IsNullOrEmptyIList(e.AddedItems))
                    {
                        //need to remove item
                        if (this.lvFamilies.SelectedItems.Count != 0)
                        {
                            // On removal, rebuilds from what is still selected; with nothing left
                            // and one item in the list, that item stays selected, and with more
                            // items nothing is.
                            vm.Selected = new ObservableCollection<oFamily>(this.lvFamilies.SelectedItems.Cast<oFamily>().ToList());
                        }
                        else if (this.lvFamilies.Items.Count == 1)
                        {
                            vm.Selected = new ObservableCollection<oFamily>(this.lvFamilies.Items.Cast<oFamily>().ToList());
                        }
                        else
                        {
                            vm.Selected = new ObservableCollection<oFamily>();
                        }
                    }
                    else if (!CollectionUtils.IsNullOrEmptyIList(e.RemovedItems) && !CollectionUtils.IsNullOrEmptyIList(e.AddedItems))
                    {
                        // A swap, as on a plain click or a changed Shift range, rebuilds from what
                        // the list now has selected.
                        vm.Selected =new ObservableCollection<oFamily>( this.lvFamilies.SelectedItems.Cast<oFamily>().ToList());
                    }
                    else if (CollectionUtils.IsNullOrEmptyIList(e.RemovedItems) && !CollectionUtils.IsNullOrEmptyIList(e.AddedItems))
                    {
                        // With no existing selection, the added items become a new collection.
                        // Otherwise they are added in place, so anything bound to the current
                        // collection receives its change notifications.
                        if (vm.Selected == null || vm.Selected.Count() == 0)
                        {
                            vm.Selected = new ObservableCollection<oFamily>(e.AddedItems.Cast<oFamily>().ToList());
                        }
                        else
                        {
                            foreach (oFamily item in e.AddedItems.Cast<oFamily>().ToList())
                            {
                                vm.Selected.Add(item);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        #region Drag new file
        /// <summary>
        /// _nullPoint, the default (0,0) point, marks "no press recorded". _startPoint holds where
        /// the left button went down, and _isDragging blocks a second drag while DoDragDrop runs.
        /// </summary>
        private Point _nullPoint = new Point();
        private Point _startPoint = new Point();
        private bool _isDragging;
        private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag can start only while the left button is held, no drag is active and a press
            // has been recorded.
            if ((e.LeftButton == MouseButtonState.Pressed) && !_isDragging && (_startPoint != _nullPoint))
            {
                Point position = e.GetPosition(this);

                // Example: if the minimum horizontal distance were 4, moving from (10,10) to
                // (15,11) would start a drag and moving to (12,12) would not.
                if ((Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                    (Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance))
                {
                    // The start point must lie within the control's actual width and height,
                    // measured from its top-left corner.
                    if (this.ActualHeight >= _startPoint.Y && this.ActualWidth >= _startPoint.X)
                    {
                        StartDrag(e);
                    }
                }
            }
        }
        private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(this);
        }

        private void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button restores the marker, so later movement without a new press
            // cannot start a drag.
            _startPoint = _nullPoint;
        }
        private void StartDrag(MouseEventArgs e)
        {
            _isDragging = true;

            FamilyListViewModel vm = (DataContext as FamilyListViewModel);

            // Only the first selected family's display name is used. With no selection or an empty
            // name, the drag is dropped and the flag is reset.
            string dragItemName = vm?.Selected?.FirstOrDefault()?.DisplayName;
            if (string.IsNullOrEmpty(dragItemName))
            {
                _isDragging = false;
                return;
            }

            #region Create New Drag & Drop handle
            DataObject data = new DataObject();
            char[] dragItemChars = dragItemName.ToCharArray();
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // The loop walks backwards so that removing the character at i does not shift the
            // indexes still to be checked. Example: with '/' and ':' invalid, "A/B:C" becomes
            // "ABC".
            for (int i = dragItemChars.Count() - 1; i >= 0; i--)
            {
                if (invalidChars.Any(x => x == dragItemChars[i]))
                {
                    dragItemName = dragItemName.Remove(i, 1);
                }
            }

            try
            {
                // The drop list holds only the cleaned name, not a full path. If setting it
                // throws, the drag is abandoned.
                data.SetFileDropList(new StringCollection { dragItemName });
            }
            catch
            {
                _isDragging = false;
                return;
            }

            // DoDragDrop blocks until the drop ends, and the flag is cleared right after, whatever
            // the outcome.
            DragDropEffects de = DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            _isDragging = false;

            // Only a target that accepts a Move triggers OnDragDrop, which receives the mouse
            // event that started the drag.
            if (de == DragDropEffects.Move)
            {
                //Load Creation command
                vm.OnDragDrop(e);
            }
            #endregion
        }
        #endregion

        #endregion Events
    }
}
