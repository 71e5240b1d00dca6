namespace DrataRo.Revit.Extentions.Utilities
{
    /// <summary>
    /// The shared-parameter settings kept with a parameter's modification record.
    /// </summary>
    public class SharedParametersSettings
    {
    }
}
