using System;
using System.Collections.Generic;

namespace DrataRo.CommonControls.UI.ToolTipModlessWindow
{
    /// <summary>
    /// The help pages, as listed by the help site's index (keys only) or as kept for offline use
    /// in Help.xml (keys with their pages).
    /// </summary>
    public class HelpItemsList
    {
        /// <summary>
        /// When the pages were last downloaded; null when they never were.
        /// </summary>
        public DateTime? LastSyncDate { get; set; }

        /// <summary>
        /// True when the stored pages are shown instead of the online ones.
        /// </summary>
        public bool IsOfflineMode { get; set; }

        /// <summary>
        /// The pages, in the index's order.
        /// </summary>
        public List<HelpItem> Items { get; set; } = new List<HelpItem>();
    }

    /// <summary>
    /// One help page.
    /// </summary>
    public class HelpItem
    {
        /// <summary>
        /// The help key the page is shown for.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The page's HTML.
        /// </summary>
        public string Content { get; set; }
    }
}
