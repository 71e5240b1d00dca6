/*
 * Holds per-parameter state flags (new, missing, changed value, renamed, modified, replaced,
 * locked parameter or value) together with an ActionStatus and a list of old names. It also
 * carries shared-parameter settings, a file path and the convertParameterToShared flag.
 */
using DrataRo.Revit.Extentions.Utilities;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class ParamInfoForModifyState
    {
        public List<string> oldParameterName = new List<string>();
        public ActionStatus parameterStatus;
        public bool newParameter;
        public bool missingParam;
        public bool changedValue;
        public bool renamedParameter;
        public bool modified;
        public bool replaceParam;
        public bool lockParameter;
        public bool lockParameterValue;

        public SharedParametersSettings sharedParametersSettings;
        public bool convertParameterToShared;
        public string sharedParameterFile;
    }
}
