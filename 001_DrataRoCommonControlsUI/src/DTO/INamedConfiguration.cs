namespace DrataRo.CommonControls.DTO
{
    /// <summary>
    /// A configuration that is stored and picked by its name.
    /// </summary>
    public interface INamedConfiguration
    {
        /// <summary>
        /// The configuration's name, unique among the stored ones.
        /// </summary>
        string Name { get; }
    }
}
