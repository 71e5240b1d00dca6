/*
 * Keeps the browser popup open while the pointer is over the expander and lets it close normally
 * once the pointer leaves, by toggling StaysOpen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    /// <summary>
    /// Interaction logic for FamiliesTreeView.xaml
    /// </summary>
    public partial class FamiliesTreeView : UserControl
    {
        public FamiliesTreeView()
        {
            try
            {
                InitializeComponent();
            }
            catch (System.Exception) { }
        }

        private void ExpanderMouseEnter(object sender, MouseEventArgs e)
        {
            // A Popup with StaysOpen false closes when the mouse is pressed outside it.
            browserPopup.StaysOpen = true;

        }

        private void ExpanderMouseLeave(object sender, MouseEventArgs e)
        {
            browserPopup.StaysOpen = false;
        }
    }
}
