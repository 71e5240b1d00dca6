using System.Collections.Generic;

namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The sort-mark parameters by id.
    /// </summary>
    public class SMParameters : Dictionary<SMParameterId, SMParameter>
    {
        /// <summary>
        /// The parameter with the id, or null when there is none.
        /// </summary>
        public SMParameter GetItem(SMParameterId id)
        {
            return TryGetValue(id, out SMParameter parameter) ? parameter : null;
        }
    }
}
