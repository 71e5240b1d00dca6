using System.Collections.Generic;
using DrataRo.Common.Model;

namespace DrataRo.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// The items a user can pick one from.
    /// </summary>
    public interface ISimpleListSelectionProvider<T>
    {
        /// <summary>
        /// The items offered, in order.
        /// </summary>
        List<DisplayModel<T>> AvailableItems { get; }
    }
}
