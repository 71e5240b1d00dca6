using DrataRo.Repository.Data.Factory.Interfaces;
using System;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters
{
    /// <summary>
    /// Gives the one value the selector reads from an item.
    /// </summary>
    public class ValueGetter<T> : IManyFactory<object, T>
    {
        private readonly Func<T, object> _selector;

        public ValueGetter(Func<T, object> selector)
        {
            _selector = selector;
        }

        public IEnumerable<object> Construct(T item)
        {
            yield return _selector(item);
        }
    }
}
