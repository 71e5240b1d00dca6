using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace DrataRo.ElementUtils
{
    /// <summary>
    /// Element queries on a document.
    /// </summary>
    public static class CollectorUtils
    {
        /// <summary>
        /// The document's elements of exactly this class, in a new list.
        /// </summary>
        public static List<Element> GetElementsOfCategoryClass(Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).ToElements().ToList();
        }
    }
}
