using System;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Factories
{
    /// <summary>
    /// The tree level that groups families by the folder holding their file (the last folder of
    /// the path or address).
    /// </summary>
    public class FolderFilterFactory : IFactory<Func<oFamily, string>, TreeFilter>
    {
        public Func<oFamily, string> Construct(TreeFilter filter)
        {
            return f =>
            {
                string[] parts = (f.Path ?? string.Empty).Split('\\', '/');
                return parts.Length > 1 ? parts[parts.Length - 2] : string.Empty;
            };
        }
    }
}
