/*
 * Builds the fixed list of places the family search window can look in. Each entry's factory turns
 * its argument into a value getter for families, and every factory here ignores that argument.
 * Only "Family Type" has a type getter, so for the other entries every type of a found family
 * stays.
 */
using System;
using System.Collections.Generic;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories
{
    /// <summary>
    /// What the family search window can look in: the family name, its types' names, its category
    /// and its parameters' names.
    /// </summary>
    public class FamilyValueGetterModelRepository
    {
        public List<FamilyValuesGetterFactory> Load()
        {
            // One shared type-name getter serves both the family-level search over all types and
            // the per-type search, so both read the same value.
            var typeName = new ValueGetter<oType>(t => t.Name);
            return new List<FamilyValuesGetterFactory>
            {
                new FamilyValuesGetterFactory
                {
                    Name = "Family Name",
                    FamilyValueGetterFactory = new FuncFactory<IManyFactory<object, oFamily>>(o => new ValueGetter<oFamily>(f => f.FamilyName))
                },
                new FamilyValuesGetterFactory
                {
                    Name = "Family Type",
                    FamilyValueGetterFactory = new FuncFactory<IManyFactory<object, oFamily>>(o => new FamilyTypeValuesGetter(typeName)),
                    TypeValueGetterFactory = new FuncFactory<IManyFactory<object, oType>>(o => typeName)
                },
                new FamilyValuesGetterFactory
                {
                    Name = "Category",
                    FamilyValueGetterFactory = new FuncFactory<IManyFactory<object, oFamily>>(o => new ValueGetter<oFamily>(f => f.Category))
                },
                new FamilyValuesGetterFactory
                {
                    Name = "Parameter Name",
                    FamilyValueGetterFactory = new FuncFactory<IManyFactory<object, oFamily>>(o => new FamilyTypeParameterValuesGetter(p => p.ParameterName))
                }
            };
        }

        /// <summary>
        /// Adapts a lambda to the factory interface. The argument is the search criteria, or the
        /// matched outer value for an inner search.
        /// </summary>
        private class FuncFactory<TResult> : IFactory<TResult, object>
        {
            private readonly Func<object, TResult> _func;

            public FuncFactory(Func<object, TResult> func)
            {
                _func = func;
            }

            public TResult Construct(object argument)
            {
                return _func(argument);
            }
        }
    }
}
