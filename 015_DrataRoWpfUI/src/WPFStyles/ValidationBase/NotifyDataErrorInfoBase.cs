using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DrataRo.Revit.WPFStyles.ValidationBase
{
    /// <summary>
    /// Bindable base that keeps validation errors per property and reports them to the view through
    /// INotifyDataErrorInfo.
    /// </summary>
    public abstract class NotifyDataErrorInfoBase : BindableBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// The errors by property name.
        /// </summary>
        protected readonly Dictionary<string, List<string>> Errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Raised when the errors of a property changed.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// True while any property has errors.
        /// </summary>
        public bool HasErrors
        {
            get { return Errors.Any(x => x.Value.Count > 0); }
        }

        /// <summary>
        /// The errors of the property, or of all properties for a null or empty name.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return Errors.SelectMany(x => x.Value).ToList();
            }
            return Errors.TryGetValue(propertyName, out List<string> errors) ? errors : null;
        }

        /// <summary>
        /// Raises ErrorsChanged for the property and PropertyChanged for HasErrors.
        /// </summary>
        protected virtual void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            OnPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Removes every error and reports each property that had some.
        /// </summary>
        protected void ClearErrors()
        {
            foreach (var propertyName in Errors.Keys.ToList())
            {
                Errors.Remove(propertyName);
                OnErrorsChanged(propertyName);
            }
        }
    }
}
