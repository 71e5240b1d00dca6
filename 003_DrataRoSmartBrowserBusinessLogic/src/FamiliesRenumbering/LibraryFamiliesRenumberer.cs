using System;
using System.Collections.Generic;
using System.Linq;
using DrataRo.Common.Filtering.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Utilities.Comparers;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    /// <summary>
    /// Orders library types by a Sort &amp; Mark configuration and calculates their marks.
    /// </summary>
    public class LibraryFamiliesRenumberer
    {
        private readonly IMessageDialogService _messageDialogService;

        /// <summary>
        /// A renumberer of the document's library types; messages go through messageDialogService.
        /// </summary>
        public LibraryFamiliesRenumberer(DocumentContainer document, IMessageDialogService messageDialogService, IProgressDialogService progressDialogService)
        {
            _messageDialogService = messageDialogService;
        }

        /// <summary>
        /// Sorts the types by the configuration's sort parameters in turn (natural order of their
        /// values, so "2" comes before "10"; types that tie keep their order) and makes each mark
        /// of the configuration's parts: each part's prefix, then the type's value of the part's
        /// parameter or the sort-mark number. The number runs from StartNumber separately for
        /// each text the other parts make, e.g. D-1, D-2, W-1. Values are read through the
        /// filters; a parameter without one is skipped. A configuration without parts is
        /// reported and marks nothing.
        /// </summary>
        public ElementRenumbererResult<ElementAndCalculatedNumber<oType>> RenumberElements(SBSortMarkConfiguration config, List<oType> types, List<IFilterBy<oType, ParameterData, object>> filters)
        {
            var result = new ElementRenumbererResult<ElementAndCalculatedNumber<oType>>();
            if (config == null || types == null)
            {
                return result;
            }
            if (config.NumberingParts.Count == 0)
            {
                _messageDialogService?.ShowOkDialog(SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements"),
                    string.Format(SmartBrowserMui.GetString("messageSortMarkConfigurationHasNoParts", "The configuration {0} has no numbering parts."), config.Name));
                return result;
            }

            var comparer = new AlphanumComparatorFast<string>(false);
            IEnumerable<oType> sorted = types;
            IOrderedEnumerable<oType> ordered = null;
            foreach (ParameterData sortParameter in config.SortParameters)
            {
                IFilterBy<oType, ParameterData, object> filter = FindFilter(filters, sortParameter);
                if (filter == null)
                {
                    continue;
                }
                Func<oType, string> key = t => Convert.ToString(filter.GetValue(t)) ?? "";
                ordered = ordered == null ? sorted.OrderBy(key, comparer) : ordered.ThenBy(key, comparer);
            }
            sorted = ordered ?? sorted;

            var nextNumbers = new Dictionary<string, int>();
            foreach (oType type in sorted)
            {
                string[] texts = config.NumberingParts.Select(p => p.IsSortMarkNumber ? null : Convert.ToString(FindFilter(filters, p.Value)?.GetValue(type))).ToArray();
                string group = string.Join("\u0001", texts);
                if (!nextNumbers.TryGetValue(group, out int number))
                {
                    number = config.StartNumber;
                }
                nextNumbers[group] = number + 1;

                string mark = string.Concat(config.NumberingParts.Select((p, i) => p.Prefix + (p.IsSortMarkNumber ? number.ToString().PadLeft(config.NumberDigits, '0') : texts[i])));
                result.MarkedItems.Add(new ElementAndCalculatedNumber<oType>(type, mark));
            }
            return result;
        }

        private static IFilterBy<oType, ParameterData, object> FindFilter(List<IFilterBy<oType, ParameterData, object>> filters, ParameterData parameter)
        {
            return filters?.Find(f => f.FilterBy != null && f.FilterBy.Equals(parameter));
        }
    }
}
