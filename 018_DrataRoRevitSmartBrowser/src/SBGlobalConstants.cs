namespace DrataRo.Revit.SmartBrowser
{
    /// <summary>
    /// Names the browser shares across its parts: the index format version, the saved-jobs file
    /// and the columns of the modify-families grid. Column names are plain identifiers, as they go
    /// into DataTable.Select expressions.
    /// </summary>
    public static class SBGlobalConstants
    {
        /// <summary>
        /// Format version written into new library indexes (XmlInformation.Version).
        /// </summary>
        public const string XML_Version = "2.0";

        /// <summary>
        /// File, in the tool's application data folder, that lists the saved modification jobs.
        /// </summary>
        public const string File_SavedJobs = "SavedJobs.xml";

        public const string ColumnName_GUID = "GUID";
        public const string ColumnName_FamilyName = "FamilyName";
        public const string ColumnName_Category = "Category";
        public const string ColumnName_FullPath = "FullPath";
        public const string ColumnName_PngPath = "PngPath";
        public const string ColumnName_DwfxPath = "DwfxPath";
        public const string ColumnName_AGACurrentFamilyTypeInfo = "AGACurrentFamilyTypeInfo";
        public const string ColumnName_AGAoType = "AGAoType";
        public const string ColumnName_AGAFamilyParameters = "AGAFamilyParameters";
    }
}
