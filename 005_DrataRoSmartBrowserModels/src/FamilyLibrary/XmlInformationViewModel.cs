/*
 * Mirrors the XmlInformation metadata as a bindable view model. Each property keeps its value in a
 * private backing field and writes it through SetProperty from ViewModelBase. Construction assigns
 * a new Guid and a creation timestamp built with the same StringUtils call and arguments as
 * XmlInformation. IsEmpty applies the same two-field test. Every property is a string except ID,
 * so sizes and counts are kept as text rather than numbers.
 */
using DrataRo.Repository.Data.Factory;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.Utilities;
using System;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class XmlInformationViewModel : ViewModelBase
    {
        private Guid _id;

        public Guid ID
        {
            get { return _id; }
            // The field is passed by ref so SetProperty can assign it. The same pattern repeats
            // for every property below.
            set { SetProperty(ref _id, value); }
        }

        private string _version;

        public string Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }

        private string _storageName;

        public string StorageName
        {
            get { return _storageName; }
            set { SetProperty(ref _storageName, value); }
        }

        private string _companyName;

        public string CompanyName
        {
            get { return _companyName; }
            set { SetProperty(ref _companyName, value); }
        }

        private string _personCreated;

        public string PersonCreated
        {
            get { return _personCreated; }
            set { SetProperty(ref _personCreated, value); }
        }

        private string _personModified;

        public string PersonModified
        {
            get { return _personModified; }
            set { SetProperty(ref _personModified, value); }
        }

        private string _dateCreated;

        public string DateCreated
        {
            get { return _dateCreated; }
            set { SetProperty(ref _dateCreated, value); }
        }

        private string _dateModified;

        public string DateModified
        {
            get { return _dateModified; }
            set { SetProperty(ref _dateModified, value); }
        }

        private string _modificationDescription;

        public string ModificationDescription
        {
            get { return _modificationDescription; }
            set { SetProperty(ref _modificationDescription, value); }
        }

        private string _shortDescription;

        public string ShortDescription
        {
            get { return _shortDescription; }
            set { SetProperty(ref _shortDescription, value); }
        }

        private string _fileSizeBytes;

        public string FileSizeBytes
        {
            get { return _fileSizeBytes; }
            set { SetProperty(ref _fileSizeBytes, value); }
        }

        private string _numbOfElements;

        public string NumbOfElements
        {
            get { return _numbOfElements; }
            set { SetProperty(ref _numbOfElements, value); }
        }

        private string _image;

        public string Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        public XmlInformationViewModel()
        {
            // The initial values are assigned through the properties rather than the fields, so
            // they also pass through SetProperty.
            ID = Guid.NewGuid();
            // Passing false matches the call in XmlInformation, so both classes format DateCreated
            // the same way.
            DateCreated = StringUtils.GetTimestampWithHoursAndMinutes(DateTime.Now, false);
        }

        public bool IsEmpty()
        {
            // The result depends only on CompanyName and PersonCreated. For example, a view model
            // with Version = "2" and StorageName set but both of these fields null returns true.
            return string.IsNullOrEmpty(CompanyName) && string.IsNullOrEmpty(PersonCreated); 
        }
    }
}
