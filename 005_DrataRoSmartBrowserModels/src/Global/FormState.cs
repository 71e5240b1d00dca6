namespace DrataRo.Global
{
    /// <summary>
    /// How a form opens a record. View and ViewMode are one value under two names.
    /// </summary>
    public enum FormState
    {
        New,
        Edit,
        View,
        ViewMode = View,
        Review
    }
}
