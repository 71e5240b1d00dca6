// Stand-in for the maker's product description library (Ac.Products): a component with its
// key/value parameters.
using System.Collections.Generic;

namespace Ac.Products
{
    public class Component
    {
        public string DisplayName { get; set; }
        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
    }

    public class Parameter
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
