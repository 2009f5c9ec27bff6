using System;

namespace Torravan.Desktop.Infrastructure.Comparer {
    public static class VersionNumberComparer {
        /// <summary>
        /// Compares dotted numeric versions field by field. For example "1.10" against "1.9" gives
        /// 1, since 10 &gt; 9 numerically. Null or empty sorts before any version.
        /// </summary>
        public static int Compare(string versionA, string versionB) {
            if (String.IsNullOrEmpty(versionA)) {
                if (String.IsNullOrEmpty(versionB)) {
                    return 0;
                }
                return -1;
            }

            if (String.IsNullOrEmpty(versionB)) {
                return 1;
            }

            string[] arr1 = versionA.Split('.');
            string[] arr2 = versionB.Split('.');

            // When one version is a prefix of the other, the longer one is greater, so "1.2.0"
            // compares above "1.2".
            for (int i = 0; i < arr1.Length; ++i) {
                if (i >= arr2.Length) {
                    return 1;
                }

                string str1 = arr1[i];
                string str2 = arr2[i];

                // Every field must parse as an int, so "1.2a" throws FormatException.
                int i1 = int.Parse(str1);
                int i2 = int.Parse(str2);

                if (i1 > i2) {
                    return 1;
                }

                if (i2 > i1) {
                    return -1;
                }
            }

            if (arr2.Length > arr1.Length) {
                return -1;
            }

            return 0;
        }
    }
}
