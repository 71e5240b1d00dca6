using System.Collections.Generic;
using DrataRo.Common.Model;
using DrataRo.CommonControls.UI.GetValueViews;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Services
{
    /// <summary>
    /// The parameters the marks may be written to, offered in the Sort &amp; Mark dialog.
    /// </summary>
    public class SortMarkWriteToParameterProvider : ISimpleListSelectionProvider<ParameterData>
    {
        /// <summary>
        /// Offers availableItems (the list itself, so the caller may still remove entries).
        /// </summary>
        public SortMarkWriteToParameterProvider(List<DisplayModel<ParameterData>> availableItems)
        {
            AvailableItems = availableItems ?? new List<DisplayModel<ParameterData>>();
        }

        /// <summary>
        /// The parameters offered, in order.
        /// </summary>
        public List<DisplayModel<ParameterData>> AvailableItems { get; }
    }
}
