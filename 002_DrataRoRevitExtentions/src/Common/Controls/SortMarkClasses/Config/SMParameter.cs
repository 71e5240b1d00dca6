namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// One parameter that sort marks are made from, as found in the document.
    /// </summary>
    public class SMParameter
    {
        public SMParameterId Id { get; set; }

        /// <summary>
        /// The name shown to the user.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// False when the document has no such parameter.
        /// </summary>
        public bool Exists { get; set; }
    }
}
