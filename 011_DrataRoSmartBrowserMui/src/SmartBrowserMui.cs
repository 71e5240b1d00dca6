/*
 * Looks up a localized string by its code against this assembly's resources, passing along a
 * default value.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Ac.Mui;

namespace DrataRo.SmartBrowser.Mui {
    public static class SmartBrowserMui {
        /// <summary>
        /// Blocking inlining keeps GetExecutingAssembly reporting this assembly rather than a
        /// caller's.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue = "") {
            return Localization.GetString(Assembly.GetExecutingAssembly(), mlCode, defaultValue, null, false, false);
        }
    }
}
