/*
 * Builds the options user control from its XAML, swallowing any exception that loading throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using DrataRo.SmartBrowser.UI.Views.OptionsView.CloudLibraryRepository;
using DrataRo.SmartBrowser.UI.Views.OptionsView.ExternalLibraryFilesRepository;
using DrataRo.SmartBrowser.UI.Views.OptionsView.LibraryReaderRepository;
using DrataRo.SmartBrowser.UI.Views.OptionsView.LibraryRepository;
using DrataRo.SmartBrowser.UI.Views.OptionsView.LibrarySynchronization;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView {
   public partial class OptionsMainView : UserControl {

      public OptionsMainView() {

         try {
            // A failed load leaves the control partly or wholly empty rather than failing whatever
            // creates it.
            InitializeComponent();
         } catch (Exception) { }
      }
   }
}
