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
    /// The position a pane first takes, and its window while it floats.
    /// </summary>
    public partial class DockablePaneState
    {
        private DB.Rectangle _floatingRectangle;

        public DockPosition DockPosition { get; set; } = DockPosition.Floating;

        public void SetFloatingRectangle(DB.Rectangle rect)
        {
            _floatingRectangle = rect;
        }

        public DB.Rectangle GetFloatingRectangle()
        {
            return _floatingRectangle;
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
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }
}
