/*
 * Holds an id and display name pair that raises property change notifications, compares by value
 * on both fields, and can build a typed variant or a localized "none" placeholder.
 */
using Ac.Mui;



namespace DrataRo.Common.Model
{
    public class DisplayModel : DrataRo.Revit.WPFStyles.Base.BindableBase
    {
        #region Fields

        private string _id;
        private string _name;

        #endregion Fields

        #region ctors

        public DisplayModel(string id, string name)
        {
            Id = id;
            Name = name;
        }



        #endregion ctors

        #region Properties

        public string Id
        {
            get => _id;
            set
            {
                // A null id is ignored, keeping the previous value with no notification; if the
                // constructor receives null, _id stays null.
                if (value != null)
                {
                    _id = value;
                    this.OnPropertyChanged(nameof(Id));
                }
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }


        public static DisplayModel<TValue> Create<TValue>(
            string id,
            string name,
            TValue value
            )
        {
            return new DisplayModel<TValue>(id, name, value);
        }
       

        #endregion Properties


        #region override



        protected bool Equals(DisplayModel other)
        {
            // Both fields are compared ordinally, and two nulls count as equal.
            return string.Equals(_id, other._id) && string.Equals(_name, other._name);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so an instance never equals a subclass
            // instance with the same id and name.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((DisplayModel)obj);
        }

        public override int GetHashCode()
        {
            // Nulls contribute 0, and multiplying the id hash by 397 before the XOR keeps a
            // swapped id and name from usually colliding.
            return ((_id != null ? _id.GetHashCode() : 0) * 397) ^ (_name != null ? _name.GetHashCode() : 0);
        }
        #endregion




        public static DisplayModel GetNone()
        {
            // Each call creates a new instance with the id "-1", which equals earlier results
            // while the localized label is unchanged.
            return new DisplayModel("-1", Localization.GetString("labelNone"));
        }
    }
}
