/*
 * Groups library locations by their storage directory so each directory is listed once with its
 * libraries.
 */
using DrataRo.SmartBrowser.Models.BrowserSettings;
using Autodesk.Revit.DB.Mechanical;
using System.Collections.Generic;
using System.Linq;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class GroupedLibraryLocationViewModel
    {

        public string StorageLocation { get; set; }
        public List<LibraryLocation> Libraries { get; set; }
        public GroupedLibraryLocationViewModel(string storageLocation, List<LibraryLocation> libraries)
        {
            StorageLocation = storageLocation;
            Libraries = libraries;
        }

        public static List<GroupedLibraryLocationViewModel> Construct(List<LibraryLocation> libraries)
        {
            // Each distinct StorageDirectory gives one group, in order of first appearance; for
            // directories X, Y, X it gives two groups, X holding two libraries. A null list makes
            // GroupBy throw.
            var result = libraries.GroupBy(x => x.StorageDirectory);
            var groupedLocations = new List<GroupedLibraryLocationViewModel>();
            foreach (var item in result)
            {
                groupedLocations.Add(new GroupedLibraryLocationViewModel(item.Key, item.ToList()));
            }
            return groupedLocations;
        }
    }
}
