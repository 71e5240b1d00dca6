/*
 * Inspects failure messages raised while a Revit transaction commits, and requests rollback when a
 * failure has had repeated resolution attempts or is the CannotMakeTypeCB family failure.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace DrataRo.Revit.Extentions.Forms
{
    public class CantReplaceWarningSwallower : IFailuresPreprocessor
    {

        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            IList<FailureMessageAccessor> fmas = failuresAccessor.GetFailureMessages();

            foreach (FailureMessageAccessor failure in fmas)
            {
                // Three or more attempted resolution types on any one failure trigger rollback
                // after a dialog; the first such failure ends the scan.
                if (failuresAccessor.GetAttemptedResolutionTypes(failure).Count >= 3)
                {
                    TaskDialog.Show("Error", "Cannot resolve failures - transaction will be rolled back.");
                    return FailureProcessingResult.ProceedWithRollBack;
                }

                if (failure.GetFailureDefinitionId() == BuiltInFailures.FamilyFailures.CannotMakeTypeCB)
                {
                    return FailureProcessingResult.ProceedWithRollBack;
                }
            }

            // This is reached only when no message triggered rollback, including when the list is
            // empty.
            return FailureProcessingResult.Continue;
        }
    }
}
