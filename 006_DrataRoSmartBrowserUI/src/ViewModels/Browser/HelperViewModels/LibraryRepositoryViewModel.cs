/*
 * Wraps one library location and the repository that reads it, exposing the location's descriptive
 * fields and a cached Families document. Load either rereads the repository or reuses the cached
 * document, then tags recently added or changed families before returning them as a fresh list.
 * WasFileModified compares the file's current last-write time with the one recorded at the last
 * read, so a caller can decide when to pass reload as true.
 */
namespace DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Repository.Repositories;
    using Repository.Repositories.Interfaces;
    using Utilities.FileUtils;
    using Models;
    using Models.BrowserSettings;
    using Models.FamilyLibrary;

    /// <summary>
    /// It gives access to library information
    /// </summary>
    public class LibraryRepositoryViewModel {
        #region Fields

        private DateTime _lastWriteTimeDate;
        private IRepository<Families> _repository;
        private Families _lib;

        #endregion

        #region Properties
        
        public IRepository<Families> Repository { 
            get => _repository; 
            set => _repository = value; 
        }

        public LibraryLocation LibLocation { get; set; }

        public string Name => LibLocation.StorageName;

        public string CompanyName => LibLocation.CompanyName;

        public string Description => LibLocation.Description;

        public int NumbOfElements => LibLocation.NumbOfElements; 

        public float Size => LibLocation.Size; 

        public string Image => LibLocation.Image; 

        public string FullName {
            get => LibLocation.StorageLocation;
            set => LibLocation.StorageLocation = value;
        }

        public Families Lib {
            get => _lib;
            set => _lib = value;
        }

        #endregion

        #region Constructors

        public LibraryRepositoryViewModel(LibraryLocation libLocation, IRepository<Families> repository) {
            LibLocation = libLocation;
            _repository = repository;
        }

        #endregion

        private void LoadRepository() {
            // Captured before reading, so a write that lands during the read leaves a newer time
            // on disk and WasFileModified reports it afterwards.
            _lastWriteTimeDate = FileInfoUtils.GetLastWriteTime(LibLocation.StorageLocation);
            
            // Read always as ReadOnlyFile
            var prevMode = _repository.Mode;
            _repository.Mode = RepositoryMode.ReadOnlyFile;
            try {
                Lib = _repository.Load();
            }
            finally {
                // Restores the caller's mode even when Load throws, so the forced read-only mode
                // does not carry over to later use of the same repository.
                _repository.Mode = prevMode;
            }
        }

        public List<oFamily> Load(bool reload) {
            if (reload) {
                LoadRepository();
            }
            
            // With reload false and nothing loaded yet, Lib is null, GetFamilyStatus returns at
            // once and an empty list comes back. Statuses are applied again on every call, and
            // families that match no rule keep whatever status they already had.
            GetFamilyStatus(Lib);

            return Lib?.Family?.Select(x => x).ToList() ?? new List<oFamily>();
        }

        public bool WasFileModified() {
            try {
                DateTime dateTime = FileInfoUtils.GetLastWriteTime(LibLocation.StorageLocation);
                // A MinValue baseline means no read has recorded a time yet, so the current time
                // is adopted and false is returned. The baseline is not advanced here, so after a
                // change this keeps returning true until LoadRepository runs again; any exception
                // also yields false.
                if (DateTime.Compare(_lastWriteTimeDate, DateTime.MinValue) == 0) {
                    _lastWriteTimeDate = dateTime;
                }

                return DateTime.Compare(_lastWriteTimeDate, dateTime) != 0;
            }
            catch {
                // ignored
            }

            return false;
        }

        private void GetFamilyStatus(Families library) {
            if (library?.XmlInformation == null) {
                return;
            }

            DateTime today = DateTime.Now;
            DateTime libraryCreation = DateTime.MinValue;
            DateTime libraryModification = DateTime.MinValue;
            
            try {
                var canParseCreation = DateTime.TryParse(library.XmlInformation.DateCreated, out libraryCreation);
                var canParseModification = DateTime.TryParse(library.XmlInformation.DateModified, out libraryModification);

                var daysCheckNewFile = 30;
                // Families are tagged only when both library dates parse, the modification is at
                // least one whole day after creation, and it lies within the last 30 days; Days
                // truncates, so a 23-hour gap counts as 0.
                if (canParseCreation && canParseModification) {
                    if ((libraryModification - libraryCreation).Days > 0) {
                        if (DateTime.TryParse(library.XmlInformation.DateModified, out libraryModification)) {
                            if ((today - libraryModification).Days <= daysCheckNewFile) {
                                foreach (var family in library.Family) {
                                    DateTime familyCreation = DateTime.MinValue;
                                    DateTime familyModification = DateTime.MinValue;
                                    if (DateTime.TryParse(family.DateCreated, out familyCreation)) {
                                        if ((today - familyCreation).Days <= daysCheckNewFile) {
                                            // Example: library created 60 days ago; a family
                                            // created 5 days ago is newer than the library, so it
                                            // is New if modified on its creation day, or
                                            // JustUpdated if modified 2 days later.
                                            if ((familyCreation - libraryCreation).Days > 0) {
                                                if (DateTime.TryParse(family.DateModified, out familyModification)) {
                                                    if ((familyModification - familyCreation).Days > 0) {
                                                        family.FamilyUpdateStatus = LibraryStatus.JustUpdated;
                                                        continue;
                                                    }
                                                }

                                                family.FamilyUpdateStatus = LibraryStatus.New;
                                                continue;
                                            }
                                        }
                                    }

                                    // Reached when a family's creation date fails to parse, is
                                    // over 30 days old, or is not a whole day after the library's;
                                    // it becomes JustUpdated only if modified within the last 30
                                    // days.
                                    if (DateTime.TryParse(family.DateModified, out familyModification)) {
                                        if ((today - familyModification).Days <= daysCheckNewFile) {
                                            family.FamilyUpdateStatus = LibraryStatus.JustUpdated;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch {
                // ignored
            }
        }
    }
}
