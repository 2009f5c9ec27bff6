/*
 * Supplies two Lucene analyzers that cut text into raw tokens of letters, digits and underscores
 * but treat those tokens differently. The index analyzer runs LuceneTokenizer3, which lowercases
 * each raw token and then also emits pieces of it split at underscores, at digit to non-digit
 * changes and at lower to upper case changes. The search analyzer runs LuceneTokenizer2, which
 * only lowercases whole tokens. Both pull raw tokens through the older Next() API.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lucene.Net.Analysis;
using System.IO;

namespace Torravan.Desktop.Infrastructure.Common
{
    /*
     * Http://en.wikipedia.org/wiki/StudlyCaps
     */
    public class LuceneTokenizer3 : TokenStream
    {
        Tokenizer DelegateTokenizer;

        public LuceneTokenizer3(TextReader input)
        {
            DelegateTokenizer = new CharTokenizerEx3(input);
        }

        /// <summary>
        /// Remaining part of the current raw token still to be split; null means the next call
        /// fetches a new raw token.
        /// </summary>
        private char[] buffer;
        private Token interimToken;
        /// <summary>
        /// Offset reported for the final piece of a raw token; -1 while no raw token is in
        /// progress.
        /// </summary>
        private int start = -1;

        [Obsolete("The returned Token is a \"full private copy\" (not re-used across calls to Next()) but will be slower than calling {@link #Next(Token)} or using the new IncrementToken() method with the new AttributeSource API.")]
        public override Token Next()
        {
            if (buffer == null)
            {
                interimToken = DelegateTokenizer.Next();
                if (interimToken != null)
                {
                    start = interimToken.StartOffset();
                    buffer = interimToken.TermText().ToCharArray();
                }
                else
                {
                    return null;
                }
            }

            /*
             * Http://en.wikipedia.org/wiki/StudlyCaps
             */
            for (int c = 1; c < buffer.Length; ++c)
            {
                char currentChar = buffer[c];
                char previousChar = buffer[c - 1];
                // At the first boundary the whole current buffer is emitted, not just the part
                // before the boundary, and the buffer shrinks to the text from the boundary on,
                // minus a leading underscore. Example: fooBar emits foobar, then the next call has
                // Bar with no boundary and emits bar; abc_def emits abc_def, then def.
                if (
                    (Char.IsDigit(currentChar) && !Char.IsDigit(previousChar))
                    ||
                    (!Char.IsDigit(currentChar) && Char.IsDigit(previousChar))
                    ||
                    (Char.IsUpper(currentChar) && Char.IsLower(previousChar))
                    ||
                    (currentChar == '_' || previousChar == '_')
                )
                {
                    string result = new String(buffer, 0, buffer.Length);
                    // A token emitted at a boundary is reported at offsets 0 to its length rather
                    // than at the raw token's position.
                    Token nextNext = new Token(Normalize(result), 0, result.Length);

                    if (c < buffer.Length)
                    {
                        // Case: "_"
                        string remainder = new String(buffer, c, buffer.Length - c);
                        start = c;
                        if (remainder.StartsWith("_"))
                        {
                            remainder = remainder.Remove(0, 1);
                            start = c + 1;
                        }
                        buffer = remainder.ToCharArray();
                        // An empty remainder, as after abc_, ends the raw token so the next call
                        // fetches a new one.
                        if (String.IsNullOrEmpty(remainder))
                        {
                            buffer = null;
                            start = -1;
                        }
                    }
                    else
                    {
                        buffer = null;
                        start = -1;
                    }

                    return nextNext;
                }
            }

            // No boundary is left, so the remaining text is emitted with offsets from start, which
            // after a split is the boundary position within the previous buffer.
            Token restToken = new Token(Normalize(new String(buffer)), start, start + buffer.Length);

            buffer = null;
            start = -1;

            return restToken;
        }

        protected string Normalize(string s)
        {
            return s.ToLowerInvariant();
        }

        public override void Close()
        {
            DelegateTokenizer.Close();
        }
    }

    class CharTokenizerEx3 : CharTokenizer
    {
        //! a list of additional characters which should be 
        //! included as valid token characters
        List<char> AdditionalTokenChars = new List<char> { '_' };

        //! constructor
        public CharTokenizerEx3(TextReader input) : base(input)
        {
        }

        /// <summary>
        /// Any other character ends a raw token, so underscores stay inside it for the tokenizer
        /// above to handle.
        /// </summary>
        protected override bool IsTokenChar(char c)
        {
            return Char.IsLetter(c)
                || Char.IsDigit(c)
                || AdditionalTokenChars.Contains(c);
        }
    }

    public class LuceneIndexAnalyzer : Analyzer
    {
        public override TokenStream TokenStream(string fieldName, TextReader reader)
        {
            return new LuceneTokenizer3(reader);
        }
    }

    public class LuceneTokenizer2 : TokenStream
    {
        Tokenizer DelegateTokenizer;

        public LuceneTokenizer2(TextReader input)
        {
            DelegateTokenizer = new CharTokenizerEx2(input);
        }

        private char[] buffer;
        private Token interimToken = null;
        private int start = -1;
        private Boolean fullToken = true;

        [Obsolete("The returned Token is a \"full private copy\" (not re-used across calls to Next()) but will be slower than calling {@link #Next(Token)} or using the new IncrementToken() method with the new AttributeSource API.")]
        public override Token Next()
        {
            interimToken = DelegateTokenizer.Next();

            // Each raw token becomes exactly one lowercased token with its underscores kept,
            // reported at offsets 0 to length minus one.
            if (interimToken != null)
            {
                string token = interimToken.TermText();

                /*
                 * Option 1) _pchat_office_hours_ -> pchatofficehours
                 * Option 2) _pchat_office_hours_ -> _pchat_office_hours_
                 */
                return new Token(Normalize(token), 0, token.Length - 1);
            }
            return interimToken;
        }

        protected string Normalize(string s)
        {
            return s.ToLowerInvariant();
        }

        public override void Close()
        {
            DelegateTokenizer.Close();
        }
    }

    class CharTokenizerEx2 : CharTokenizer
    {
        //! a list of additional characters which should be 
        //! included as valid token characters
        List<char> AdditionalTokenChars = new List<char> { '_' };

        //! constructor
        public CharTokenizerEx2(TextReader input) : base(input)
        {
        }

        protected override bool IsTokenChar(char c)
        {
            return Char.IsLetter(c)
                || Char.IsDigit(c)
                || AdditionalTokenChars.Contains(c);
        }
    }

    /// <summary>
    /// Used for queries; it keeps identifiers whole, so foo_bar is searched as foo_bar, the same
    /// token the index analyzer emits first for it.
    /// </summary>
    public class LuceneSearchAnalyzer : Analyzer
    {
        public override TokenStream TokenStream(string fieldName, TextReader reader)
        {
            return new LuceneTokenizer2(reader);
        }
    }
}
