/*
 * Shows the options view model in a window, turns the model's Close request into the dialog
 * result, and detaches from the model on whichever close path runs first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView {
  public partial class BrowserOptionsMainView : Window {

    public BrowserOptionsMainView(OptionsMainViewModel viewModel) {
      InitializeComponent();

      this.DataContext = viewModel;
      viewModel.Close += CloseView;

      this.Loaded += OptionsMainView_Loaded;
      Closed += OptionsMainView_Closed;
    }

    private void OptionsMainView_Loaded(object sender, RoutedEventArgs e) {

      (this.DataContext as ViewModelBase)?.ViewLoaded();
      // Unhooking itself keeps ViewLoaded to one call per window.
      this.Loaded -= OptionsMainView_Loaded;

    }

    void CloseView(bool b) {
      // Valid only when the window was opened with ShowDialog; otherwise WPF throws.
      DialogResult = b;

      if (this.DataContext is ViewModelBase viewModel)
        viewModel.Close -= CloseView;

      Closed -= OptionsMainView_Closed;
      Close();
    }

    /// <summary>
    /// Covers closes the model did not request, such as the title-bar button.
    /// </summary>
    private void OptionsMainView_Closed(object sender, EventArgs e) {

      if (this.DataContext is ViewModelBase viewModel)
        viewModel.Close -= CloseView;


    }

  }
}
