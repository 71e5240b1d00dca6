using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace DrataRo.Revit.Extentions.InsertElements.Grouping
{
    /// <summary>
    /// Finds the elements of a group of inserted elements.
    /// </summary>
    public interface IGroupingManager
    {
        /// <summary>
        /// The family instances of the group that lie in the space.
        /// </summary>
        List<FamilyInstance> GetGroupElementsVG(Space space, string groupID);
    }
}
