using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace DrataRo.Revit.Extentions.InsertElements.VirtualGrid.Grouping
{
    /// <summary>
    /// Virtual-grid groups: a family instance belongs to a group when its text parameter
    /// GroupIdParameterName holds the group's id.
    /// </summary>
    public static class RvtGroup
    {
        /// <summary>
        /// The instance parameter that holds an instance's group id.
        /// </summary>
        public const string GroupIdParameterName = "GroupID";

        /// <summary>
        /// The family instances of the group whose point lies in the space. A null space or an
        /// empty group id gives an empty list.
        /// </summary>
        public static List<FamilyInstance> GetGroupElementsVG(Space space, string groupID)
        {
            if (space == null || string.IsNullOrEmpty(groupID))
            {
                return new List<FamilyInstance>();
            }
            return new FilteredElementCollector(space.Document).OfClass(typeof(FamilyInstance))
                .Cast<FamilyInstance>()
                .Where(i => i.LookupParameter(GroupIdParameterName)?.AsString() == groupID && i.Space?.Id == space.Id)
                .ToList();
        }
    }
}
