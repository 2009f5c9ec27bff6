/*
 * Looks up an encoding by name and falls back to a numeric code page for names that start with
 * "cp" in any letter case.
 */
using System;
using System.Text;

namespace Torravan.Utilities
{
    public static class EncodingUtil
    {
        public static Encoding GetEncoding(string encoding)
        {
            try
            {
                return Encoding.GetEncoding(encoding);
            }
            catch (ArgumentException)
            {
                // Example: for "cp850", "850" is parsed and looked up as code page 850. If the
                // name lacks the prefix, or the parse or that lookup fails, the original
                // ArgumentException is rethrown.
                if (encoding.ToLower().StartsWith("cp"))
                {
                    encoding = encoding.Substring(2);
                    int cpPage = -1;
                    if (int.TryParse(encoding, out cpPage))
                    {
                        try
                        {
                            return Encoding.GetEncoding(cpPage);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                throw;
            }
        }
    }
}
