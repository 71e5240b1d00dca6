/*
 * A XAML markup extension that looks up a localized string by key through Localization.GetString
 * and wraps it in optional prefix and postfix text. Key and DefaultValue can be given by position
 * through the two-argument constructor or as named properties, while Prefix and Postfix are set by
 * name. The value is built once inside ProvideValue and returned as a plain string, not a binding.
 */
using Ac.Mui;
using System;
using System.Windows.Markup;

namespace DrataRo.CommonControls.UI.Converters
{
    public class MuiTranslateExtension : MarkupExtension
    {
        public MuiTranslateExtension()
        {
        }

        public MuiTranslateExtension(string key, string defaultValue)
        {
            this._key = key;
            this._defaultValue = defaultValue;
        }

        #region data
        private string _key;
        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        string _defaultValue;

        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }
        /// <summary>
        /// Empty rather than null, so an unset prefix or postfix adds nothing to the concatenated
        /// result.
        /// </summary>
        private string _postfix = "";
        /// <summary>
        /// дополнительные символы для добавления в конце строки
        /// </summary>
        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }
        private string _prefix = "";
        /// <summary>
        /// дополнительные символы для добавления в начале строки
        /// </summary>
        [ConstructorArgument("prefix")]
        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }
        #endregion data
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The default-value overload is used only when DefaultValue was supplied; otherwise
            // the one-argument lookup decides what a missing key yields. Example: Prefix "(",
            // Postfix ":" and a translation "Path" give "(Path:".
            if (_defaultValue != null)
            {
                return _prefix + Localization.GetString(_key, _defaultValue) + _postfix;
            }
            else
            {
                return _prefix + Localization.GetString(_key) + _postfix;
            }
        }
    }
}
