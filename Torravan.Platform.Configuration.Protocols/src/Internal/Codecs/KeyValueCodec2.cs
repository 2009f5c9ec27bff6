/*
 * Reads a key-value list from the delimited connection string form into a KeyValueCollection and
 * names its log type. DecodeFromConnection wraps the string in a TokenReader7, and serializeKvList
 * pulls tokens from that one shared reader. Nested lists recurse and consume tokens up to their
 * own End, so the outer loop resumes after them. Pair tokens become single-entry collections
 * through serializeKvPair. A null input gives null rather than an empty collection.
 */
using System.Globalization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.TokenReaders;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
    /// <summary>
    /// Key-value list codec for the delimited connection string format.
    /// </summary>
    internal class KeyValueCodec2 : KeyValueCodec, IAttributeTypeCodec, ICustomTypeCodec, IPrintable
    {
        #region CFGLIB code

        object IAttributeTypeCodec.DecodeFromConnection(object obj, AttributeInfo ai)
        {
            if (obj == null)
            {
                return null;
            }

            return serializeKvList(new TokenReader7((string)obj, false));
        }

        string IPrintable.GetLogType()
        {
            return "KvListString";
        }

        #endregion

        /// <summary>
        /// Stops at an End token or when Read returns false. A keyed list becomes one entry holding
        /// the nested collection, and an unkeyed list is read and its collection added directly to
        /// this result. Empty pairs come back as null and are skipped.
        /// </summary>
        private KeyValueCollection serializeKvList(TokenReader tokenReader)
        {
            KeyValueCollection result = new KeyValueCollection();

            while (tokenReader.Read() && tokenReader.TokenType != TokenType.End)
            {
                KeyValueCollection kvCollection;
                if (tokenReader.TokenType == TokenType.KVList && tokenReader.TokenKey != null)
                {
                    string listKey = tokenReader.TokenKey;
                    KeyValueCollection nested = serializeKvList(tokenReader);
                    kvCollection = new KeyValueCollection();
                    kvCollection.Set(listKey, nested);
                }
                else
                {
                    // A list without a key, such as the outer list itself, is read into this one.
                    kvCollection = tokenReader.TokenType == TokenType.KVList
                        ? serializeKvList(tokenReader)
                        : serializeKvPair(tokenReader);
                }

                if (kvCollection != null)
                {
                    result.Add(kvCollection);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a one-entry collection for an integer, binary or other token, or null for an
        /// Empty token so the caller drops it.
        /// </summary>
        private KeyValueCollection serializeKvPair(TokenReader tokenReader)
        {
            if (tokenReader.TokenType == TokenType.Empty)
            {
                return null;
            }

            // Example: a binary token "ff" becomes "FF" and is stored as 255. "FFFFFFFF" parses as
            // -1 under HexNumber, and more than eight hex digits overflow.
            var value = tokenReader.TokenData != null
                    ? tokenReader.TokenType == TokenType.Binary
                        ? tokenReader.TokenData.ToUpper(CultureInfo.InvariantCulture)
                        : tokenReader.TokenData
                    : null;

            KeyValueCollection result = new KeyValueCollection();
            if (tokenReader.TokenType == TokenType.Integer)
            {
                // int.Parse here uses the current culture and throws on a null or non-numeric
                // value.
                result.Set(tokenReader.TokenKey, int.Parse(value));
            }
            else if (tokenReader.TokenType == TokenType.Binary)
            {
                // The binary text is uppercased and then parsed as hexadecimal under the invariant
                // culture. The result is stored as an int.
                result.Set(tokenReader.TokenKey, int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }
            else
            {
                result.Set(tokenReader.TokenKey, value);
            }

            return result;
        }
    }
}
