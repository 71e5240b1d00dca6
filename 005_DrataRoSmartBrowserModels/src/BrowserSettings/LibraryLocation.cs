using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace DrataRo.SmartBrowser.Models.BrowserSettings
{
    /// <summary>
    /// One library the browser knows: where its index is kept (a .xml file or a bucket URL), the
    /// folders its families and preview files come from, and its description. Stored as XML in
    /// BrowserLibrariesConfiguration; it is also a node of the options tree.
    /// </summary>
    public class LibraryLocation : INotifyPropertyChanged
    {
        private bool _isSelected;
        private LibraryStatus _librarySynchronizationStatus;

        public LibraryLocation()
        {
        }

        /// <summary>
        /// A new library at storageLocation, with its own new ID and the file name as its name.
        /// </summary>
        public LibraryLocation(string storageLocation)
        {
            ID = Guid.NewGuid().ToString();
            StorageLocation = storageLocation;
            try
            {
                StorageName = Path.GetFileNameWithoutExtension(storageLocation);
            }
            catch (Exception)
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string ID { get; set; }
        public LibraryStorageType StorageType { get; set; }
        public string StorageLocation { get; set; }
        public string StorageName { get; set; }
        public string OriginalStorageLocation { get; set; }
        public List<string> FamiliesLocations { get; set; } = new List<string>();
        public List<string> ExtraFilesLocations { get; set; } = new List<string>();
        public string Image { get; set; }
        public string CompanyName { get; set; }
        public string PersonCreated { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public int NumbOfElements { get; set; }
        public float Size { get; set; }
        public bool IsPublic { get; set; }
        public string WorkspaceId { get; set; }

        /// <summary>
        /// The folder of the index file; null when StorageLocation is not a path.
        /// </summary>
        [XmlIgnore]
        public string StorageDirectory
        {
            get
            {
                try
                {
                    return Path.GetDirectoryName(StorageLocation);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        [XmlIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        [XmlIgnore]
        public LibraryStatus LibrarySynchronizationStatus
        {
            get { return _librarySynchronizationStatus; }
            set
            {
                _librarySynchronizationStatus = value;
                OnPropertyChanged(nameof(LibrarySynchronizationStatus));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
