/*
 * Orders dotted version strings by number, field by field, and returns a negative, zero or
 * positive result like a comparer, so "1.10" sorts after "1.9".
 */
using System;

namespace Torravan.Desktop.Infrastructure.Comparer {
    public static class VersionNumberComparer {
        public static int Compare(string versionA, string versionB) {
            // Null and empty count as equal to each other and lower than any non-empty version.
            if (String.IsNullOrEmpty(versionA)) {
                if (String.IsNullOrEmpty(versionB)) {
                    return 0;
                }
                return -1;
            }

            if (String.IsNullOrEmpty(versionB)) {
                return 1;
            }

            string[] fieldsA = versionA.Split('.');
            string[] fieldsB = versionB.Split('.');

            for (int i = 0; i < fieldsA.Length; ++i) {
                if (i >= fieldsB.Length) {
                    return 1;
                }

                string fieldA = fieldsA[i];
                string fieldB = fieldsB[i];

                // Each field must parse as an int, so int.Parse throws on text such as "2a" or on
                // the empty field in "1..2".
                int numberA = int.Parse(fieldA);
                int numberB = int.Parse(fieldB);

                if (numberA > numberB) {
                    return 1;
                }

                if (numberB > numberA) {
                    return -1;
                }
            }

            // All shared fields matched and B has more, so the shorter version is lower: "1.2"
            // against "1.2.0" gives -1.
            if (fieldsB.Length > fieldsA.Length) {
                return -1;
            }

            return 0;
        }
    }
}
