using System;
using System.Collections.Generic;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Metadata;
using Torravan.Platform.Commons.Collections.Processor;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Configuration.Protocols.Internal.TokenReaders
{
    class CharDelimiters
    {
        //DelimitersV6
        internal const char CfgLibV6Binary = '\u0017';
        internal const char CfgLibV6ItemEnd = '\u0018';
        internal const char CfgLibV6KvlistStart = '\u0019';
        internal const char CfgLibV6KvlistEnd = '\u001A';
        internal const char CfgLibV6ListStart = '\u001B';
        internal const char CfgLibV6ListEnd = '\u001C';
        internal const char CfgLibV6ClassStart = '\u001D';
        internal const char CfgLibV6ClassEnd = '\u001E';
        internal const char CfgLibV6String = '\u001F';

        /// <summary>
        /// Lists all nine V6 delimiters, which fill that range with no gaps.
        /// </summary>
        internal static readonly char[] CfgLibV6 = new char[]
        { 
            CfgLibV6Binary,
            CfgLibV6ItemEnd,
            CfgLibV6KvlistStart,
            CfgLibV6KvlistEnd,
            CfgLibV6ListStart, 
            CfgLibV6ListEnd,
            CfgLibV6ClassStart,
            CfgLibV6ClassEnd,
            CfgLibV6String,
        };

        //DelimitersV7
        internal const char CfgLibV7Start = '\u0017';
        internal const char CfgLibV7End = '\u0018';
        /// <summary>
        /// The same character is KvlistStart in V6, so reading V7 text with the V6 helpers yields
        /// wrong token types.
        /// </summary>
        internal const char CfgLibV7Integer = '\u0019';
        internal const char CfgLibV7String = '\u001B';
        internal const char CfgLibV7List = '\u001C';
        internal const char CfgLibV7KVList = '\u001D';
        internal const char CfgLibV7Binary = '\u001E';
        internal const char CfgLibV7Struct = '\u001F';
        /// <summary>
        /// The reserved character lies inside the V7 range, which is why the V7 checks exclude it
        /// by name.
        /// </summary>
        internal const char CfgLibV7Unused = '\u001A'; //reserved

        /// <summary>
        /// Eight entries: every V7 delimiter except the reserved one.
        /// </summary>
        internal static readonly char[] CfgLibV7 = new char[]
        { 
            CfgLibV7Start,
            CfgLibV7End,
            CfgLibV7Integer,
            CfgLibV7String,
            CfgLibV7List, 
            CfgLibV7KVList,
            CfgLibV7Binary,            
            CfgLibV7Struct,            
        };

        /// <summary>
        /// Indexes into CfgLibV7 that the writers use: a container opens with Start and closes
        /// with End; a list, key-value list or object opens with its type marker after Start.
        /// </summary>
        internal enum CfgDelimiters
        {
            ListBegin = (int)DelimiterV7.Start,
            ListEnd = (int)DelimiterV7.End,
            IntegerBegin = (int)DelimiterV7.Integer,
            StringBegin = (int)DelimiterV7.String,
            Separator = (int)DelimiterV7.List,
            KVListEqual = (int)DelimiterV7.KVList,
            BinaryBegin = (int)DelimiterV7.Binary,
            ObjectBegin = (int)DelimiterV7.Struct
        }

        /// <summary>
        /// Integer copies of the enum values, for places where a constant int is needed.
        /// </summary>
        internal const int ListBegin = (int)CfgDelimiters.ListBegin;
        internal const int ListEnd = (int)CfgDelimiters.ListEnd;
        internal const int IntegerBegin = (int)CfgDelimiters.IntegerBegin;
        internal const int StringBegin = (int)CfgDelimiters.StringBegin;
        internal const int Separator = (int)CfgDelimiters.Separator;
        internal const int KVListEqual = (int)CfgDelimiters.KVListEqual;
        internal const int BinaryBegin = (int)CfgDelimiters.BinaryBegin;
        internal const int ObjectBegin = (int)CfgDelimiters.ObjectBegin;

        /// <summary>
        /// The private constructor means no instances can be created.
        /// </summary>
        private CharDelimiters()
        {
        }

		//v6
        public static bool IsDelimiterV6(char chr)
        {
            return chr >= CfgLibV6Binary && chr <= CfgLibV6String;
        }
        //v6
        public static int IndexOfAnyV6(string value, int startPosition)
        {
            int length = value.Length;

            for (int i = startPosition; i < length; ++i)
            {
                char ch = value[i];

                if (ch >= CfgLibV6Binary && ch <= CfgLibV6String)
                {
                    return i;
                }
            }

            return -1;
        }
        //v6
        public static TokenType TokenTypeV6(char chr)
        {
            switch (chr)
            {
                case CfgLibV6Binary:
                    return TokenType.Binary;
                case CfgLibV6ItemEnd:
                    // All four closing characters map to End, so the token type alone does not
                    // tell which kind of container closed.
                    return TokenType.End;

                case CfgLibV6KvlistStart:
                    return TokenType.KVList;
                case CfgLibV6KvlistEnd:
                    return TokenType.End;

                case CfgLibV6ListStart:
                    return TokenType.List;
                case CfgLibV6ListEnd:
                    return TokenType.End;

                case CfgLibV6ClassStart:
                    return TokenType.Struct;
                case CfgLibV6ClassEnd:
                    return TokenType.End;

                case CfgLibV6String:
                    return TokenType.String;

                default:
                    // Empty marks a non-delimiter character in V6, where V7 returns None.
                    return TokenType.Empty;

            }

        }


        //v7
        public static bool IsDelimiterV7(char chr)
        {
            return chr >= CfgLibV7Start &&
                chr <= CfgLibV7Struct &&
                chr != CfgLibV7Unused;
        }

        //v7
        public static int IndexOfAnyV7(string value, int startPosition)
        {
            int length = value.Length;

            for (int i = startPosition; i < length; ++i)
            {
                char ch = value[i];

                // This is the same test as IsDelimiterV7, written inline.
                if (ch >= CfgLibV7Start &&
                    ch <= CfgLibV7Struct &&
                    ch != CfgLibV7Unused)
                {
                    return i;
                }
            }
            return -1;
        }

        //v7
        public static TokenType TokenTypeV7(char chr)
        {
            switch (chr)
            {
                case CfgLibV7Start:
                    // Start maps to the default value of TokenType rather than to a named member.
                    return default(TokenType); // signature

                case CfgLibV7End:
                    return TokenType.End;

                case CfgLibV7Integer:
                    return TokenType.Integer;

                case CfgLibV7String:
                    return TokenType.String;

                case CfgLibV7List:
                    return TokenType.List;

                case CfgLibV7KVList:
                    return TokenType.KVList;

                case CfgLibV7Binary:
                    return TokenType.Binary;

                case CfgLibV7Struct:
                    return TokenType.Struct;

                default:	// unused
                    return TokenType.None;
            }
        }

    }
}
