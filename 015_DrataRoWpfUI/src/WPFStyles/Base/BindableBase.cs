namespace DrataRo.Revit.WPFStyles.Base
{
    /// <summary>
    /// The shared DrataRo.BindableBase under the library's older name, for code that names it in
    /// full (009 DisplayModel). Code that uses the simple name gets DrataRo.BindableBase itself.
    /// </summary>
    public abstract class BindableBase : DrataRo.BindableBase
    {
    }
}
