/*
 * Gathers the lowercase style names of configuration property kinds as string constants, from
 * scalars such as int, long and time to object, list and hash forms.
 */
using Torravan.Platform.Configuration.Protocols.Utilities;

namespace Torravan.Platform.Configuration.Protocols.Metadata.Internal
{
    /// <summary>
    /// Holds only const fields, so it has no state, and its values are compiled into each caller.
    /// </summary>
    internal sealed class CfgStyle
    {
        public const string Time = "time";
        public const string ULong = "ulong";
        public const string Long = "long";
        public const string Int = "int";
        public const string String = "string";
        public const string GString = "gstring";
        public const string ObjList = "objlist";
        public const string ObjHash = "objhash";
        public const string PObjHash = "pobjhash";
        public const string Object = "object";
        public const string PObject = "pobject";
        public const string DbidList = "dbidlist";
        public const string IntList = "intlist";
        public const string StrList = "strlist";
        public const string KvList = "kvlist";
    }
}
