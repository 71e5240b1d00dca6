using System.Collections.Generic;
using System.Linq;
using DrataRo.CommonControls.UI.ReportViews;

namespace DrataRo.CommonControls.UI.ReportService
{
    /// <summary>
    /// Shows reports of finished runs.
    /// </summary>
    public interface IReportService
    {
        /// <summary>
        /// Shows the items in the report window; info may give "Title" and
        /// "ItemDescriptionColumnName" (the item column's header).
        /// </summary>
        void ShowExportReportView(List<SimpleReportItemViewModel> items, Dictionary<string, string> info);
    }

    /// <summary>
    /// Shows reports in the processed-elements report window.
    /// </summary>
    public class ReportService : IReportService
    {
        /// <inheritdoc />
        public void ShowExportReportView(List<SimpleReportItemViewModel> items, Dictionary<string, string> info)
        {
            var view = new ProcessedElementsWithWarningsReportView();
            view.DataContext = CreateReport(items, info);
            if (info != null && info.TryGetValue("Title", out string title) && !string.IsNullOrWhiteSpace(title))
            {
                view.Title = title;
            }
            view.ShowDialog();
        }

        /// <summary>
        /// The report of the items: each counts as processed, and as failed when it has a message.
        /// </summary>
        private static ProcessedElementsWithWarningsReportViewModel CreateReport(List<SimpleReportItemViewModel> items, Dictionary<string, string> info)
        {
            items = items ?? new List<SimpleReportItemViewModel>();
            string title = null;
            string columnHeader = null;
            info?.TryGetValue("Title", out title);
            info?.TryGetValue("ItemDescriptionColumnName", out columnHeader);
            int failed = items.Count(i => !string.IsNullOrWhiteSpace(i.Message));
            return new ProcessedElementsWithWarningsReportViewModel(title, null, null, null, items.Count, items.Count - failed, failed, columnHeader, items);
        }
    }
}
