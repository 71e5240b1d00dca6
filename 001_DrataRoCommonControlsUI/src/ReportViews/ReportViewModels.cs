using System.Collections.Generic;
using Ac.Mui;

namespace DrataRo.CommonControls.UI.ReportViews
{
    /// <summary>
    /// One line of a report: an item with its message, listed under its group.
    /// </summary>
    public class SimpleReportItemViewModel
    {
        /// <summary>
        /// A line for item name under group, with message.
        /// </summary>
        public SimpleReportItemViewModel(string group, string name, string message)
        {
            Group = group;
            Name = name;
            Message = message;
        }

        /// <summary>
        /// What the line is listed under (e.g. a family, or a kind of change).
        /// </summary>
        public string Group { get; }

        /// <summary>
        /// The item (e.g. an element or a family).
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The warning or note for the item.
        /// </summary>
        public string Message { get; }
    }

    /// <summary>
    /// The report of a run over many elements: how many were processed, succeeded and failed, and
    /// the items with their warnings.
    /// </summary>
    public class ProcessedElementsWithWarningsReportViewModel
    {
        /// <summary>
        /// A report; a null description, success label or failure label is left out or given its
        /// default text, and a null item column header becomes "Element Id".
        /// </summary>
        public ProcessedElementsWithWarningsReportViewModel(string title, string description, string succeededLabel, string failedLabel,
            int total, int succeeded, int failed, string itemColumnHeader, List<SimpleReportItemViewModel> items)
        {
            Title = title;
            Description = description;
            Total = total;
            Succeeded = succeeded;
            Failed = failed;
            ItemColumnHeader = itemColumnHeader ?? Localization.GetString("columnHeaderElementId", "Element Id");
            Items = items ?? new List<SimpleReportItemViewModel>();
            Summary = string.Format("{0}: {1}   {2}: {3}   {4}: {5}",
                Localization.GetString("labelTotal", "Total"), total,
                succeededLabel ?? Localization.GetString("labelSucceeded", "Succeeded"), succeeded,
                failedLabel ?? Localization.GetString("labelFailed", "Failed"), failed);
        }

        /// <summary>
        /// Heading of the report.
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Text under the heading, or null.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Number of items processed.
        /// </summary>
        public int Total { get; }

        /// <summary>
        /// Number of items that succeeded.
        /// </summary>
        public int Succeeded { get; }

        /// <summary>
        /// Number of items that failed.
        /// </summary>
        public int Failed { get; }

        /// <summary>
        /// The counts in one line.
        /// </summary>
        public string Summary { get; }

        /// <summary>
        /// Header of the item column.
        /// </summary>
        public string ItemColumnHeader { get; }

        /// <summary>
        /// The lines, in order.
        /// </summary>
        public List<SimpleReportItemViewModel> Items { get; }
    }
}
