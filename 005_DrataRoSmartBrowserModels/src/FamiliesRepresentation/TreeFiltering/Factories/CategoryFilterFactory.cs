using System;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Factories
{
    /// <summary>
    /// The tree level that groups families by category, the factory the default tree names by
    /// FilterFactoryDisplayModelRepository.CategoryFilterFactoryGUID: for a level it gives the
    /// group name of a family, as FilterTreeSearcherFactory takes its levels.
    /// </summary>
    public class CategoryFilterFactory : IFactory<Func<oFamily, string>, TreeFilter>
    {
        public Func<oFamily, string> Construct(TreeFilter filter)
        {
            return f => f.Category;
        }
    }
}
