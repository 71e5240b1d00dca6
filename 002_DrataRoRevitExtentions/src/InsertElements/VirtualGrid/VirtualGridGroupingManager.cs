/*
 * Implements the grouping manager interface for virtual grids by passing group lookups for a space
 * straight to RvtGroup.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using DrataRo.Revit.Extentions.InsertElements.Grouping;
using DrataRo.Revit.Extentions.InsertElements.VirtualGrid.Grouping;

namespace DrataRo.Revit.Extentions.InsertElements.VirtualGrid
{
    public class VirtualGridGroupingManager : IGroupingManager
    {
        /// <summary>
        /// Adds no filtering or caching; the returned list is whatever RvtGroup gives for this
        /// space and group ID.
        /// </summary>
        public List<FamilyInstance> GetGroupElementsVG(Space space, string groupID)

            => RvtGroup.GetGroupElementsVG(space, groupID);
    }
}
