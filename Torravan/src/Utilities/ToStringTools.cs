/*
 * Formats byte arrays as hexadecimal text for logs, 20 bytes per line, with each line starting
 * with a newline and a tab.
 */
using System;
using System.Text;

namespace Torravan.Utilities
{
    public static class ToStringTools
    {
        public static string ToString(Byte[] bytes, Boolean truncate, int truncateThreshold)
        {
            // Formats the whole array from offset 0.
            return ToString(bytes, 0, bytes.Length, truncate, truncateThreshold);
        }

        public static string ToString(byte[] bytes, int offset, int len, Boolean truncate, int truncateThreshold)
        {
            StringBuilder sb = new StringBuilder();

            // When truncate is false, the threshold is ignored. Example: len 50, truncate true and
            // threshold 30 prints 30 bytes on two lines (20 then 10) and then reports 20 bytes
            // left.
            int printLen = truncate ? Math.Min(len, truncateThreshold) : len;
            for (int i = 0; i < printLen; i++)
            {
                if ((i % 20) == 0)
                {
                    sb.Append("\n\t  ");
                }
                sb.Append(" 0x");
                sb.Append(bytes[offset + i].ToString("X2"));
            }
            
            if (printLen < len)
            {
                int left = len - truncateThreshold;
                sb.Append("\n\t   ... [output truncated, total ").Append(left).Append(" bytes left]");
            }
            return sb.ToString();
        }

        public static string ToString(Byte[] bytes, string delim)
        {
            StringBuilder sb = new StringBuilder();

            int sourceSize = bytes.Length;
            for (int i = 0; i < sourceSize; i++)
            {
                if (i % 20 == 0)
                {
                    sb.Append("\n\t  ");
                }
                // Unlike the other overload, bytes have no leading space, and the delimiter goes
                // between bytes but not after the last one, so it also ends each full line of 20.
                sb.Append("0x");
                sb.Append(bytes[i].ToString("X2"));
                if (i < (sourceSize - 1))
                {
                    sb.Append(delim);
                }
            }

            return sb.ToString();
        }

    }
}
