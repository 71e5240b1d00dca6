/*
 * Wraps a SearchModel for binding. SearchCriteria and SearchFilterFactory go through the base
 * GetValue and SetValue. The value-getter factory is held as its own wrapper, which Initialize
 * builds from the model and then keeps in sync with it.
 */
using DrataRo.Repository.Data.Factory;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    public class FamilySearchWrapper : ModelWrapperSB<SearchModel>
    {
        public FamilySearchWrapper(SearchModel model) : base(model)
        {
            Initialize();
        }

        public string SearchCriteria
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public SearchFilterFactory SearchFilterFactory
        {
            get { return GetValue<SearchFilterFactory>(); }
            set { SetValue(value); }
        }

        private FamilyValuesGetterFactoryWrapper _familyValueGetterFactory;

        public FamilyValuesGetterFactoryWrapper FamilyValueGetterFactory
        {
            get { return _familyValueGetterFactory; }
            set
            {
                _familyValueGetterFactory = value;
                OnPropertyChanged(nameof(FamilyValueGetterFactory));
            }
        }

        private void Initialize()
        {
            InitializeComplex();
        }

        private void InitializeComplex()
        {
            // The property is set before the handler below is attached. The change notification
            // raised here therefore does not write back to Model, which already holds this
            // factory.
            FamilyValueGetterFactory = new FamilyValuesGetterFactoryWrapper(Model.FamilyValueGetterFactory);
            // Whenever a new wrapper is assigned to FamilyValueGetterFactory, its Model is copied
            // into SearchModel. The model then always points at the factory the wrapper currently
            // exposes.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(FamilyValueGetterFactory))
                {
                    Model.FamilyValueGetterFactory = FamilyValueGetterFactory.Model;
                }
            };
        }
    }
}
