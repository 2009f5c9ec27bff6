/*
 * Splits transcript text into an ordered list of typed pieces, each TranscriptContent holding a
 * type and the substring it covers. For a regex pattern, matched substrings take the requested
 * type and the text between them becomes Text pieces. For the Emoji type the pattern is not used
 * as a regex, and EmojisHelper.SplitStringForEmoticons splits the text instead. The list-taking
 * Parse chains several patterns: the first splits the whole content and each later one only
 * re-splits pieces still typed Text, so earlier patterns win over overlapping later ones.
 * Exceptions are caught and the pieces built so far are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Parse
{
    public static class ParseTranscript
    {
        /// <summary>
        /// With an empty pattern the whole content comes back as a single Text piece, whatever type
        /// is asked for.
        /// </summary>
        public static LinkedList<TranscriptContent> Parse(string content,string pattern, TranscriptContentType type )
        {
            var result = new LinkedList<TranscriptContent>();
            if (string.IsNullOrEmpty(pattern))
            {
                result.AddFirst(new TranscriptContent() { Type = TranscriptContentType.Text, Value = content });
                return result;
            }
            try
            {
                if (type == TranscriptContentType.Emoji)
                {
                    var splitStrings = EmojisHelper.SplitStringForEmoticons(content);
                    foreach (var str in splitStrings)
                    {
                        if(str.isEmoji)
                            result.AddLast(new TranscriptContent()
                            {
                                Type = TranscriptContentType.Emoji, 
                                Value =str.str
                            });
                        else
                            result.AddLast(new TranscriptContent()
                            {
                                Type = TranscriptContentType.Text, 
                                Value = str.str
                            });
                    }
                }
                else
                {
                    var position = 0;
                    // Example: content "hi :) yo", a pattern matching ":)" and type T give Text
                    // "hi ", T ":)", Text " yo". With no match the whole content is one Text
                    // piece, and empty content gives an empty list.
                    for (var m = Regex.Match(content, pattern); m.Success; m = m.NextMatch())
                    {
                        // Adds no Text piece when a match starts exactly where the previous one
                        // ended or at the very start of the content.
                        if (position != m.Index)
                        {
                            result.AddLast(new TranscriptContent()
                            {
                                Type = TranscriptContentType.Text,
                                Value = content.Substring(position, m.Index - position)
                            });
                        }
                        result.AddLast(new TranscriptContent()
                        {
                            Type = type,
                            Value=m.Value
                        });
                        // Moves past the match so the next gap starts right after it.
                        position = m.Index + m.Value.Length;
                    }
                    if (position < content.Length)
                    {
                        result.AddLast(new TranscriptContent()
                        {
                            Type = TranscriptContentType.Text,
                            Value = content.Substring(position)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ParseTranscript Exception", ex);
            }
            return result;
        }

        /// <summary>
        /// Splits the same way as the public single-pattern Parse, except that an empty pattern for
        /// a non-Emoji type returns an empty list instead of one Text piece. Callers read an empty
        /// result as "leave this piece as it is". The Emoji branch ignores the pattern, so it
        /// splits even when the pattern is empty.
        /// </summary>
        private static LinkedList<TranscriptContent> ParseInternal(string content, string pattern, TranscriptContentType type)
        {
            var result = new LinkedList<TranscriptContent>();
          
            try
            {
                if (type == TranscriptContentType.Emoji)
                {
                    var splitStrings = EmojisHelper.SplitStringForEmoticons(content);
                    foreach (var str in splitStrings)
                    {
                        if (str.isEmoji)
                            result.AddLast(new TranscriptContent()
                            {
                                Type = TranscriptContentType.Emoji,
                                Value = str.str
                            });
                        else
                            result.AddLast(new TranscriptContent()
                            {
                                Type = TranscriptContentType.Text,
                                Value = str.str
                            });
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(pattern))
                        return result;
                    var position = 0;
                    for (var m = Regex.Match(content, pattern); m.Success; m = m.NextMatch())
                    {
                        if (position != m.Index)
                        {
                            result.AddLast(new TranscriptContent()
                            {
                                Type = TranscriptContentType.Text,
                                Value = content.Substring(position, m.Index - position)
                            });
                        }
                        result.AddLast(new TranscriptContent()
                        {
                            Type = type,
                            Value = m.Value
                        });
                        position = m.Index + m.Value.Length;
                    }
                    if (position < content.Length)
                    {
                        result.AddLast(new TranscriptContent()
                        {
                            Type = TranscriptContentType.Text,
                            Value = content.Substring(position)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ParseTranscript Exception", ex);
            }
            return result;
        }

        /// <summary>
        /// Splits content with the first pattern, then replaces each resulting Text piece with its
        /// split under the second pattern, keeping the order of the list.
        /// </summary>
        private static ICollection<TranscriptContent> Parse(string content, string firstPattern,
            TranscriptContentType firstType,
            string secondPattern,
            TranscriptContentType secondType)
        {
            LinkedList<TranscriptContent> result = null;
            try
            {
                result = ParseInternal(content, firstPattern, firstType);
                // Iterates over a copy because the loop inserts and removes nodes in result, which
                // would break an enumerator over the list itself.
                var parseStrings = result.ToList();
                foreach (var pStr in parseStrings)
                {
                    if (pStr.Type == TranscriptContentType.Text)
                    {
                        var res = ParseInternal(pStr.Value, secondPattern, secondType);
                        if (res.Count > 0)
                        {
                            // Find locates the node for this piece. The new pieces go in before
                            // it, in their order, and the original is then removed, so the
                            // replacement sits exactly where the piece was.
                            var node = result.Find(pStr);
                            foreach (var r in res)
                            {
                                result.AddBefore(node, r);
                            }
                            result.Remove(node);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ParseTranscript Multiple Exception", ex);
            }

            if (result == null)
                result = new LinkedList<TranscriptContent>();
            return result;
        }

        /// <summary>
        /// Applies the patterns in array order; a null or empty array gives an empty collection.
        /// </summary>
        public static ICollection<TranscriptContent> Parse(string content,
            IList<TranscriptContentPattern> array)
        {
            LinkedList<TranscriptContent> result = null;
            if (array != null && array.Count > 0)
            {
                try
                {
                    result = ParseInternal(content, array[0].Pattern, array[0].Type);
                    // When the first pattern yields nothing (an empty non-Emoji pattern, or empty
                    // content), the whole content is seeded as one Text piece so later patterns
                    // still have something to split.
                    if (result.Count == 0)
                    {
                        result.AddFirst(new TranscriptContent()
                        {
                            Type = TranscriptContentType.Text,
                            Value = content
                        });
                    }

                    var parseStrings = result.ToList();
                    // Example: on "xay", a first pattern matching "x" as type A gives A "x", Text
                    // "ay". A second pattern matching "y" as type B then re-splits only "ay",
                    // giving A "x", Text "a", B "y".
                    for (int i = 1; i < array.Count; i++)
                    {
                        foreach (var pStr in parseStrings)
                        {
                            if (pStr.Type == TranscriptContentType.Text)
                            {
                                var res = ParseInternal(pStr.Value, array[i].Pattern, array[i].Type);
                                if (res.Count > 0)
                                {
                                    var node = result.Find(pStr);
                                    foreach (var r in res)
                                    {
                                        result.AddBefore(node, r);
                                    }
                                    result.Remove(node);
                                }
                            }
                        }
                        // Re-snapshots after each pattern so the next pass also sees the Text
                        // pieces this pass produced.
                        parseStrings = result.ToList();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ParseTranscript Multiple Exception", ex);
                }
            }

            if (result == null)
                result = new LinkedList<TranscriptContent>();
            return result;
        }
    }
}
