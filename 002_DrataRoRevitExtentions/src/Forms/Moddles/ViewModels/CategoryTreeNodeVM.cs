using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.Revit.Extentions.Forms.Moddles.ViewModels
{
    /// <summary>
    /// A node of the category browser's tree: a category or one of its families, with the family
    /// types under it.
    /// </summary>
    public class CategoryTreeNodeVM : BindableBase
    {
        private bool _isSelected;

        public CategoryTreeNodeVM(string name, IEnumerable<FamilySymbol> types, IEnumerable<CategoryTreeNodeVM> children)
        {
            Name = name;
            Types = types.ToList();
            Children = new ObservableCollection<CategoryTreeNodeVM>(children ?? Enumerable.Empty<CategoryTreeNodeVM>());
        }

        /// <summary>
        /// The category or family name shown in the tree.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The family types under the node.
        /// </summary>
        public IList<FamilySymbol> Types { get; }

        public ObservableCollection<CategoryTreeNodeVM> Children { get; }

        /// <summary>
        /// Bound to the tree item's selection.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
