/*
 * Deletes one fixed whitespace sequence from strings.
 */
using System;
using System.Text.RegularExpressions;

namespace Torravan.Desktop.WPFCommon
{
    public class ConverterHelper
    {
        public static string RemoveCRLF(string input)
        {
            string result = input;

            if (!string.IsNullOrEmpty(input))
            {
                // Matches only CR, LF, tab in that exact order; lone breaks or tabs remain, and
                // null or empty input is returned unchanged.
                result = Regex.Replace(input, "\r\n\t", "");
            }

            return result;
        }
    }
}
