using System;
using System.Reflection;

namespace DrataRo.Utilities
{
    /// <summary>
    /// Copies objects through reflection.
    /// </summary>
    public static class ReflectionUtils
    {
        /// <summary>
        /// A new object of the source's type whose instance fields (private and inherited ones
        /// included) hold the source's values; referenced objects are shared, not copied. Event
        /// handlers are not copied, so the copy does not notify the source's listeners. A null
        /// source gives null.
        /// </summary>
        public static T CloneObject<T>(T source)
        {
            if (source == null)
            {
                return default(T);
            }
            Type type = source.GetType();
            object clone = Activator.CreateInstance(type, true);
            for (Type current = type; current != null; current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(clone, field.GetValue(source));
                    }
                }
            }
            return (T)clone;
        }
    }
}
