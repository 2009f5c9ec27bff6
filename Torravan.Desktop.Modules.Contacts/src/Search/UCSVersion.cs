/*
 * Holds two shared, read-only Version constants.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.Search
{
    internal static class UCSVersion
    {
        /// <summary>
        /// Parses as major 8, minor 0, build 200, revision 0.
        /// </summary>
        public static readonly Version UCS_VERSION_8_0_2 = new Version("8.0.200.00");
        public static readonly Version UCS_VERSION_8_1_300_09 = new Version("8.1.300.09");
    }
}
