using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.Revit.Extentions.Forms.Moddles.ViewModels
{
    /// <summary>
    /// View model of the category browser: the document's family types as a tree of categories
    /// and their families, the types of the selected nodes for the list, and the types selected in
    /// the list (kept by the view).
    /// </summary>
    public class CategoryBrowserVM : BindableBase
    {
        private readonly UIDocument _uiDocument;
        private List<CategoryTreeNodeVM> _selectedNodes = new List<CategoryTreeNodeVM>();
        private ObservableCollection<FamilyTypeVM> _familyTypes = new ObservableCollection<FamilyTypeVM>();
        private ObservableCollection<FamilyTypeVM> _selectedTypes = new ObservableCollection<FamilyTypeVM>();

        /// <summary>
        /// Builds the tree from the family types of the document, categories and families sorted
        /// by name.
        /// </summary>
        public CategoryBrowserVM(UIDocument uiDocument)
        {
            _uiDocument = uiDocument;
            var types = new FilteredElementCollector(uiDocument.Document).OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>().Where(t => t.Category != null);
            Categories = new ObservableCollection<CategoryTreeNodeVM>(types
                .GroupBy(t => t.Category.Name)
                .OrderBy(c => c.Key)
                .Select(c => new CategoryTreeNodeVM(c.Key, c, c
                    .GroupBy(t => t.FamilyName)
                    .OrderBy(f => f.Key)
                    .Select(f => new CategoryTreeNodeVM(f.Key, f, null)))));
        }

        #region props

        /// <summary>
        /// The tree's top nodes, one per category.
        /// </summary>
        public ObservableCollection<CategoryTreeNodeVM> Categories { get; }

        /// <summary>
        /// The types of the selected nodes, shown in the list.
        /// </summary>
        public ObservableCollection<FamilyTypeVM> FamilyTypes
        {
            get { return _familyTypes; }
            set { SetProperty(ref _familyTypes, value); }
        }

        /// <summary>
        /// The types selected in the list.
        /// </summary>
        public ObservableCollection<FamilyTypeVM> SelectedTypes
        {
            get { return _selectedTypes; }
            set { SetProperty(ref _selectedTypes, value); }
        }

        #endregion props

        #region methods

        /// <summary>
        /// Forgets the recorded node selection.
        /// </summary>
        public void UnselectAllNodes()
        {
            _selectedNodes = new List<CategoryTreeNodeVM>();
        }

        /// <summary>
        /// Records the nodes that are selected in the tree now.
        /// </summary>
        public void SetSelectedNodes()
        {
            _selectedNodes = Categories.SelectMany(c => new[] { c }.Concat(c.Children)).Where(n => n.IsSelected).ToList();
        }

        /// <summary>
        /// Fills the list with the types of the recorded nodes, each once, by family and type name;
        /// the list selection starts empty.
        /// </summary>
        public void FillSelectedTypes()
        {
            FamilyTypes = new ObservableCollection<FamilyTypeVM>(_selectedNodes
                .SelectMany(n => n.Types)
                .Distinct()
                .OrderBy(t => t.FamilyName)
                .ThenBy(t => t.Name)
                .Select(t => new FamilyTypeVM(t)));
            SelectedTypes = new ObservableCollection<FamilyTypeVM>();
        }

        /// <summary>
        /// A type dragged out of the list was dropped: Revit is asked to let the user place
        /// instances of the first selected type.
        /// </summary>
        public void OnDragDrop(MouseEventArgs e)
        {
            var symbol = _uiDocument.Document.GetElement(SelectedTypes?.FirstOrDefault()?.FSymbolId) as FamilySymbol;
            if (symbol != null)
            {
                _uiDocument.PostRequestForElementTypePlacement(symbol);
            }
        }

        #endregion methods
    }
}
