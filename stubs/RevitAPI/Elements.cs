// Stand-in for Revit's element model (Autodesk.Revit.DB.ElementId, Element, ElementType, Category,
// Family, FamilySymbol, FamilyInstance, FilteredElementCollector, Mechanical.Space, an element's
// parameters and text values: Element.LookupParameter, Parameter.AsString / Set(string)): a Document keeps
// its elements in memory under integer ids. Elements are made with the stand-in's public
// constructors (Revit makes them through loading and placing); each joins its document at once,
// and one made while a transaction is open is removed again when that transaction rolls back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The id of an element in its document; ids compare by value.
    /// </summary>
    public partial class ElementId : IEquatable<ElementId>
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public int IntegerValue { get; }

        public bool Equals(ElementId other)
        {
            return !(other is null) && other.IntegerValue == IntegerValue;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ElementId);
        }

        public override int GetHashCode()
        {
            return IntegerValue;
        }

        public static bool operator ==(ElementId a, ElementId b)
        {
            return a is null ? b is null : a.Equals(b);
        }

        public static bool operator !=(ElementId a, ElementId b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return IntegerValue.ToString();
        }
    }

    /// <summary>
    /// A category of elements (Doors, Furniture, ...).
    /// </summary>
    public partial class Category
    {
        /// <summary>
        /// Stand-in: Revit's built-in categories carry negative ids.
        /// </summary>
        public Category(int id, string name)
        {
            Id = new ElementId(id);
            Name = name;
        }

        public ElementId Id { get; }

        public string Name { get; }
    }

    /// <summary>
    /// Any object of a document's model.
    /// </summary>
    public partial class Element
    {
        /// <summary>
        /// Joins the element to the document, which gives it the next free id.
        /// </summary>
        protected Element(Document document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            Id = document.AddElement(this);
        }

        public Document Document { get; }

        public ElementId Id { get; }

        public virtual string Name { get; set; } = "";

        public virtual Category Category { get; set; }

        private readonly List<Parameter> _parameters = new List<Parameter>();

        /// <summary>
        /// Stand-in: gives the element a parameter (Revit makes them with the element).
        /// </summary>
        public Parameter AddParameter(Definition definition, StorageType storageType)
        {
            var parameter = new Parameter(this, definition, storageType);
            _parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// The element's first parameter with the name, or null.
        /// </summary>
        public Parameter LookupParameter(string name)
        {
            return _parameters.FirstOrDefault(p => p.Definition?.Name == name);
        }
    }

    /// <summary>
    /// The text value of a parameter.
    /// </summary>
    public partial class Parameter
    {
        private string _string;

        /// <summary>
        /// The text of a parameter that stores text, else null.
        /// </summary>
        public string AsString()
        {
            return StorageType == StorageType.String ? _string : null;
        }

        /// <summary>
        /// Sets the text; false for a parameter that does not store text.
        /// </summary>
        public bool Set(string value)
        {
            if (StorageType != StorageType.String)
            {
                return false;
            }
            var (oldValue, oldHasValue) = (_string, HasValue);
            _string = value;
            HasValue = true;
            Element.Document.AddUndo(() => (_string, HasValue) = (oldValue, oldHasValue));
            return true;
        }
    }

    /// <summary>
    /// An element that other elements are instances of.
    /// </summary>
    public partial class ElementType : Element
    {
        private Bitmap _previewImage;

        protected ElementType(Document document) : base(document)
        {
        }

        /// <summary>
        /// The name of the family the type belongs to.
        /// </summary>
        public virtual string FamilyName => "";

        /// <summary>
        /// Stand-in: the picture Revit renders from the type's geometry (from the family file's
        /// preview). Without one the type has no preview.
        /// </summary>
        public void SetPreviewImage(Bitmap image)
        {
            _previewImage = image;
        }

        /// <summary>
        /// The type's preview drawn at the given size, or null when the type has none.
        /// </summary>
        public Bitmap GetPreviewImage(Size size)
        {
            if (_previewImage == null || size.Width <= 0 || size.Height <= 0)
            {
                return null;
            }
            var result = new Bitmap(size.Width, size.Height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(_previewImage, 0, 0, size.Width, size.Height);
            }
            return result;
        }
    }

    /// <summary>
    /// A loaded family: a named set of types of one category.
    /// </summary>
    public partial class Family : Element
    {
        public Family(Document document, string name, Category category) : base(document)
        {
            Name = name;
            FamilyCategory = category;
        }

        public Category FamilyCategory { get; set; }

        public override Category Category
        {
            get => FamilyCategory;
            set => FamilyCategory = value;
        }
    }

    /// <summary>
    /// A type of a loaded family.
    /// </summary>
    public partial class FamilySymbol : ElementType
    {
        public FamilySymbol(Family family, string name) : base(family.Document)
        {
            Family = family;
            Name = name;
        }

        public Family Family { get; }

        public override string FamilyName => Family.Name;

        public override Category Category
        {
            get => Family.FamilyCategory;
            set => Family.FamilyCategory = value;
        }
    }

    /// <summary>
    /// A placed instance of a family type, standing at a point.
    /// </summary>
    public partial class FamilyInstance : Element
    {
        private readonly XYZ _point;

        public FamilyInstance(FamilySymbol symbol, XYZ point) : base(symbol.Document)
        {
            Symbol = symbol;
            _point = point;
            Name = symbol.Name;
        }

        public FamilySymbol Symbol { get; }

        public override Category Category
        {
            get => Symbol.Category;
            set { }
        }

        /// <summary>
        /// The space of the document that holds the instance's point, or null.
        /// </summary>
        public Space Space => Document.GetElements().OfType<Space>().FirstOrDefault(s => s.IsPointInSpace(_point));
    }

    /// <summary>
    /// Finds the elements of a document that pass its filters.
    /// </summary>
    public partial class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            _document = document ?? throw new ArgumentNullException(nameof(document));
        }

        /// <summary>
        /// Keeps the elements of this class and of classes derived from it, as Revit's class filter does.
        /// </summary>
        public FilteredElementCollector OfClass(Type type)
        {
            _filters.Add(type.IsInstanceOfType);
            return this;
        }

        public IList<Element> ToElements()
        {
            return this.ToList();
        }

        public IEnumerator<Element> GetEnumerator()
        {
            return _document.GetElements().Where(e => _filters.All(f => f(e))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The elements of a document, kept by id.
    /// </summary>
    public partial class Document
    {
        private readonly SortedDictionary<int, Element> _elements = new SortedDictionary<int, Element>();
        private int _lastElementId;

        /// <summary>
        /// The element with the id, or null when the document holds none.
        /// </summary>
        public Element GetElement(ElementId id)
        {
            return id != null && _elements.TryGetValue(id.IntegerValue, out var element) ? element : null;
        }

        internal IEnumerable<Element> GetElements()
        {
            return _elements.Values.ToList();
        }

        internal ElementId AddElement(Element element)
        {
            int id = ++_lastElementId;
            _elements.Add(id, element);
            AddUndo(() => _elements.Remove(id));
            return new ElementId(id);
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>
    /// An MEP space; the stand-in's space is the box between two corners.
    /// </summary>
    public partial class Space : Element
    {
        private readonly XYZ _min;
        private readonly XYZ _max;

        public Space(Document document, XYZ min, XYZ max) : base(document)
        {
            _min = new XYZ(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
            _max = new XYZ(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
        }

        public bool IsPointInSpace(XYZ point)
        {
            return point != null
                && point.X >= _min.X && point.X <= _max.X
                && point.Y >= _min.Y && point.Y <= _max.Y
                && point.Z >= _min.Z && point.Z <= _max.Z;
        }
    }
}
