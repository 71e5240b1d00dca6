using System.Windows.Controls;

namespace DrataRo.Wpf.UI.Controls.TreeViews
{
    /// <summary>
    /// Tree view for hierarchical data, used by the category browser.
    /// </summary>
    public class MultiSelectTreeViewHierarchical : TreeView
    {
    }
}
