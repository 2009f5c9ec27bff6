/*
 * Masks a string value except for its last N characters. N is the constructor count, or the
 * context's UnhideLastCharactersCount when the base lookup returns -1.
 */
using System;

namespace Torravan.Platform.Commons.Collections.Filters
{
    public class UnhideLastOutputFilter : HideCharsFilter
    {
        public UnhideLastOutputFilter(int nCharCount)
            : base(nCharCount)
        {
        }
        /// <summary>
        /// For example, "123456" with 2 gives "****56". A count longer than the input returns the
        /// input unchanged.
        /// </summary>
        protected override String HideValue(String input, int nChars)
        {
            if (nChars <= input.Length)
                return new string('*', input.Length - nChars) + input.Substring(input.Length - nChars);
            return input;
        }

        protected override int GetCharCount(KeyValuePrinterContext context)
        {
            int cc = base.GetCharCount(context);

            if (cc == -1)
            {
                cc = context.UnhideLastCharactersCount;
            }

            return cc;
        }
    }
}
