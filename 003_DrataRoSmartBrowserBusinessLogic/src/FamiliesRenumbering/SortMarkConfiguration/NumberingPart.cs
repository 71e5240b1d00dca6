namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration
{
    /// <summary>
    /// One part of a mark: a text prefix followed by the value of a parameter, or by the running
    /// sort-mark number.
    /// </summary>
    public class NumberingPart<T>
    {
        /// <summary>
        /// For the XML serializer.
        /// </summary>
        public NumberingPart()
        {
        }

        /// <summary>
        /// The part of value; isSortMarkNumber makes it the running number.
        /// </summary>
        public NumberingPart(T value, bool isSortMarkNumber = false)
        {
            Value = value;
            IsSortMarkNumber = isSortMarkNumber;
        }

        /// <summary>
        /// Whose value the part shows.
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// True when the part is the running sort-mark number.
        /// </summary>
        public bool IsSortMarkNumber { get; set; }

        /// <summary>
        /// Text put before the part, e.g. "D-".
        /// </summary>
        public string Prefix { get; set; } = "";
    }
}
