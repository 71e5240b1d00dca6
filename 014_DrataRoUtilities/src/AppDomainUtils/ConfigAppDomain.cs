/*
 * Keeps process-wide string settings as named data slots on the current AppDomain, so any code in
 * that domain reads the same values without passing them around. GetValue and SetValue do all the
 * slot access. The named getters and setters only fix the key and, for getters, the default
 * returned when a slot is unset or the read fails. InitAppDomain seeds the language, help URL and
 * the product and sub-product folder names that ApplicationData reads when building paths, so it
 * has to run before those paths are resolved. Exceptions are swallowed throughout.
 */
using Ac.Gui.Controls;
using Ac.ProgressBar;
using Ac.Products;
using System;

namespace DrataRo.Utilities.AppDomainUtils
{
    public class ConfigAppDomain
    {
            /// <summary>
            /// Public static key shared by SetDesiredLanguage and GetDesiredLanguage. Assigning a
            /// new value at runtime sends both to a different slot.
            /// </summary>
            public static string DesiredLanguageDomainKey = "SmartDockDesiredLanguage";

        public static string GetComponentLibaryPathToMetricOrImperial()
        {
            // No method in this class stores this key, so it returns an empty string unless other
            // code sets it.
            return GetValue("PelreLiaRevitBidExtentionsC71.LibraryPathFull", "").ToString();
        }

