using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers
{
    /// <summary>
    /// Bindable wrapper of a search model: GetValue and SetValue read and write the model's
    /// property of the same name, and SetValue raises PropertyChanged.
    /// </summary>
    public class ModelWrapperSB<T> : INotifyPropertyChanged
    {
        public ModelWrapperSB(T model)
        {
            Model = model;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Model { get; }

        protected TValue GetValue<TValue>([CallerMemberName] string propertyName = null)
        {
            return (TValue)typeof(T).GetProperty(propertyName).GetValue(Model);
        }

        protected void SetValue<TValue>(TValue value, [CallerMemberName] string propertyName = null)
        {
            typeof(T).GetProperty(propertyName).SetValue(Model, value);
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
