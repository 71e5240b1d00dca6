/*
 * Side-panel view model whose five commands switch a shared OptionsMainViewModel between creating,
 * loading, managing, synchronizing and viewing library information. Each handler writes straight
 * into the main view model: it sets its State, swaps in new navigation and side-panel view models,
 * sets the window title text, and on some paths reloads library information for a storage
 * location. The create and load paths clear the form fields and validation messages through two
 * helpers, while the manage path clears only the fields.
 */
using System.Windows;
using Prism.Events;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.UI.Common.Enums;
using DrataRo.SmartBrowser.Mui;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.Models;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;

public class OptionSelectionViewModel : ISideOptionsViewModel
{
	private OptionsMainViewModel _optionsMainVm;
	/// <summary>
	/// Default label, replaced in the constructor when the browser type is GCW_AP.
	/// </summary>
	private string _creationLabelText = SmartBrowserMui.GetString("labelCreateNewLibrary", "");

	public OptionsMainViewModel OptionsMainVm
	{
		get => _optionsMainVm;
		set
		{
			SetProperty(ref _optionsMainVm, value);
		}
	}

	public string CreationLabelText
	{
		get => _creationLabelText;
		set
		{
			SetProperty(ref _creationLabelText, value);
		}
	}

	public RelayCommand CreateNewLibView
	{
		get;
		private set;
	}

	public RelayCommand LoadExistingLibView
	{
		get;
		private set;
	}

	public RelayCommand ManageSelectedView
	{
		get;
		private set;
	}

	public RelayCommand SynchronizeCommand
	{
		get;
		private set;
	}

	public RelayCommand LibInformationView
	{
		get;
		private set;
	}

	/// <summary>
	/// The field is assigned before BrowserType is read, so a null argument throws at the type
	/// check.
	/// </summary>
	public OptionSelectionViewModel(OptionsMainViewModel optionsMainVM) : base()
	{
		_optionsMainVm = optionsMainVM;
		if (_optionsMainVm.BrowserType == SmartBrowserType.GCW_AP)
		{
			CreationLabelText = SmartBrowserMui.GetString("labelCreateAndShareNewLibrary", "");
		}
		CreateNewLibView = new RelayCommand(ExecuteCreateNewLibView);
		LoadExistingLibView = new RelayCommand(ExecuteLoadExistingLibView);
		ManageSelectedView = new RelayCommand(ExecuteManageSelectedView);
		SynchronizeCommand = new RelayCommand(ExecuteSynchronizeCommand);
		LibInformationView = new RelayCommand(ExecuteLibInformationView);
	}

	private void ExecuteCreateNewLibView(object obj)
	{
		// Creation always starts in local, not cloud, mode with workspace selection hidden.
		_optionsMainVm.IsLocal = true;
		_optionsMainVm.IsCloud = false;
		_optionsMainVm.WorkspaceSelectionVisibility = Visibility.Collapsed;
		_optionsMainVm.State = OptionsMainVMState.New;
		// The side panel comes from CreateNewLibViewModel.GetInstance rather than a new instance,
		// unlike the other handlers.
		_optionsMainVm.SideOptionsVm = CreateNewLibViewModel.GetInstance(_optionsMainVm, _optionsMainVm.EventAggregator);
		_optionsMainVm.NavigationVm = new LibrarySelectionForCreateViewModel(_optionsMainVm);
		_optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelCreateNewLibrary", "");
		// Library information is loaded with an empty location only when locations are available;
		// the fields are cleared after this load, not before.
		if (_optionsMainVm.AvailableLibraryLocations != null)
		{
			_optionsMainVm.GetLibraryInformation(new XmlInformationProviderArgs(string.Empty));
		}
		EmptyAllTextBoxes();
		ResetAllVisibility();
	}

	public Visibility CreateNewLibViewVisibility
	{
		get
		{
			// The null-conditional compares null with G01 when there is no main view model, which
			// is unequal, so the button is then Visible.
			if (_optionsMainVm?.BrowserType != SmartBrowserType.G01)
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}
	}

