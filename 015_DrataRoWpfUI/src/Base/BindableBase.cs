using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

// The WPF base library is known under two names, DrataRo.Wpf.UI.Base and its older name
// DrataRo.Revit.WPFStyles.Base, and some files import both. The shared base classes are therefore
// declared once in the enclosing namespace DrataRo: every DrataRo.* file finds them there before it
// looks at its using directives, so neither import makes the simple names ambiguous.
namespace DrataRo
{
    /// <summary>
    /// Base of bindable models: raises PropertyChanged when a property changes.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after a property value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged, only when it differs from the stored one.
        /// Returns true when the value changed.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Raises PropertyChanged for the named property (the caller's name when omitted).
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
