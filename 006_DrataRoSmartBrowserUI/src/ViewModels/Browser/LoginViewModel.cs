using System;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Constants;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// The cloud sign-in dialog (LoginView). The client publishes the login event on success, and
    /// the dialog then closes with true.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        private string _email;
        private string _password;
        private string _errorMessage;

        /// <summary>
        /// The user's e-mail.
        /// </summary>
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        /// <summary>
        /// Set by the view from its password box.
        /// </summary>
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        /// <summary>
        /// Why the last sign-in failed; empty before any attempt.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        /// <summary>
        /// The cloud service's page, linked from the dialog.
        /// </summary>
        public string ServiceUrl => GlobalConstants.SBApiUrl;

        public RelayCommandWithRS LoginCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        public LoginViewModel(IEventAggregator eventAggregator)
        {
            LoginCommand = new RelayCommandWithRS(ExecuteLoginCommand, o => !string.IsNullOrWhiteSpace(Email));
            CancelCommand = new RelayCommand(o => CloseView(false));
        }

        /// <summary>
        /// A new sign-in starts without the password and message of the last one.
        /// </summary>
        public override void ViewLoaded()
        {
            Password = null;
            ErrorMessage = null;
        }

        private void ExecuteLoginCommand(object obj)
        {
            try
            {
                var response = ApiClient.GetInstance().Login(Email, Password);
                if (response.success)
                {
                    ErrorMessage = null;
                    CloseView(true);
                    return;
                }
            }
            catch (Exception)
            {
                // reported below
            }

            ErrorMessage = SmartBrowserMui.GetString("messageLoginFailed", "Sign-in failed. Check the e-mail and password.");
        }
    }
}
