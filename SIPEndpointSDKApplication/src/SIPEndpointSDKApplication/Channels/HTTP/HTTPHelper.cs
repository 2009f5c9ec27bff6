/*
 * Renders a byte buffer as text for logging, either as one continuous character stream or as a
 * dump with offset, hex and character columns. The short overload calls the long one with 16
 * columns and no practical line limit. The long one checks AsciiNoWrap first and, if it is set,
 * ignores the other flags. In dump mode each line is a 12-digit hex offset followed by "h: ", then
 * the hex column, a "; " separator when both columns are on, and the character column. Lines are
 * joined by CRLF, with none after the last line.
 */
using System;
using System.Text;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
    /// <summary>
    /// Values are tested bitwise, so Hexa and Ascii combine into a two-column dump, and AsciiNoWrap
    /// overrides both when present.
    /// </summary>
    [Flags]
    public enum BinaryToStringType
    {
        /// <summary>
        /// With None the dump still emits one offset prefix per line and nothing else, because
        /// every column step is skipped.
        /// </summary>
        None        = 0x00,
        
        Hexa        = 0x01,
        Ascii       = 0x02,
       
        /// <summary>
        /// Selects stream mode with no offsets or columns: LF becomes CRLF, any other byte below 32
        /// (CR included) becomes '.', and every other byte is decoded as a character.
        /// </summary>
        AsciiNoWrap = 0x10,
    }

    public static class HTTPHelper
    {
        /// <summary>
        /// Gets the binary to string.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="binaryToStringType">Type of the binary to string.</param>
        public static string BinaryToString(byte[] buffer, BinaryToStringType binaryToStringType)
        {
            // Using int.MaxValue as the line limit means output stops only when the buffer runs
            // out.
            return BinaryToString(buffer, binaryToStringType, 16, int.MaxValue);
        }

        /// <summary>
        /// Gets the binary to string.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="binaryToStringType">Type of the binary to string.</param>
        /// <param name="numberOfDisplayColumn">The number of display column.</param>
        /// <param name="numberOfDisplayLine">The number of display line.</param>
        public static string BinaryToString(byte[] buffer, BinaryToStringType binaryToStringType, int numberOfDisplayColumn, int numberOfDisplayLine)
        {
            string result = "";

            // Each printable byte is decoded on its own with the process default encoding, so a
            // byte is never combined with its neighbours during decoding.
            Encoding ascii = System.Text.Encoding.Default;

            if ((binaryToStringType & BinaryToStringType.AsciiNoWrap) != 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < buffer.Length; i++)
                {
                    byte aChar = buffer[i];
                    // LF is tested before the printable check because 10 is below 32 and would
                    // otherwise print as '.'.
                    if (aChar == 10)
                    {
                        sb.Append("\r\n");
                        continue;
                    }

                    if (aChar >= 32)
                    {
                        sb.Append(ascii.GetString(new[] {aChar}));
                    }
                    else
                    {
                        sb.Append(".");
                    }
                }
                return sb.ToString();
            }

            int buflen = buffer.Length;

            long lineOffset = 0;
            uint bufferIndex = 0;
            bool exitFlag = false;

            int displayOffsetSize = 12;

            // With 12 digits and 16 columns, the third line starts "000000000020h: ".
            string displayOffsetFormat = "{0:X" + displayOffsetSize + "}h: ";
            string displayHexaFormat = "{0:X2} ";
            string displayAsciiFormat = "{0}";

            for (long i = 0; i < numberOfDisplayLine; i++)
            {
                string offsetStr = String.Format(displayOffsetFormat, lineOffset);
                string hexaLine = "";
                string asciiLine = "";

                // c is declared outside the loop so the number of bytes placed on this line
                // survives for the padding step.
                int c = 0;
                for (; c < numberOfDisplayColumn; c++)
                {
                    // End of input
                    if (bufferIndex >= buflen)
                    {
                        // Setting exitFlag makes the outer loop return once this partial line has
                        // been appended.
                        exitFlag = true;
                        break;
                    }

                    byte aChar = buffer[bufferIndex];

                    if ((binaryToStringType & BinaryToStringType.Hexa) != 0)
                    {
                        hexaLine += String.Format(displayHexaFormat, aChar);
                    }

                    if ((binaryToStringType & BinaryToStringType.Ascii) != 0)
                    {
                        asciiLine += String.Format(displayAsciiFormat, aChar >= 32
                                               ? ascii.GetString(new[] {aChar})
                                               : ".");
                    }
                    bufferIndex++;
                }

                // End of all, pad missing hexa and ascii
                int missingLine = numberOfDisplayColumn - c;

                // Example: 3 bytes on a 16-column line leave 13 missing cells, padded with 13
                // three-space hex cells and 13 spaces, so the "; " separator and the character
                // column stay aligned with full lines.
                for (c = 0; c < missingLine; c++)
                {
                    if ((binaryToStringType & BinaryToStringType.Hexa) != 0)
                    {
                        hexaLine += @"   ";
                    }

                    if ((binaryToStringType & BinaryToStringType.Ascii) != 0)
                    {
                        asciiLine += ' ';
                    }
                }

                result += offsetStr;
                if ((binaryToStringType & BinaryToStringType.Hexa) != 0)
                {
                    result += hexaLine;

                    if ((binaryToStringType & BinaryToStringType.Ascii) != 0)
                    {
                        result += "; ";
                    }
                }

                if ((binaryToStringType & BinaryToStringType.Ascii) != 0)
                {
                    result += asciiLine;
                }

                // That's it ...
                if (exitFlag || i + 1 == numberOfDisplayLine)
                {
                    // The final line gets no trailing CRLF, whether it was ended by the input or
                    // by the line limit.
                    return result;
                }

                result += "\r\n";

                // If the buffer ends exactly on a line boundary, or is empty, the end of input is
                // detected only at the start of the next line, which is then emitted as an offset
                // followed by padding only.
                lineOffset += numberOfDisplayColumn;
            }
            return result;
        }
    }
}
