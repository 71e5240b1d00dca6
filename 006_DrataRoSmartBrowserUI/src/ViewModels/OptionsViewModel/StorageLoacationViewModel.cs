using System.Collections.Generic;
using DrataRo.SmartBrowser.Models.BrowserSettings;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// A root node of the options library tree (Local or Cloud) with the libraries under it.
    /// </summary>
    public class StorageLoacationViewModel : BindableBase
    {
        private string _header;
        private List<LibraryLocation> _libraryLocations;

        /// <summary>
        /// The node keeps the given list itself, so libraries added to that list later also show
        /// under the node.
        /// </summary>
        public StorageLoacationViewModel(string header, List<LibraryLocation> libraries)
        {
            _header = header;
            _libraryLocations = libraries;
        }

        /// <summary>
        /// The text shown for the node.
        /// </summary>
        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        /// <summary>
        /// The libraries under the node.
        /// </summary>
        public List<LibraryLocation> LibraryLocations
        {
            get => _libraryLocations;
            set => SetProperty(ref _libraryLocations, value);
        }
    }
}
