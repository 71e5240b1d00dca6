using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DrataRo.CommonControls.DTO;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.Services.FilterByProviders;
using DrataRo.Utilities.AppDomainUtils;
using Prism.Events;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration
{
    /// <summary>
    /// A named Sort &amp; Mark configuration of one category: the parameters the types are sorted
    /// by, the parts their marks are made of and the parameter the marks are written to. The
    /// configurations of a category are kept in one XML file, SortMark\&lt;category&gt;.xml in
    /// the tool's application data folder.
    /// </summary>
    public class SBSortMarkConfiguration : INamedConfiguration
    {
        /// <summary>
        /// The configuration's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Where the marks are written; null when the configuration has no target of its own.
        /// </summary>
        public ParameterData MarkParameter { get; set; }

        /// <summary>
        /// The types are ordered by these values, the first one first.
        /// </summary>
        public List<ParameterData> SortParameters { get; set; } = new List<ParameterData>();

        /// <summary>
        /// A mark is these parts one after the other.
        /// </summary>
        public List<NumberingPart<ParameterData>> NumberingParts { get; set; } = new List<NumberingPart<ParameterData>>();

        /// <summary>
        /// The first sort-mark number.
        /// </summary>
        public int StartNumber { get; set; } = 1;

        /// <summary>
        /// The sort-mark number is padded with zeros to this many digits (1 pads nothing).
        /// </summary>
        public int NumberDigits { get; set; } = 1;

        /// <summary>
        /// The saved configurations of the category (the BuiltInCategory name); empty when none
        /// are saved.
        /// </summary>
        public static Task<List<SBSortMarkConfiguration>> GetAllConfigurations(string categoryKey)
        {
            return Task.Run(() => ConstructRepository(categoryKey, null).Load() ?? new List<SBSortMarkConfiguration>());
        }

        /// <summary>
        /// The manager that loads, saves, renames and deletes the category's configurations,
        /// talking through eventAggregator. With none saved it starts with one default
        /// configuration writing to sortMarkParameter: the types numbered by family and type name.
        /// </summary>
        public static RepositoryManager<SBSortMarkConfiguration> ConstructRepositoryManager(string categoryKey, IEventAggregator eventAggregator, ParameterData sortMarkParameter)
        {
            return new RepositoryManager<SBSortMarkConfiguration>(ConstructRepository(categoryKey, new DefaultConfigurationsFactory(sortMarkParameter)), eventAggregator);
        }

        private static IRepository<List<SBSortMarkConfiguration>> ConstructRepository(string categoryKey, IFactory<List<SBSortMarkConfiguration>> defaultFactory)
        {
            string path = Path.Combine(ApplicationData.GetFolderInApplicationDataAndToolFolder("SortMark"), categoryKey + ".xml");
            return new XmlFileRepository<List<SBSortMarkConfiguration>>(path, new XmlFullReader<List<SBSortMarkConfiguration>>(path), defaultFactory);
        }

        private class DefaultConfigurationsFactory : IFactory<List<SBSortMarkConfiguration>>
        {
            private readonly ParameterData _markParameter;

            public DefaultConfigurationsFactory(ParameterData markParameter)
            {
                _markParameter = markParameter;
            }

            public List<SBSortMarkConfiguration> Construct()
            {
                return new List<SBSortMarkConfiguration>
                {
                    new SBSortMarkConfiguration
                    {
                        Name = "Default",
                        MarkParameter = _markParameter,
                        SortParameters =
                        {
                            AdditionalCalculatedParameterDataUtils.ConstructCalculatedFamilyNameParameterData(),
                            AdditionalCalculatedParameterDataUtils.ConstructCalculatedTypeNameParameterData()
                        },
                        NumberingParts = { new NumberingPart<ParameterData>(AdditionalCalculatedParameterDataUtils.ConstructSortMarkNumberParameterData(), true) }
                    }
                };
            }
        }
    }
}
