/*
 * A dialog window laid out in XAML whose close button sets DialogResult to false and closes, so a
 * ShowDialog caller receives false.
 */
using Prism.Mvvm;
using System.Windows;

namespace DrataRo.CommonControls.UI.ReportViews
{
    /// <summary>
    /// Interaction logic for ProcessedElementsWithWarningsReportView.xaml
    /// </summary>
    public partial class ProcessedElementsWithWarningsReportView : Window
    {
        public ProcessedElementsWithWarningsReportView()
        {
            this.InitializeComponent();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
