using System.Collections.Generic;

namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The enum settings by the id of their parameter.
    /// </summary>
    public class SMEnums : Dictionary<SMParameterId, SMEnum>
    {
    }
}
