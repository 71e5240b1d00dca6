namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers
{
    /// <summary>
    /// Bindable wrapper of a value-getter choice.
    /// </summary>
    public class FamilyValuesGetterFactoryWrapper : ModelWrapperSB<FamilyValuesGetterFactory>
    {
        public FamilyValuesGetterFactoryWrapper(FamilyValuesGetterFactory model) : base(model)
        {
        }
    }
}
