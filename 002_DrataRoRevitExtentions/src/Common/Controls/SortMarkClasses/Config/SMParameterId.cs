namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The parameters that sort marks are made from.
    /// </summary>
    public enum SMParameterId
    {
        /// <summary>
        /// The wall type's Function (Interior, Exterior, Foundation, ...).
        /// </summary>
        WallFunction
    }
}
