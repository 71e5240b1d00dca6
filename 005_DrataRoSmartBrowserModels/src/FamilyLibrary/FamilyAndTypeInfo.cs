/*
 * Carries lists of old family and type names, an ActionStatus and a ChangeCategory flag. Both
 * lists start empty rather than null.
 */
using DrataRo.Revit.Extentions.Utilities;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class FamilyAndTypeInfo
    {
        public List<string> OldFamilyName = new List<string>();
        public List<string> OldTypeName = new List<string>();
        public ActionStatus action;

        public bool ChangeCategory { get; set; }
    }
}
