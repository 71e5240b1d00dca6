namespace DrataRo.Common.Model
{
    /// <summary>
    /// A display item (Id and Name) that carries the value it stands for.
    /// </summary>
    public class DisplayModel<TValue> : DisplayModel
    {
        /// <summary>
        /// Item with the id and name shown for value.
        /// </summary>
        public DisplayModel(string id, string name, TValue value)
            : base(id, name)
        {
            Value = value;
        }

        /// <summary>
        /// The value the item stands for.
        /// </summary>
        public TValue Value { get; }
    }
}
