using System.Collections;
using System.Collections.Generic;

namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// Key and text pairs, kept in order, for filling a list box.
    /// </summary>
    public class MyListBoxItems
    {
        private readonly List<MyListBoxItem> _items = new List<MyListBoxItem>();

        public void Add(object key, string text)
        {
            _items.Add(new MyListBoxItem(key, text));
        }

        /// <summary>
        /// Appends one MyListBoxItem per pair to the list box's items.
        /// </summary>
        public void ToListBoxItems(IList items)
        {
            foreach (MyListBoxItem item in _items)
            {
                items.Add(item);
            }
        }
    }
}