        public static void SetComponentLibaryPath(string path)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentionsC71.LibraryPath", path);
            }
            catch
            {
            }
        }

        public static string GetComponentLibaryPath()
        {
            return GetValue("PelreLiaRevitBidExtentionsC71.LibraryPath", "").ToString();
        }

        public static void SetComponentLibaryPathDomain(string path)
        {
            try
            {
               // Stored under a different key from SetComponentLibaryPath, so the two library
               // paths are independent.
               SetValue("DrataRo.Domain.LibraryPath", path);
            }
            catch
            {               
            }
        }

        public static string GetComponentLibaryPathDomain()
        {
            try
            {
                return GetValue("DrataRo.Domain.LibraryPath", "").ToString();
            }
            catch
            {
            }
            return "";
        }

        public static string GetComponentDataFolderPathDomain()
        {
            try
            {
                return GetValue("Ac.Domain.DataFolderPath", "").ToString();
            }
            catch
            {
            }
            return "";
        }
             



        public static void SetValue(string code, string value)
        {
            try
            {
                // SetData replaces any earlier value under the same key. Values live only as long
                // as the AppDomain and are not written to disk.
                AppDomain.CurrentDomain.SetData(code, value);
            }
            catch
            {
            }
        }

        public static string GetValue(string code, string defaulValue)
        {
            try
            {
                // Any non-null slot is converted with ToString, so a non-string value stored by
                // other code still reads as text. A missing slot or an exception yields the
                // default.
                object result = AppDomain.CurrentDomain.GetData(code);
                if (result != null)
                {
                    return result.ToString();
                }
                return defaulValue;
            }
            catch
            {
            }
            return defaulValue;
        }

        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductC71, string ApplicationData_SubProductC71, string HelpURL)
        {
            try
            {                
               // The slots are set in order inside one try, so if a step throws, the steps after
               // it are skipped, including the ActiveFunction reset.
               SetValue("PelreLiaRevitBidExtentionsC71.LocalizationLanguage", LocalizationLanguage);
               SetValue("PelreLiaRevitBidExtentionsC71.HelpURL", HelpURL);

               SetValue("ApplicationData_ProductC71", ApplicationData_ProductC71);
               SetValue("ApplicationData_SubProductC71", ApplicationData_SubProductC71);

               Progress.HideCancelButton();

               SetValue("PelreLiaRevitBidExtentionsC71.ActiveFunction", "");
            }
            catch(Exception exp)
            {
            }
        }

        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductC71, string ApplicationData_SubProductC71, string HelpURL, string ComponentDisplayName)
        {
            InitAppDomain(LocalizationLanguage, ApplicationData_ProductC71, ApplicationData_SubProductC71, HelpURL);

            // Set after the base initialization and outside its try. SetValue guards this call on
            // its own.
            SetComponentDisplayName(ComponentDisplayName);
        }

        public static void SetComponentDisplayName(string ComponentDisplayName)
        {
            SetValue("PelreLiaRevitBidExtentionsC71.ComponentDisplayName", ComponentDisplayName);
        }

        public static void SetComponentName(string componentName)
        {
            SetValue("PelreLiaRevitBidExtentionsC71.ComponentName", componentName);
        }

        public static string GetComponentDisplayName()
        {
            return GetValue("PelreLiaRevitBidExtentionsC71.ComponentDisplayName", "").ToString();
        }

        public static void SetActiveFunction(string value)
        {
            SetValue("PelreLiaRevitBidExtentionsC71.ActiveFunction", value);
        }

        public static string GetActiveFunction()
        {
            return GetValue("PelreLiaRevitBidExtentionsC71.ActiveFunction", "").ToString();
        }

        public static string GetComponentName()
        {
            return GetValue("PelreLiaRevitBidExtentionsC71.ComponentName", "tools4revit").ToString();
        }

        public static string GetDisplayVersion()
        {
            return GetValue("PelreLiaRevitBidExtentionsC71.DisplayVersion", "").ToString();
        }

        public static void SetDisplayVersion(string displayVersion)
        {
            SetValue("PelreLiaRevitBidExtentionsC71.DisplayVersion", displayVersion);
        }

        public static string GetComponentProgramDataForlder()
        {
            return GetValue("PelreLiaRevitBidExtentionsC71.ProgramDataForlder", "").ToString();
        }

        public static void SetComponentProgramDataForlder(string programDataForlder)
        {
            SetValue("PelreLiaRevitBidExtentionsC71.ProgramDataForlder", programDataForlder);
        }

        public static void ShowHelp()
        {
            try
            {
                string helpUrl = GetHelpUrl();
                
                // Nothing is opened when no help URL has been stored, because GetHelpUrl then
                // returns the empty default.
                if (!string.IsNullOrEmpty(helpUrl))
                {
                    HttpLinkLauncher.OpenLink(helpUrl);
                }
            }
            catch (Exception exp)
            {
            }
        }

        public static string GetHelpUrl(string defaultValue = "")
        {        
            return GetValue("PelreLiaRevitBidExtentionsC71.HelpURL", defaultValue);        
        }

        public static void SetComponentLibraryUnitType(string unitType)
        {
            try
            {
                SetValue("Ac.RevitTRME.Extentions.LibraryUnitType", unitType);
            }
            catch
            {

            }
        }

        public static string GetComponentLibraryUnitType()
        {
            try
            {
                return GetValue("Ac.RevitTRME.Extentions.LibraryUnitType", "");
            }
            catch
            {

            }
            return "";
        }

        public static string GetHelpAdress(Component component)
        {
            try
            {
                // The help URL is stored per application under the AppGuid parameter's value
                // followed by HelpUrl: for an AppGuid of abc the key is abcHelpUrl. An empty
                // string is returned when the parameter or the URL is missing or blank.
                Parameter p = component.Parameters.Find(x => x.Key == "AppGuid");
                if(p != null && !string.IsNullOrWhiteSpace(p.Value))
                {
                    string helpUrl = GetValue(p.Value + "HelpUrl", "");
                    if (!string.IsNullOrWhiteSpace(helpUrl))
                    {
                        return helpUrl;
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        public static void SetDesiredLanguage(string twoLetterIsoLanguage)
        {
            // A null, empty or whitespace code is stored as en, so the slot holds a usable
            // language code after this call.
            if (string.IsNullOrWhiteSpace(twoLetterIsoLanguage))
            {
                twoLetterIsoLanguage = "en";
            }
            SetValue(DesiredLanguageDomainKey, twoLetterIsoLanguage);
        }

        public static string GetDesiredLanguage(string defaultValue = "en")
        {
            return GetValue(DesiredLanguageDomainKey, defaultValue);
        }

        /// <summary>
        /// Public keys for the dock vendor value and the panel name. GetPanelNameBySmartDock falls
        /// back to TOOLS 4 BIM when the panel-name slot is unset.
        /// </summary>
        public static string SmartDockVendorDomainKey = "SmartDockVendorDomainValue";
        public static string SmartDockVendorPanelNameDomainKey = "SmartDockVendorPanelName";

        public static string GetDockVendorDomainValue(string defaultValue)
        {
            return GetValue(SmartDockVendorDomainKey, defaultValue);            
        }
        
        public static string GetPanelNameBySmartDock()
        {
            return GetValue(SmartDockVendorPanelNameDomainKey, "TOOLS 4 BIM");
        }

    }
}
