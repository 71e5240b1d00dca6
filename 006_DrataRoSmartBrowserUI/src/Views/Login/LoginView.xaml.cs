/*
 * Login dialog: it binds LoginViewModel, forwards ViewLoaded once, copies the password box text
 * into the view model on each change and opens hyperlinks outside the window. The view model's
 * Close subscription is removed whichever way the window closes.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.Views.Login
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView(LoginViewModel loginVm)
        {
            if (loginVm != null)
            {
                DataContext = loginVm;
                loginVm.Close += CloseView;
            }

            Loaded += LoginViewModel_Loaded;

            Closed += LoginViewModel_Closed;
            // DataContext is set before the XAML content is created, so bindings resolve against
            // the view model from the start.
            InitializeComponent();
        }

        private void CloseView(bool b)
        {
            // The bool becomes the dialog result, and the Closed handler is detached because this
            // path has already unsubscribed.
            DialogResult = b;
            if (DataContext is ViewModelBase vm)
            {
                vm.Close -= CloseView;
            }
            Closed -= LoginViewModel_Closed;
            Close();
        }
        private void LoginViewModel_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModelBase)?.ViewLoaded();
            Loaded -= LoginViewModel_Loaded;
        }

        private void LoginViewModel_Closed(object sender, System.EventArgs e)
        {
            if (DataContext is ViewModelBase vm)
            {
                vm.Close -= CloseView;
            }
        }
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is LoginViewModel vm)
            {
                // The text is copied on each change because PasswordBox.Password is not a
                // dependency property and cannot be bound in XAML.
                vm.Password = (sender as PasswordBox).Password;
            }

        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The link's absolute URI is passed to Process.Start, and the event is marked handled
            // so the hyperlink does no navigation of its own.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)); ;
            e.Handled = true;
        }
    }

}
