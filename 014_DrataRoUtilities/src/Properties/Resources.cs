namespace DrataRo.Utilities.Properties
{
    /// <summary>
    /// Default folder names under the per-user application-data folder, used when the session
    /// has not set the product and sub-product.
    /// </summary>
    internal static class Resources
    {
        internal static string ApplicationData_ProductC71 => "Tools 4 Revit";

        internal static string ApplicationData_SubProductC71 => "SmartBrowser";
    }
}
