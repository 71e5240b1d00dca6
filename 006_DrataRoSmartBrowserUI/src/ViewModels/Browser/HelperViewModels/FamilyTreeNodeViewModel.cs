using System.Collections.ObjectModel;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels
{
    /// <summary>
    /// One group of the families tree: its name, its sub-groups and then its families (oFamily).
    /// </summary>
    public class FamilyTreeNodeViewModel
    {
        /// <summary>
        /// The value the group's families share at its level.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// How many families the group holds, sub-groups included.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Sub-groups first, then families.
        /// </summary>
        public ObservableCollection<object> Children { get; } = new ObservableCollection<object>();
    }
}
