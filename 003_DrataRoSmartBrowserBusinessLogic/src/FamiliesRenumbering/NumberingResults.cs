using System.Collections.Generic;
using System.Linq;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    /// <summary>
    /// How writing the marks of one family's types went.
    /// </summary>
    public class FamilyNumberingResult
    {
        public oFamily Family { get; set; }

        /// <summary>
        /// Why the family failed as a whole; empty when it did not.
        /// </summary>
        public string RenumberingMessage { get; set; }

        /// <summary>
        /// One result per type.
        /// </summary>
        public List<TypeNumberingResult> RenumberedTypes { get; set; } = new List<TypeNumberingResult>();

        /// <summary>
        /// True when the family has no message and every type succeeded.
        /// </summary>
        public bool IsValid()
        {
            return string.IsNullOrWhiteSpace(RenumberingMessage) && RenumberedTypes.All(t => t.Success);
        }
    }

    /// <summary>
    /// How writing one type's mark went.
    /// </summary>
    public class TypeNumberingResult
    {
        /// <summary>
        /// Why the type failed; empty when it did not.
        /// </summary>
        public string RenumberingMessage { get; set; }

        /// <summary>
        /// True once the mark is written.
        /// </summary>
        public bool Success { get; set; }

        public oType Type { get; set; }
    }
}
