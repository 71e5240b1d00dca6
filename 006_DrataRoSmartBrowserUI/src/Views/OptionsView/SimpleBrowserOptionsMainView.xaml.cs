/*
 * Shows the company library repository view model in a window whose content-based sizing ends
 * after load, closing with the result the model's Close event passes and detaching from the model
 * however the window closes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DrataRo.SmartBrowser.UI.Views.OptionsView.CompanyLibraryRepository;
using System.Windows.Controls;
using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView {
  public partial class SimpleBrowserOptionsMainView : Window {

    public SimpleBrowserOptionsMainView(CompanyLibraryRepositoryViewModel viewModel) {
      InitializeComponent();
      this.DataContext = viewModel;

      viewModel.Close += CloseView;

      this.Loaded += OptionsMainView_Loaded;
      Closed += OptionsMainView_Closed;
    }

    private void OptionsMainView_Loaded(object sender, RoutedEventArgs e) {

      // After the first layout, later content changes no longer resize the window.
      this.SizeToContent = SizeToContent.Manual;

      (this.DataContext as ViewModelBase)?.ViewLoaded();
      this.Loaded -= OptionsMainView_Loaded;

    }


    void CloseView(bool b) {
      DialogResult = b;

      if (this.DataContext is ViewModelBase viewModel)
        viewModel.Close -= CloseView;

      // Removed first so the unsubscribe above is not repeated while Close runs.
      Closed -= OptionsMainView_Closed;
      Close();
    }

    private void OptionsMainView_Closed(object sender, EventArgs e) {

      if (this.DataContext is ViewModelBase viewModel)
        viewModel.Close -= CloseView;


    }

  }
}
