/*
 * Builds the repository for the browser's tree filter configuration, stored in
 * BrowserTreeFiltersConfiguration.xml under application data. Construct pairs a full XML reader of
 * that file with a factory for a default configuration. Unlike the library location repository, it
 * adds no migration readers and sets no Mode.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Factories;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.DAL.FamiliesTreeRepositories
{
    public class TreeFilteringRepositoryFactory : IFactory<IRepository<TreeFiltersConfiguration>>
    {
        public IRepository<TreeFiltersConfiguration> Construct()
        {
            string fullFilePath = DrataRo.Utilities.AppDomainUtils.ApplicationData.GetFileName("BrowserTreeFiltersConfiguration.xml", false);

            IFactory<TreeFiltersConfiguration> defaultTreeFilters = new DefaultTreeFilters();

            IXmlReader<TreeFiltersConfiguration> reader = new XmlFullReader<TreeFiltersConfiguration>(fullFilePath, true);
            var repo = new XmlFileRepository<TreeFiltersConfiguration>(fullFilePath, reader, defaultTreeFilters);

            return repo;
        }
    }

    internal class DefaultTreeFilters : IFactory<TreeFiltersConfiguration>
    {
        public TreeFiltersConfiguration Construct()
        {
            // The default configuration holds exactly one filter: the category filter factory's
            // GUID with source InfernalRevitColumn.
            return new TreeFiltersConfiguration
            {
                TreeFilters = new List<TreeFilter> { new TreeFilter(FilterFactoryDisplayModelRepository.CategoryFilterFactoryGUID, FilterSource.InfernalRevitColumn) }
            };
        }
    }
}
