// Stand-in for Revit's dockable panes as a pane provider sees them (Autodesk.Revit.UI
// .IDockablePaneProvider, DockablePaneProviderData, DockablePaneState, DockPosition;
// Autodesk.Revit.DB.Rectangle): when Revit registers a pane it hands its provider a data object to
// fill in with the element to show and the pane's first position and size.
using System.Windows;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Supplies the content and first state of a dockable pane.
    /// </summary>
    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }

    /// <summary>
    /// Where a dockable pane sits.
    /// </summary>
    public enum DockPosition
    {
        Floating,
        Left,
        Right,
        Top,
        Bottom,
        Tabbed
    }

    /// <summary>
    /// The position a pane first takes; the stand-in keeps no floating window size.
    /// </summary>
    public partial class DockablePaneState
    {
        public DockPosition DockPosition { get; set; } = DockPosition.Floating;

        public void SetFloatingRectangle(DB.Rectangle rect)
        {
        }
    }

    /// <summary>
    /// What a provider fills in for Revit: the element to show and the pane's first state.
    /// </summary>
    public partial class DockablePaneProviderData
    {
        public FrameworkElement FrameworkElement { get; set; }

        public DockablePaneState InitialState { get; set; } = new DockablePaneState();

        /// <summary>
        /// Whether the pane shows when Revit starts for the first time.
        /// </summary>
        public bool VisibleByDefault { get; set; } = true;
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A rectangle in screen pixels.
    /// </summary>
    public partial class Rectangle
    {
        public Rectangle(int left, int top, int right, int bottom)
        {
        }
    }
}
