/*
 * Compares families by Path only. Two families are equal only when both are non-null and their
 * Path strings match, so two nulls are unequal, and the hash is the Path's hash.
 */
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary.Comparers
{
    public class oFamilyByPathComparer : IEqualityComparer<oFamily>
    {
        public bool Equals(oFamily x, oFamily y)
        {
            if (x != null && y != null && x.Path == y.Path)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(oFamily f)
        {
            return f.Path.GetHashCode();
        }
    }
}
