namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The sort-mark settings of one enumerated parameter; each kind of enum derives from it.
    /// </summary>
    public abstract class SMEnum
    {
    }
}
