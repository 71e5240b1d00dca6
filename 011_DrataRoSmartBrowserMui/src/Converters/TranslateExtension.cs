/*
 * XAML markup extension that produces a string for Key through Localization.GetString, passing
 * DefaultValue when set, then appends Postfix and optionally upper-cases the result.
 */
using System;
using System.Windows.Markup;

namespace DrataRo.SmartBrowser.Mui.Converters
{
    public class TranslateExtension : MarkupExtension
    {
        private string _key;
        /// <summary>
        /// Starts empty so the concatenation in ProvideValue adds nothing when no postfix is given.
        /// </summary>
        private string _postfix = "";

        private string _defaultValue;
        [ConstructorArgument("defaultValue")]
        public string DefaultValue { get => _defaultValue; set => _defaultValue = value; }

        public TranslateExtension()
        {

        }

        public TranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        [ConstructorArgument("key")]
        public string Key { get => _key; set => _key = value; }

        [ConstructorArgument("postfix")]
        public string Postfix { get => _postfix; set => _postfix = value; }

        public bool ToUpper { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null DefaultValue selects the one-argument GetString overload; e.g. Key "Save"
            // with Postfix ":" gives the looked-up text followed by ":".
            string result = _defaultValue != null ? Ac.Mui.Localization.GetString(_key, _defaultValue) + _postfix : Ac.Mui.Localization.GetString(_key) + _postfix;



            // Runs after the postfix is appended, so the postfix is upper-cased too, using the
            // current culture.
            if (ToUpper) result = result.ToUpper();
            return result;
        }
    }
}
