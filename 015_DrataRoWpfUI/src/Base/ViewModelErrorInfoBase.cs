using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DrataRo.Wpf.UI.Base
{
    /// <summary>
    /// View model that keeps validation errors per property and reports them to its view through
    /// INotifyDataErrorInfo.
    /// </summary>
    public class ViewModelErrorInfoBase : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Raised when the errors of a property were set or cleared.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// True while any property has errors.
        /// </summary>
        public bool HasErrors
        {
            get { return _errors.Any(x => x.Value.Count > 0); }
        }

        /// <summary>
        /// The errors of the property, or of all properties for a null or empty name.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return _errors.SelectMany(x => x.Value).ToList();
            }
            return _errors.TryGetValue(propertyName, out List<string> errors) ? errors : null;
        }

        /// <summary>
        /// A valid property loses its errors; an invalid one gets the given errors. ErrorsChanged is
        /// raised in both cases.
        /// </summary>
        protected void ChangeErrors(string propertyName, bool isValid, ICollection<string> errors)
        {
            if (isValid)
            {
                _errors.Remove(propertyName);
            }
            else
            {
                _errors[propertyName] = errors?.ToList() ?? new List<string>();
            }
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            OnPropertyChanged(nameof(HasErrors));
        }
    }
}
