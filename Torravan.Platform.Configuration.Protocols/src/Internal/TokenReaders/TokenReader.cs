/*
 * Splits a configuration text stream into tokens, one per Read call, in two dialects. The abstract
 * base holds the stream, a shared cursor and the current token (type, key and data). Subclasses
 * move the cursor in Read and publish results through SetToken, which clears key and data when
 * they are not passed. TokenReader6 maps chars through the V6 delimiter table and takes values
 * after '='. TokenReader7 uses the V7 table, reads keyed list entries in ReadKVPair, and in delta
 * mode keeps empty strings apart from absent values. Callers loop on Read until it returns false.
 */
using System;


namespace Torravan.Platform.Configuration.Protocols.Internal.TokenReaders
{
    internal abstract class TokenReader
    {
        #region Private members

        protected internal readonly string cfgStream;
        /// <summary>
        /// Cursor into cfgStream, starting at 0; each Read begins from it and leaves it where the
        /// next Read should start.
        /// </summary>
        protected internal int position;
        protected internal TokenType type;
        protected internal string key;
        protected internal string data;
        protected bool isDelta;

        #endregion

        #region Properties

        internal abstract TokenType GetTokenType(int position);

        internal TokenType TokenType { get { return type; } }
        internal string TokenKey { get { return key; } }
        internal string TokenData { get { return data; } }
        internal bool IsDelta { get { return isDelta; } }

        #endregion

        #region Constructor

        protected TokenReader(string cfgStream)
            : this(cfgStream, false)
        { }

        protected TokenReader(string cfgStream, bool isDelta)
        {
            this.cfgStream = cfgStream;
            this.isDelta = isDelta;
        }
        #endregion

        #region Public methods

        public abstract bool Read();

        #endregion

        #region Private methods

        /// <summary>
        /// Overwrites all three token fields together, so no key or data from the previous token
        /// carries into the next one.
        /// </summary>
        protected internal void SetToken(TokenType type, string data, string key)
        {
            this.type = type;
            this.data = data;
            this.key = key;
        }

        protected internal void SetToken(TokenType type, string data)
        {
            SetToken(type, data, null);
        }

        protected internal void SetToken(TokenType type)
        {
            SetToken(type, null, null);
        }

        #endregion
    }

    internal sealed class TokenReader6 : TokenReader
    {
        #region Properties

        internal override TokenType GetTokenType(int position)
        {
            return CharDelimiters.TokenTypeV6(cfgStream[position]);
        }

        #endregion

        #region Constructor

        public TokenReader6(string cfgStream)
            : base(cfgStream)
        { }

        #endregion

        #region Public methods

        public override bool Read()
        {
            // Once the cursor is past the last char, the stream is used up and no token is
            // produced.
            if (position > cfgStream.Length - 1)
            {
                return false;
            }

            // Return current position value, then move to the next
            int tempPosition = position;

            //  Read the next token from the current position.
            //  Move the reader's position to the next token.

            TokenType type;
            string data = null;

            // Find next delimiter
            position = CharDelimiters.IndexOfAnyV6(cfgStream, tempPosition);

            // Parse string
            if (cfgStream[position] == CharDelimiters.CfgLibV6[1])
            {
                //  double quote
                position += 1;
                // After CfgLibV6[1], a CfgLibV6[6] char marks a Struct token with no data, and
                // both chars are consumed.
                if (cfgStream[position] == CharDelimiters.CfgLibV6[6])
                {
                    type = TokenType.Struct;
                    SetToken(type, data);
                    position++;
                    return true;
                }

            }
            else
            {
                // A delimiter right at the cursor is a token by itself, typed from its char
                // through CharDelimiters.TokenTypeV6.
                if (position == tempPosition)
                {
                    //  Delimiter is at the current position, no separate token
                    type = GetTokenType(position);

                    SetToken(type, data);
                    position++;
                    return true;
                }
            }

            // Key and value, or number, boolean value

            position = cfgStream.IndexOf('=', tempPosition);
            // The value starts one past '=' and runs to the next V6 delimiter. For example, '=' at
            // 4 and a delimiter at 9 give startValue 5 and data of length 4.
            int startValue = position += 1;
            position = CharDelimiters.IndexOfAnyV6(cfgStream, startValue);

            // An empty value, with a delimiter right after '=', skips the pair branch and is typed
            // by that delimiter below.
            if (position > startValue)
            {
                if (cfgStream[position] == CharDelimiters.CfgLibV6[1] ||
                    cfgStream[position] == CharDelimiters.CfgLibV6[7] ||
                    cfgStream[position] == CharDelimiters.CfgLibV6[5])
                {
                    // KVPair

                    type = TokenType.Integer;

                    data = cfgStream.Substring(startValue, position - startValue);

                    if (data == "NIL")
                    {
                        data = null;
                        type = TokenType.Empty;
                    }
                    else if (char.IsLetter(data[0]))
                    {
                        // A value starting with a letter takes its type from the char after the
                        // terminating delimiter, and that char is skipped too; other values stay
                        // Integer.
                        type = GetTokenType(++position);
                        position++;
                    }
                    SetToken(type, data);
                    return true;
                }
            }

            // Try next token
            type = GetTokenType(position);
            startValue = ++position;

            // Read string
            if (type == TokenType.String)
            {
                // String data runs up to the next CfgLibV6[8] char, which is left out of the data.
                position = cfgStream.IndexOf(CharDelimiters.CfgLibV6[8], startValue);
                data = cfgStream.Substring(startValue, position - startValue);
                // Content plus delimiter      
                position += 2;
            }

            SetToken(type, data);
            return true;
        }

        #endregion
    }

    internal sealed class TokenReader7 : TokenReader
    {
        #region Properties

