using System.Drawing;

namespace DrataRo.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// Background colours of the modify-families grid's cells and their counterparts in an
    /// exported sheet. The five grid colours differ from each other, as the export maps them by
    /// colour.
    /// </summary>
    public static class GlobalColorValues
    {
        /// <summary>
        /// Columns the rows are grouped by (family name, category).
        /// </summary>
        public static readonly Color GroupingParameter = Color.FromArgb(198, 217, 241);
        public static readonly Color GroupingParameterExcel = Color.FromArgb(204, 204, 255);

        /// <summary>
        /// Type parameters.
        /// </summary>
        public static readonly Color Color_typeParameter = Color.FromArgb(255, 250, 205);
        public static readonly Color Color_typeParameterExcel = Color.FromArgb(255, 255, 153);

        /// <summary>
        /// Values that cannot be changed.
        /// </summary>
        public static readonly Color Color_readOnlyValue = Color.FromArgb(217, 217, 217);
        public static readonly Color Color_readOnlyValueExcel = Color.FromArgb(192, 192, 192);

        /// <summary>
        /// Cells of a parameter the row's family does not have.
        /// </summary>
        public static readonly Color Color_noParameter = Color.FromArgb(128, 128, 128);
        public static readonly Color Color_noParameterExcel = Color.FromArgb(128, 128, 128);

        /// <summary>
        /// Values a formula defines.
        /// </summary>
        public static readonly Color Color_definedByFormula = Color.FromArgb(214, 238, 208);
        public static readonly Color Color_definedByFormulaExcel = Color.FromArgb(204, 255, 204);
    }
}
