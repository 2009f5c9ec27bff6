using System;
using System.Text.RegularExpressions;

namespace Torravan.Utils
{
    /// <summary>
    /// CompareUtils
    /// </summary>
    public static class CompareUtils
    {
        //Compare two objects
        public static bool AreEqual(object objA, object objB)
        {
            // Covers both-null and the same instance.
            if (object.ReferenceEquals(objA, objB))
            {
                return true;
            }

            if ((objA == null) || (objB == null))
            {
                return false;
            }

            // The exact runtime type must match, so an int and a long with the same value are
            // unequal.
            if (objA.GetType() != objB.GetType())
            {
                return false;
            }

            if (objA.Equals(objB))
            {
                return true;
            }

            // Arrays use reference Equals, so byte arrays are compared element by element; arrays
            // of any other element type stay unequal unless they are the same instance.
            if (objA is byte[])
            {
                byte[] bytesA = (byte[])objA;
                byte[] bytesB = (byte[])objB;

                if (bytesA.Length != bytesB.Length)
                {
                    return false;
                }

                for (int index = 0; index < bytesA.Length; index++)
                {
                    if (bytesA[index] != bytesB[index])
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Compare two domain names with wildcards, if parameter in enableWildcards enabled,
        /// case sensitive parameter take additional role in comparison
        /// </summary>
        public static bool CompareDomainNames(string value, string pattern, bool enableWildcards, bool caseSensitive)
        {
            if (pattern == null)
                throw new ArgumentNullException("pattern");

            if (value == null)
                throw new ArgumentNullException("value");

            // Without * or ? the pattern is compared as plain text even when wildcards are on.
            bool wildcardsFound = pattern.Contains("*") || pattern.Contains("?");

            if (!enableWildcards || !wildcardsFound)
            {
                if (caseSensitive)
                    return string.Equals(pattern, value, StringComparison.InvariantCulture);
                else
                    return string.Equals(pattern, value, StringComparison.InvariantCultureIgnoreCase);
            }

            // The dot is replaced first so the brackets added for * and ? are not escaped again.
            // "[.]" is a character class matching only '.', so "a*.com" becomes
            // "a(.*)[.]com". Other regex metacharacters in the pattern pass through unescaped.
            pattern = pattern.Replace(".", "[.]").Replace("*", "(.*)").Replace("?", "(.{1})");

            if (!caseSensitive)
            {
                // ToLower uses the current culture, unlike the invariant comparisons above.
                pattern = pattern.ToLower();
                value = value.ToLower();
            }

            pattern = "^" + pattern + "$";

            Regex regEx = new Regex(pattern);
            Match m = regEx.Match(value);
            // The anchors force a whole-string match; a failed match gives an empty Value, which
            // equals only an empty value.
            return m.Value.Equals(value);
        }

    }
}
