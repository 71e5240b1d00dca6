// Stand-in for the maker's localization library (Ac.Mui). It looks keys up in the string tables
// that the main code ships as embedded resources named "*.Strings.xml", of the form
// <Strings><String Key="key">text</String></Strings>, falling back to the given default.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace Ac.Mui
{
    public static class Localization
    {
        private static readonly ConcurrentDictionary<Assembly, Dictionary<string, string>> Tables =
            new ConcurrentDictionary<Assembly, Dictionary<string, string>>();

        /// <summary>
        /// The text for the key from any loaded table, else the key itself.
        /// </summary>
        public static string GetString(string key)
        {
            return GetString(key, key);
        }

        /// <summary>
        /// The text for the key from any loaded table, else the default.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            if (key != null)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (TryGet(assembly, key, out string text))
                    {
                        return text;
                    }
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// The text for the key from the given assembly's table, else the default.
        /// </summary>
        public static string GetString(Assembly assembly, string key, string defaultValue, object culture, bool showKey, bool throwOnMissing)
        {
            return key != null && TryGet(assembly, key, out string text) ? text : defaultValue;
        }

        private static bool TryGet(Assembly assembly, string key, out string text)
        {
            text = null;
            return assembly != null && Table(assembly).TryGetValue(key, out text);
        }

        private static Dictionary<string, string> Table(Assembly assembly)
        {
            return Tables.GetOrAdd(assembly, a =>
            {
                var table = new Dictionary<string, string>();
                try
                {
                    if (a.IsDynamic)
                    {
                        return table;
                    }
                    foreach (var name in a.GetManifestResourceNames())
                    {
                        if (!name.EndsWith("Strings.xml", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        using (var stream = a.GetManifestResourceStream(name))
                        {
                            foreach (var element in XDocument.Load(stream).Root.Elements("String"))
                            {
                                table[(string)element.Attribute("Key")] = element.Value;
                            }
                        }
                    }
                }
                catch
                {
                }
                return table;
            });
        }
    }
}
