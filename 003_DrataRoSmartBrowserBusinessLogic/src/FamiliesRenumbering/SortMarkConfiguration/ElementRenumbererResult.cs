using System.Collections.Generic;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration
{
    /// <summary>
    /// The elements in their sorted order, each with its mark.
    /// </summary>
    public class ElementRenumbererResult<T>
    {
        /// <summary>
        /// The marked elements, in order.
        /// </summary>
        public List<T> MarkedItems { get; } = new List<T>();
    }

    /// <summary>
    /// An element and the mark calculated for it.
    /// </summary>
    public class ElementAndCalculatedNumber<T>
    {
        /// <summary>
        /// The element and its mark.
        /// </summary>
        public ElementAndCalculatedNumber(T element, string calculatedMark)
        {
            Element = element;
            CalculatedMark = calculatedMark;
        }

        public T Element { get; }

        public string CalculatedMark { get; }
    }
}
