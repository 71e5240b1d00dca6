using System.Windows;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Views
{
    /// <summary>
    /// The Sort &amp; Mark dialog; its DataContext is a SortMarkMainViewModel, whose Close the
    /// caller joins to CloseView.
    /// </summary>
    public partial class SortMarkMainView : Window
    {
        private readonly bool _isModal;

        /// <summary>
        /// isModal: the window is shown with ShowDialog, so closing it sets the dialog result.
        /// </summary>
        public SortMarkMainView(bool isModal)
        {
            _isModal = isModal;
            new DrataRo.Wpf.UI.WpfStylesSHack();
            InitializeComponent();
        }

        /// <summary>
        /// Closes the window; a modal one returns result from ShowDialog.
        /// </summary>
        public void CloseView(bool result)
        {
            if (_isModal)
            {
                DialogResult = result;
            }
            Close();
        }
    }
}
