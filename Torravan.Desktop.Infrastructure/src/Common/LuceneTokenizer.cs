using System;
using System.Collections.Generic;
using System.IO;
using Lucene.Net.Analysis;

namespace Torravan.Desktop.Infrastructure.Common
{
    /// <summary>
	/// Lucene Tokenizer, which splits tokens on any character that is
	/// neither a letter nor a digit. 
	/// In addition, individual tokens are split (meaning that two or 
	/// more tokens are returned for a single token). For example, a 
	/// character sequence like "abc123" will result in "abc" and "123" 
	/// to be returned. The same happens for letters and numbers within
	/// a token. This is done so that tokens with mixed letters and 
	/// numbers can be broken and thus searchable.
	/// </summary>
	public class LuceneTokenizer : TokenStream
	{
		private Tokenizer DelegateTokenizer;
		private char[] buffer;
	    private int start = -1;

		public LuceneTokenizer(TextReader input)
		{
			DelegateTokenizer = new CharTokenizerEx(input);
		}

		/// <summary>
		/// Reads a single Token from the Tokenizer
		/// </summary>
		/// <returns></returns>
	    [Obsolete("The returned Token is a \"full private copy\" (not re-used across calls to Next()) but will be slower than calling {@link #Next(Token)} or using the new IncrementToken() method with the new AttributeSource API.")]
	    public override Token Next()
		{
			Token token;

			// The buffer holds what is left of the current incoming token; it is null when a new
			// one must be read.
			if (buffer == null)
			{
				Token incoming = DelegateTokenizer.Next();
				if (incoming != null)
				{
					start = incoming.StartOffset();
					buffer = incoming.TermText().ToCharArray();
				}
				else
				{
					return null;
				}
			}

			// are we at a character that should cause a split?
			for (int i = 1; i < buffer.Length; i++)
			{
				if ((char.IsDigit(buffer[i]) && !char.IsDigit(buffer[i - 1])) || // letter followed by number
					(!char.IsDigit(buffer[i]) && char.IsDigit(buffer[i - 1])) || // number followed by letter
					(char.IsUpper(buffer[i]) && char.IsLower(buffer[i - 1])))   // lower FOLLOWED BY UPPER
				{
					// Offsets stay relative to the original text: with start 10 and a split at 3,
					// the token spans 10 to 13 and the rest begins at 13.
					token = new Token(Normalize(new string(buffer, 0, i)), start, start + i);

					// i is always less than buffer.Length inside the loop, so the rest is always
					// kept here.
					if (i < buffer.Length)
					{
						buffer = new string(buffer, i, buffer.Length - i).ToCharArray();
						start = start + i;
					}
					else
					{
						buffer = null;
						start = -1;
					}

					return token;
				}
			}

			// no split
			token = new Token(Normalize(new string(buffer)), start, start + buffer.Length);
			buffer = null;
			start = -1;
			return token;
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


    internal class CharTokenizerEx : CharTokenizer
    {
        // '_' is very often used as a splitter and in Lucene '_' is not considered as a character
        private List<char> AdditionalNonTokenChars = new List<char>() { '_' };

        public CharTokenizerEx(TextReader input) : base(input) { }

        protected override bool IsTokenChar(char c) {
            return (char.IsLetter(c) || char.IsDigit(c)) && !AdditionalNonTokenChars.Contains(c);
        }
    }

    /// <summary>
    /// LuceneAnalyzer
    /// </summary>
    public class LuceneAnalyzerA : Analyzer
    {
        public override TokenStream TokenStream(string fieldName, TextReader reader)
        {
            return new LuceneTokenizer(reader);
        }
    }
}