	/// <summary>
	/// Fields and validation flags are reset before the mode switch, the reverse of the create
	/// path.
	/// </summary>
	private void ExecuteLoadExistingLibView(object obj)
	{
		EmptyAllTextBoxes();
		ResetAllVisibility();
		_optionsMainVm.IsLocal = true;
		_optionsMainVm.IsCloud = false;
		_optionsMainVm.State = OptionsMainVMState.New;
		_optionsMainVm.NavigationVm = new LibrarySelectionForLoadViewModel(_optionsMainVm);
		_optionsMainVm.SideOptionsVm = new LoadExistingLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
		_optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelConnectExistingLibrary", "");
	}

	/// <summary>
	/// Validation flags are left as they are here, and ActiveLibraryLocation must be non-null
	/// because both the title and the reload read it.
	/// </summary>
	private void ExecuteManageSelectedView(object obj)
	{
		EmptyAllTextBoxes();
		_optionsMainVm.State = OptionsMainVMState.Edit;
		_optionsMainVm.NavigationVm = new ManageLibrarySelectionViewModel(_optionsMainVm);
		_optionsMainVm.SideOptionsVm = new LibraryInformationReviewViewModel(_optionsMainVm, _optionsMainVm.EventAggregator, true);
		// Title reads as the localized label followed by the storage name in single quotes, for
		// example label 'Main'.
		_optionsMainVm.WindowContentText = $"{SmartBrowserMui.GetString("labelManageLibrary", "")} '{_optionsMainVm.ActiveLibraryLocation.StorageName}'";
		_optionsMainVm.LibraryNameEnabledMode = true;
		_optionsMainVm.GetLibraryInformation(new XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation));
	}

	public Visibility ManageSelectedViewVisibility
	{
		get
		{
			if (_optionsMainVm?.BrowserType != SmartBrowserType.G01)
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}
	}

	private void ExecuteSynchronizeCommand(object obj)
	{
		// Does nothing when no main view model is set.
		_optionsMainVm?.ExecuteSynchronizeCommand(obj);
	}

	public Visibility SynchronizeCommandVisibility
	{
		get
		{
			if (_optionsMainVm?.BrowserType != SmartBrowserType.G01)
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}
	}

	/// <summary>
	/// Only the side panel, title and location-path visibility change; State and NavigationVm keep
	/// their current values.
	/// </summary>
	private void ExecuteLibInformationView(object obj)
	{
		_optionsMainVm.SideOptionsVm = new LibraryInformationViewModel(_optionsMainVm, _optionsMainVm.EventAggregator, true);
		_optionsMainVm.LocationPathSelectionVisibility = Visibility.Visible;
		OnPropertyChanged("LocationPathSelectionVisibility");
		_optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelLibraryInformation", "");
		_optionsMainVm.GetLibraryInformation(new XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation));
	}

	/// <summary>
	/// Clears every form field on the main view model; LibInformation and LibraryInformationVm must
	/// be non-null.
	/// </summary>
	private void EmptyAllTextBoxes()
	{
		_optionsMainVm.StorageLibraryNameText = string.Empty;
		_optionsMainVm.StorageLibraryLocationText = string.Empty;
		_optionsMainVm.StorageCloudLocationText = string.Empty;
		_optionsMainVm.FamiliesLocationText = string.Empty;
		// A new collection is assigned instead of clearing the old one, so views bound to the old
		// instance keep its items.
		_optionsMainVm.FamiliesLocations = new System.Collections.ObjectModel.ObservableCollection<string>();
		_optionsMainVm.ExtraFilesLocationText = string.Empty;
		_optionsMainVm.LibInformation.CompanyName = string.Empty;
		_optionsMainVm.LibInformation.PersonCreated = string.Empty;
		_optionsMainVm.LibInformation.ShortDescription = string.Empty;
		_optionsMainVm.LibInformation.ModificationDescription = string.Empty;
		_optionsMainVm.LibraryInformationVm.Image = string.Empty;
	}

	/// <summary>
	/// Hides the three existence-validation messages so stale warnings do not carry into the next
	/// mode.
	/// </summary>
	private void ResetAllVisibility()
	{
		_optionsMainVm.LibraryExistValidationVisibility = Visibility.Collapsed;
		_optionsMainVm.LocationExistValidationVisibility = Visibility.Collapsed;
		_optionsMainVm.ElementsExistValidationVisibility = Visibility.Collapsed;
	}
}
