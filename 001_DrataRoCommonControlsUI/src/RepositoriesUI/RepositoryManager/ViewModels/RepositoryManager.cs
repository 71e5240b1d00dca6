using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DrataRo.CommonControls.DTO;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using DrataRo.Repository.Repositories.Interfaces;
using Prism.Events;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// Keeps named configurations in a repository, for the repository toolbar
    /// (ManageRepositoriesHorizontalOptionsView) and the view model it is wired to through one event
    /// aggregator. The toolbar's buttons publish the Repository*InvokedEvent events; the view model
    /// answers them with the configuration to store (RepositorySaveEvent, RepositorySaveAsEvent,
    /// RepositoryRenameEvent, RepositoryDeleteEvent), which the manager stores before it publishes
    /// RepositoryChangedEvent with the current configuration.
    /// </summary>
    public class RepositoryManager<T> : BindableBase where T : class, INamedConfiguration
    {
        private readonly IRepository<List<T>> _repository;
        private readonly IEventAggregator _eventAggregator;
        private T _currentConfig;

        /// <summary>
        /// Manager of the configurations stored in repository, talking through eventAggregator.
        /// </summary>
        public RepositoryManager(IRepository<List<T>> repository, IEventAggregator eventAggregator)
        {
            _repository = repository;
            _eventAggregator = eventAggregator;
            Configurations = new ObservableCollection<T>(repository.Load() ?? new List<T>());

            SaveCommand = new RelayCommand(o => _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish());
            SaveAsCommand = new RelayCommand(o => _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Publish());
            RenameCommand = new RelayCommand(o => _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Publish());
            DeleteCommand = new RelayCommand(o => _eventAggregator.GetEvent<RepositoryDeleteInvokedEvent>().Publish());

            _eventAggregator.GetEvent<RepositorySaveEvent<T>>().Subscribe(Save);
            _eventAggregator.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(Save);
            _eventAggregator.GetEvent<RepositoryRenameEvent<T>>().Subscribe(Rename);
            _eventAggregator.GetEvent<RepositoryDeleteEvent<T>>().Subscribe(Delete);
        }

        /// <summary>
        /// The stored configurations.
        /// </summary>
        public ObservableCollection<T> Configurations { get; }

        /// <summary>
        /// The configuration picked in the toolbar; a change is published as RepositoryChangedEvent.
        /// </summary>
        public T CurrentConfig
        {
            get => _currentConfig;
            set
            {
                if (SetProperty(ref _currentConfig, value))
                {
                    _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(value);
                }
            }
        }

        /// <summary>
        /// Publishes RepositorySaveInvokedEvent.
        /// </summary>
        public ICommand SaveCommand { get; }

        /// <summary>
        /// Publishes RepositorySaveAsInvokedEvent.
        /// </summary>
        public ICommand SaveAsCommand { get; }

        /// <summary>
        /// Publishes RepositoryRenameInvokedEvent.
        /// </summary>
        public ICommand RenameCommand { get; }

        /// <summary>
        /// Publishes RepositoryDeleteInvokedEvent.
        /// </summary>
        public ICommand DeleteCommand { get; }

        /// <summary>
        /// Stores the configuration in place of the one with its name, or as a new one.
        /// </summary>
        private void Save(T config)
        {
            if (config == null)
            {
                return;
            }
            int index = IndexOfName(config.Name);
            if (index >= 0)
            {
                Configurations[index] = config;
            }
            else
            {
                Configurations.Add(config);
            }
            Store(config);
        }

        /// <summary>
        /// Stores the renamed configuration in place of the current one.
        /// </summary>
        private void Rename(T config)
        {
            if (config == null)
            {
                return;
            }
            int index = Configurations.IndexOf(_currentConfig);
            if (index < 0)
            {
                index = IndexOfName(config.Name);
            }
            if (index >= 0)
            {
                Configurations[index] = config;
            }
            else
            {
                Configurations.Add(config);
            }
            Store(config);
        }

        /// <summary>
        /// Removes the configuration with its name; the first remaining one becomes current.
        /// </summary>
        private void Delete(T config)
        {
            int index = config == null ? -1 : IndexOfName(config.Name);
            if (index < 0)
            {
                return;
            }
            Configurations.RemoveAt(index);
            Store(Configurations.FirstOrDefault());
        }

        private int IndexOfName(string name)
        {
            for (int i = 0; i < Configurations.Count; i++)
            {
                if (Configurations[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Writes the list to the repository, makes current the configuration to show and
        /// publishes it.
        /// </summary>
        private void Store(T current)
        {
            _repository.Save(Configurations.ToList());
            _currentConfig = current;
            OnPropertyChanged(nameof(CurrentConfig));
            _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(current);
        }
    }
}
