/*
 * Wraps an XmlInformation model for editing forms. Each model value is exposed together with its
 * original value and a changed flag, all read from the ModelWrapper base by property name. The
 * constructor stores the form state before calling Validate(). The Validate override reads that
 * state to choose which required-field errors to yield: none in review or view mode, descriptions
 * while editing, and also the modifying person for new items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Windows;

using DrataRo.Revit.WPFStyles.WraperBase;
using DrataRo.Common;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Global;
using DrataRo.SmartBrowser.Mui;

namespace DrataRo.SmartBrowser.UI.Wrappers
{
    public class XmlInformationWrapper : ModelWrapper<XmlInformation>
    {
        #region public properties
        /// <summary>
        /// ID has no setter and reads the model directly, yet its original value and change flag
        /// still go through the base helpers under the name "ID".
        /// </summary>
        public Guid ID
        {
            get { return Model.ID; }
        }
        public Guid IDOriginalValue
        {
            get { return GetOriginalValue<Guid>("ID"); }
        }
        public bool IDIsChanged
        {
            get { return GetIsChanged("ID"); }
        } 
        /// <summary>
        /// Each editable property follows one pattern: the value goes through GetValue/SetValue,
        /// and the companion OriginalValue and IsChanged properties look it up by a literal name
        /// that must match the property name exactly, or they will track a different entry.
        /// </summary>
        public string Version
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string VersionOriginalValue
        {
            get { return GetOriginalValue<string>("Version"); }
        }
        public bool VersionIsChanged
        {
            get { return GetIsChanged("Version"); }
        }
        public string CompanyName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string CompanyNameOriginalValue
        {
            get { return GetOriginalValue<string>("CompanyName"); }
        }
        public bool CompanyNameIsChanged
        {
            get { return GetIsChanged("CompanyName"); }
        }
        public string PersonCreated
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string PersonCreatedOriginalValue
        {
            get { return GetOriginalValue<string>("PersonCreated"); }
        }
        public bool PersonCreatedIsChanged
        {
            get { return GetIsChanged("PersonCreated"); }
        }
        public string PersonModified
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string PersonModifiedOriginalValue
        {
            get { return GetOriginalValue<string>("PersonModified"); }
        }
        public bool PersonModifiedIsChanged
        {
            get { return GetIsChanged("PersonModified"); }
        }
        /// <summary>
        /// Dates are held as strings like every other editable value here, so no date parsing or
        /// checking happens in this class.
        /// </summary>
        public string DateCreated
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string DateCreatedOriginalValue
        {
            get { return GetOriginalValue<string>("DateCreated"); }
        }
        public bool DateCreatedIsChanged
        {
            get { return GetIsChanged("DateCreated"); }
        }
        public string DateModified
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string DateModifiedOriginalValue
        {
            get { return GetOriginalValue<string>("DateModified"); }
        }
        public bool DateModifiedIsChanged
        {
            get { return GetIsChanged("DateModified"); }
        }
        public string ModificationDescription
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ModificationDescriptionOriginalValue
        {
            get { return GetOriginalValue<string>("ModificationDescription"); }
        }
        public bool ModificationDescriptionIsChanged
        {
            get { return GetIsChanged("ModificationDescription"); }
        }
        public string ShortDescription
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string ShortDescriptionOriginalValue
        {
            get { return GetOriginalValue<string>("ShortDescription"); }
        }
        public bool ShortDescriptionIsChanged
        {
            get { return GetIsChanged("ShortDescription"); }
        }

        /// <summary>
        /// File size and element count are also strings, not numbers.
        /// </summary>
        public string FileSizeBytes
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string FileSizeBytesOriginalValue
        {
            get { return GetOriginalValue<string>("FileSizeBytes"); }
        }
        public bool FileSizeBytesIsChanged
        {
            get { return GetIsChanged("FileSizeBytes"); }
        }
        public string NumbOfElements
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string NumbOfElementsOriginalValue
        {
            get { return GetOriginalValue<string>("NumbOfElements"); }
        }
        public bool NumbOfElementsIsChanged
        {
            get { return GetIsChanged("NumbOfElements"); }
        }

        #endregion public properties
           
        #region constructor
        /// <summary>
        /// _mode must be assigned before anything calls the Validate override, because that
        /// override reads it.
        /// </summary>
        public XmlInformationWrapper(XmlInformation model, FormState mode)
           : base(model)
        {
            _mode = mode;
            Validate();
        }
        #endregion constructor

        #region properties
        /// <summary>
        /// _mode is set only in the constructor, so the validation rules stay the same for the
        /// wrapper's lifetime.
        /// </summary>
        private FormState _mode;
        #endregion properties

        #region methods
        /// <summary>
        /// Review and view modes yield no errors at all. Short and modification descriptions are
        /// required in every other mode. The modifying person is required only for new items. Blank
        /// means null, empty or whitespace only.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Because the method is an iterator, none of these checks run until the caller
            // enumerates the results.
            if (_mode != FormState.Review && _mode != FormState.ViewMode)
            {
                // Every result carries the same localised message from this resource key and
                // differs only in the member name, which names the property the error belongs to.
                string dataIsRequiredError = SmartBrowserMui.GetString("message001");

                // validations for new items
                if (_mode == FormState.New)
                {
                    if (string.IsNullOrWhiteSpace(PersonModified))
                    {
                        // The member names are literal strings and must match the property names.
                        yield return new ValidationResult(dataIsRequiredError,
                                         new[] { "PersonModified" });
                    }
                }

                // common validations

                if (string.IsNullOrWhiteSpace(ShortDescription))
                {
                    // Example: in New mode with PersonModified and ShortDescription blank and
                    // ModificationDescription set to "x", two results are yielded, for
                    // PersonModified and then ShortDescription.
                    yield return new ValidationResult(dataIsRequiredError,
                                     new[] { "ShortDescription" });
                }

                // The checks are independent, so one call yields at most three results in New mode
                // and at most two in other editable modes.
                if (string.IsNullOrWhiteSpace(ModificationDescription))
                {
                    yield return new ValidationResult(dataIsRequiredError,
                                     new[] { "ModificationDescription" });
                }
            }
        }
        #endregion methods
    }
}
