using System.Windows;
using DrataRo.Wpf.UI.Base;
using DrataRo.Wpf.UI.Events;

namespace DrataRo.CommonControls.UI.ToolTipModlessWindow
{
    /// <summary>
    /// The help side window: shows the help page of TooltipModlessViewModel and follows the main
    /// window's position.
    /// </summary>
    public partial class TooltipModlessView : Window
    {
        /// <summary>
        /// A help window showing the view model's pages.
        /// </summary>
        public TooltipModlessView(TooltipModlessViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
            SizeChanged += (sender, e) =>
            {
                viewModel.ActualWidth = ActualWidth;
                viewModel.ActualHeight = ActualHeight;
            };
        }

        /// <summary>
        /// Asks for the help pages to be downloaded for offline use.
        /// </summary>
        private void SyncButton_Click(object sender, RoutedEventArgs e)
        {
            EventAgregatorProvider.GetWpfUIEventAggregator().GetEvent<PressWindowsChromeSyncButtonEvent>().Publish();
        }
    }
}
