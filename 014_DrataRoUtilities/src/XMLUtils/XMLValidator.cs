/*
 * Declares ValidationResult and ReadResult, two enums that report success or failure.
 */
using System.Windows.Controls;
using System.Xml.Schema;

namespace DrataRo.Utilities.XMLUtils
{
    public enum ValidationResult
    {
        Success,
        Failed
    }

    public enum ReadResult
    {
        Success,
        Failed
    }
}
