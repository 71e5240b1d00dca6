namespace DrataRo.SmartBrowser.Models
{
    /// <summary>
    /// The edition (or host add-in) a browser runs as. It decides which settings stores, library
    /// groups and options the browser offers.
    /// </summary>
    public enum SmartBrowserType
    {
        SbBrowser,
        SbInserter,
        SbLocalInserter,
        SbPublic,
        SbSourceDependent,
        Local,
        Family,
        XYZ,
        Revit,
        Business,
        Free,
        G01,
        GCW_AP,
        RevitAdonCLI,
        RevitAdonEdit,
        RevitAdonInsertMenu,
        RevitAdonOpen
    }
}
