using System;
using System.Collections.Generic;
using DrataRo.Common.Model;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Factories;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories
{
    public partial class FilterFactoryDisplayModelRepository
    {
        /// <summary>
        /// Id of the factory that groups families by the folder of their file.
        /// </summary>
        public static readonly string FolderFilterFactoryGUID = "8c4e2b71-5a3d-4f06-b9e8-2d7c1a6f3e54";

        /// <summary>
        /// The levels the tree can group by: the display model's id is the one a TreeFilter keeps,
        /// its value makes the level from the TreeFilter.
        /// </summary>
        public List<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>> Load()
        {
            return new List<DisplayModel<IFactory<Func<oFamily, string>, TreeFilter>>>
            {
                DisplayModel.Create<IFactory<Func<oFamily, string>, TreeFilter>>(CategoryFilterFactoryGUID, "Category", new CategoryFilterFactory()),
                DisplayModel.Create<IFactory<Func<oFamily, string>, TreeFilter>>(FolderFilterFactoryGUID, "Folder", new FolderFilterFactory())
            };
        }
    }
}
