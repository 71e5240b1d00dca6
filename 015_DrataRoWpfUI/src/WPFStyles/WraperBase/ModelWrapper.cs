using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using DrataRo.Revit.WPFStyles.ValidationBase;

namespace DrataRo.Revit.WPFStyles.WraperBase
{
    /// <summary>
    /// Wraps a model for editing: properties read and write the model's property of the same name,
    /// the first value of each changed property is kept so IsChanged and the original values can be
    /// told, and every change validates the wrapper again (data annotations, then Validate).
    /// </summary>
    public abstract class ModelWrapper<T> : NotifyDataErrorInfoBase, IValidatableObject
    {
        private readonly Dictionary<string, object> _originalValues = new Dictionary<string, object>();

        /// <summary>
        /// Wraps the given model; it must not be null.
        /// </summary>
        protected ModelWrapper(T model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            Model = model;
        }

        /// <summary>
        /// The wrapped model, which every change is written to at once.
        /// </summary>
        public T Model { get; private set; }

        /// <summary>
        /// True while any property differs from its value when tracking began.
        /// </summary>
        public bool IsChanged
        {
            get { return _originalValues.Count > 0; }
        }

        /// <summary>
        /// Takes the current values as the new original ones.
        /// </summary>
        public void AcceptChanges()
        {
            _originalValues.Clear();
            OnPropertyChanged(nameof(IsChanged));
        }

        /// <summary>
        /// The model's value of the property.
        /// </summary>
        protected TValue GetValue<TValue>([CallerMemberName] string propertyName = null)
        {
            return (TValue)typeof(T).GetProperty(propertyName).GetValue(Model);
        }

        /// <summary>
        /// Writes the value into the model when it differs, tracks the change and validates again.
        /// </summary>
        protected void SetValue<TValue>(TValue newValue, [CallerMemberName] string propertyName = null)
        {
            var propertyInfo = typeof(T).GetProperty(propertyName);
            var currentValue = propertyInfo.GetValue(Model);
            if (Equals(currentValue, newValue))
            {
                return;
            }

            UpdateOriginalValue(currentValue, newValue, propertyName);
            propertyInfo.SetValue(Model, newValue);
            Validate();
            OnPropertyChanged(propertyName);
            OnPropertyChanged(propertyName + "IsChanged");
        }

        /// <summary>
        /// The value the property had when tracking began.
        /// </summary>
        protected TValue GetOriginalValue<TValue>(string propertyName)
        {
            return _originalValues.ContainsKey(propertyName)
                ? (TValue)_originalValues[propertyName]
                : GetValue<TValue>(propertyName);
        }

        /// <summary>
        /// True when the property differs from its value when tracking began.
        /// </summary>
        protected bool GetIsChanged(string propertyName)
        {
            return _originalValues.ContainsKey(propertyName);
        }

        /// <summary>
        /// Validates the whole wrapper and replaces the errors by the results.
        /// </summary>
        protected void Validate()
        {
            ClearErrors();

            var results = new List<ValidationResult>();
            var context = new ValidationContext(this);
            Validator.TryValidateObject(this, context, results, true);

            foreach (var propertyName in results.SelectMany(r => r.MemberNames).Distinct())
            {
                Errors[propertyName] = results.Where(r => r.MemberNames.Contains(propertyName))
                    .Select(r => r.ErrorMessage).Distinct().ToList();
                OnErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// The wrapper's own rules; none by default.
        /// </summary>
        public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            yield break;
        }

        private void UpdateOriginalValue(object currentValue, object newValue, string propertyName)
        {
            if (!_originalValues.ContainsKey(propertyName))
            {
                _originalValues.Add(propertyName, currentValue);
                OnPropertyChanged(nameof(IsChanged));
            }
            else if (Equals(_originalValues[propertyName], newValue))
            {
                _originalValues.Remove(propertyName);
                OnPropertyChanged(nameof(IsChanged));
            }
        }
    }
}
