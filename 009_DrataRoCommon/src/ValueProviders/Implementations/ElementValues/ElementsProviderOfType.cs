/*
 * Gives a Revit document's elements for one class type, fixed at construction, by passing both to
 * CollectorUtils on each request.
 */
using DrataRo.Common.ValueProviders.Interfaces;
using DrataRo.ElementUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace DrataRo.Common.ValueProviders.Implementations.ElementValues
{
    public class ElementsProviderOfType : IValueProvider<Document, List<Element>>
    {
        /// <summary>
        /// Only the constructor sets this, so each Provide call on an instance uses the same type.
        /// </summary>
        private Type _type;

        public ElementsProviderOfType(Type type)
        {
            _type = type;
        }

        public List<Element> Provide(Document doc)
        {
            return CollectorUtils.GetElementsOfCategoryClass(doc, _type);
        }
    }
}
