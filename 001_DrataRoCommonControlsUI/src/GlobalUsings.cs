// The files of this folder name AppDomainUtils.ApplicationData and SerializationUtils.Serializer
// by their last namespace part, which a plain "using DrataRo.Utilities;" does not bring in.
global using AppDomainUtils = DrataRo.Utilities.AppDomainUtils;
global using SerializationUtils = DrataRo.Utilities.SerializationUtils;
// Localization is the maker's string lookup, not WPF's System.Windows.Localization.
global using Localization = Ac.Mui.Localization;
