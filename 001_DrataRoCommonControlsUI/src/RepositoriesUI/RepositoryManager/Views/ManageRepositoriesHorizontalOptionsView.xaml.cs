/*
 * Code-behind for a user control whose constructor creates a WpfStylesSHack object, discarding it,
 * before InitializeComponent loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using Ac.Mui;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// Interaction logic for ManageRepositoriesHorizontalOptionsView.xaml
    /// </summary>
    public partial class ManageRepositoriesHorizontalOptionsView : UserControl
    {
        public ManageRepositoriesHorizontalOptionsView()
        {
            new DrataRo.Wpf.UI.WpfStylesSHack();

            InitializeComponent();
        }
    }
}