        internal override TokenType GetTokenType(int position)
        {
            return CharDelimiters.TokenTypeV7(cfgStream[position]);
        }

        #endregion

        #region Constructor

        public TokenReader7(string cfgStream, bool isDelta)
            : base(cfgStream, isDelta)
        { }

        #endregion

        #region Private methods

        /// <summary>
        /// Called with the cursor on a KVList or None type char. Reads an optional key up to the
        /// next V7 delimiter, then chooses between an unkeyed or keyed KVList, an Empty value, a
        /// typed keyed entry without data, or a key with data ending at the next CfgLibV7[1].
        /// </summary>
        internal void ReadKVPair()
        {
            string key = null;
            string data = null;

            // Return current position value, then move to the next
            int tempPosition = position;

            // Check the empty KVPair case first - i.e. [;,]
            if (cfgStream[++position] == CharDelimiters.CfgLibV7[0])
            {
                SetToken(TokenType.KVList);
                return;
            }

            // Find next delimiter
            position = CharDelimiters.IndexOfAnyV7(cfgStream, tempPosition);

            // Copy key if any
            if (position > tempPosition)
            {
                // The key spans from the entry's first char up to the delimiter, so it stays null
                // only when the delimiter sits at tempPosition.
                key = cfgStream.Substring(tempPosition, position - tempPosition);
            }

            // Empty KVList - i.e. ['keyname']
            if (cfgStream[position] == CharDelimiters.CfgLibV7[1])
            {
                SetToken(TokenType.KVList, null, key);
                // Stepping back lets the next Read's pre-increment land on this CfgLibV7[1] again,
                // so that Read handles it.
                position--;
                return;
            }

            // Check for empty KVList again, position takes in consideration moved ahead start point
            if (cfgStream[++position] == CharDelimiters.CfgLibV7[0])
            {
                SetToken(TokenType.KVList, null, key);
                return;
            }

            if (cfgStream[position] == CharDelimiters.CfgLibV7[1])
            {
                if (key == null)
                {
                    // Case when value is zero string
                    if (isDelta && cfgStream[position - 1] == CharDelimiters.CfgLibV7[5])
                    {
                        // Only in delta mode does a CfgLibV7[5] before the delimiter give Empty
                        // with string.Empty data, keeping an empty string apart from a null value.
                        SetToken(TokenType.Empty, string.Empty);
                        return;
                    }

                    SetToken(TokenType.Empty);
                    return;
                }

                // Move back and get previous token type
                TokenType type = GetTokenType(position - 1);
                
                // A key followed by a char with no token type is treated as a nested KVList.
                if (type == TokenType.None)
                {
                    type = TokenType.KVList;
                }

                SetToken(type, null, key);

                if (type == TokenType.KVList)
                {
                    position--;
                }

                return;
            }
            else
            {
                // KVPair
                int startData = position;
                // The search starts one past startData, so any data found is at least one char
                // long. Its type comes from startData - 1, the delimiter just passed.
                position = cfgStream.IndexOf(CharDelimiters.CfgLibV7[1], startData + 1);

                if (position > startData)
                {
                    data = cfgStream.Substring(startData, position - startData);
                }

                SetToken(GetTokenType(startData - 1), data, key);
                return;
            }
        }
        #endregion

        #region Public methods

        public override bool Read()
        {
            // The cursor is pre-incremented, so a fresh reader starts at index 1 and never reads
            // index 0 as a token start. tempPosition keeps the previous char for the checks below.
            int tempPosition = position;
            if (++position > cfgStream.Length - 1)
            {
                return false;
            }

            //
            //  Check for empty-valued KVPair at the current position: [;,]
            //
            if (cfgStream[position] == CharDelimiters.CfgLibV7[1])
            {
                // A CfgLibV7[1] right after CfgLibV7[0] closes an empty value; after any other
                // char it yields End.
                if (cfgStream[tempPosition] == CharDelimiters.CfgLibV7[0])
                {
                    SetToken(TokenType.Empty);
                }
                else
                {
                    SetToken(TokenType.End);
                }
                return true;
            }

            if (cfgStream[position] == CharDelimiters.CfgLibV7[0])
            {
                // This also consumes the CfgLibV7[1], so the pair is reported as one Empty token.
                if (cfgStream[++position] == CharDelimiters.CfgLibV7[1])
                {
                    SetToken(TokenType.Empty);
                    return true;
                }
            }


            //
            //  Read the next token from the current position.
            //  Move the reader's position to the next token.
            //

            TokenType type = GetTokenType(position);
            string data = null;

            // Process KVPair and None type
            if (type == TokenType.KVList || type == TokenType.None)
            {
                this.ReadKVPair();
                return true;
            }

            // Process rest of types
            int startData = ++position;
            if (cfgStream[startData] == CharDelimiters.CfgLibV7[0])
            {
                // startData is 2 only for the stream's first token, which is reported as Object
                // whatever its type char says.
                if (position == 2)
                {
                    type = TokenType.Object;
                }
                SetToken(type, (string)null);
                return true;
            }

            // Find next delimiter
            position = cfgStream.IndexOf(CharDelimiters.CfgLibV7[1], startData);

            // Copy data if any
            if (position > startData)
            {
                data = cfgStream.Substring(startData, position - startData);
            }
            else
                if (isDelta && cfgStream[startData - 1] == CharDelimiters.CfgLibV7[3])
                {
                    // Check empty string case i.e. ['']
                    type = TokenType.String;
                }
                else
                {
                    // With no data, delta mode keeps a CfgLibV7[3] type as String with null data
                    // for an empty string; any other case becomes Empty.
                    type = TokenType.Empty;
                }

            SetToken(type, data);
            return true;
        }

        #endregion
    }
}
