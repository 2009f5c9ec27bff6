/*
 * Splits a string into consecutive pieces and separates each UTF-16 surrogate pair (a character
 * outside the Basic Multilingual Plane) from the runs of ordinary characters around it.
 * SplitStringForEmoticons walks the characters once. It emits UnicodePart records carrying the
 * text, whether it is a pair, and its start index and length in the input, so joining the pieces
 * in order rebuilds the input.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.WPFCommon.Parse
{
    public static class EmojisHelper
    {
        public static string FontName { get; set; }
        public static double FontSize { get; set; }

        /// <summary>
        /// Example: "ab" + one pair + "c" gives ("ab", index 0, length 2), (pair, index 2, length
        /// 2), ("c", index 4, length 1). Null or empty input gives an empty array.
        /// </summary>
        public static UnicodePart[] SplitStringForEmoticons(string inp)
        {
            var list = new List<UnicodePart>();

            if (string.IsNullOrEmpty(inp))
            {
                return list.ToArray();
            }
            char[] characters = inp.ToCharArray();
            string plainRun = "";
            int plainRunStart = 0;
            int i = 0;
            do
            {
                // Only a high surrogate immediately followed by a low surrogate counts as a pair;
                // a lone or reversed surrogate is kept as plain text.
                if (char.IsHighSurrogate(characters[i]) && i + 1 < characters.Length && char.IsLowSurrogate(characters[i + 1]))
                {
                    if (!string.IsNullOrEmpty(plainRun))
                    {
                        var up = new UnicodePart(plainRun, false)
                        {
                            length = plainRun.Length,
                            index = plainRunStart
                        };
                        list.Add(up);
                        plainRun = "";
                    }
                    string twoBytes = characters[i].ToString() + characters[i + 1].ToString();
                    UnicodePart em = new UnicodePart(twoBytes, true)
                    {
                        length = twoBytes.Length,
                        index = i,
                    };
                    list.Add(em);
                    i = i + 2;
                    // The next plain run starts right after the pair, which keeps its index
                    // correct.
                    plainRunStart = i;
                }
                else
                {
                    plainRun = plainRun + characters[i];
                    i++;
                }
            } while (i < characters.Length);
            // Flushes the trailing run left over when the input ends on plain characters.
            if (!string.IsNullOrEmpty(plainRun))
            {
                var up = new UnicodePart(plainRun, false)
                {
                    length = plainRun.Length,
                    index=plainRunStart
                };
                list.Add(up);
            }
            return list.ToArray();
        }
    }

    public class UnicodePart
    {
        public string str;
        public bool isEmoji;
        public int index;
        public int length;
        public UnicodePart(string part, bool isEmot)
        {
            str = part;
            isEmoji = isEmot;
        }
    }
}
