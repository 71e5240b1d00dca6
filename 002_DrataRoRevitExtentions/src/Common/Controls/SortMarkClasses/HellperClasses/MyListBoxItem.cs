namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// A list box entry that shows its text and carries a key.
    /// </summary>
    public class MyListBoxItem
    {
        public MyListBoxItem(object key, string text)
        {
            Key = key;
            Text = text;
        }

        public object Key { get; }

        public string Text { get; }

        /// <summary>
        /// The list box shows this text.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
