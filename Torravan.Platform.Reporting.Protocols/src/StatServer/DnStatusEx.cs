/*
 * Extends the DN status record with a nullable int MultiMedia, a media capacity list and key-value
 * extensions, and declares a collection of such records. Create parses only the base DN fields
 * from the buffers. The three added fields stay null until internal setters assign them, and
 * ObjectType keeps its default on this path. Logging and equality extend the base behaviour with
 * the added fields.
 */
using System;
using System.Text;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
    [Serializable]
    public class DnStatusEx : DnStatus, IXmlSerializable
    {
        private int? bMultiMedia;
        private MediaCapacityInfoCollection lstMediaCapacity;
        private KeyValueCollection kvExtensions;

        internal DnStatusEx()
        {
        }

        /// <summary>
        /// Private, so parsed instances come only from Create. Parsing is left entirely to the base
        /// constructor.
        /// </summary>
        private DnStatusEx(byte[] buf, ref int idx, byte[] voidValueEx, Encoding encoding) : base(buf, ref idx, voidValueEx, encoding)
        {
        }

        internal static DnStatusEx Create(byte[] buf, ref int idx, byte[] voidValueEx, Encoding encoding)
        {
            return new DnStatusEx(buf, ref idx, voidValueEx, encoding);
        }

        [XmlSerializable]
        public int? MultiMedia
        {
            get { return bMultiMedia; }
            internal set { bMultiMedia = value; }
        }

        [XmlSerializable]
        public MediaCapacityInfoCollection MediaCapacity
        {
            get { return lstMediaCapacity; }
            internal set { lstMediaCapacity = value; }
        }

        [XmlSerializable]
        public KeyValueCollection Extensions
        {
            get { return kvExtensions; }
            internal set { kvExtensions = value; }
        }

        public override string GetLogType()
        {
            return "DnStatusEx";
        }

        /// <summary>
        /// Writes the base lines first, then the added fields at the same indent. MultiMedia is
        /// written even when null, which concatenates to "MultiMedia = " and then the newline.
        /// </summary>
        public override void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident,
                                            bool truncate, bool hide)
        {
            base.AppendLogValue(buffer, customTypeObject, ident, truncate, hide);
            StringBuilder prefix = new StringBuilder(32);
            for (int i = 0; i < ident; i++)
            {
                prefix.Append("\t");
            }

            DnStatusEx dnStatusEx1 = (DnStatusEx) customTypeObject;
            buffer.Append(prefix).Append("MultiMedia = " + dnStatusEx1.bMultiMedia + "\n");
            if (dnStatusEx1.lstMediaCapacity != null && dnStatusEx1.lstMediaCapacity.Count > 0)
            {
                dnStatusEx1.lstMediaCapacity.AppendLogValue(buffer.Append(prefix).Append("MediaCapacityList = "), 
                    dnStatusEx1.lstMediaCapacity, ident, truncate, hide);
            }
            // Extensions are written by a new KeyValueCodec instead of by the collection itself.
            if (dnStatusEx1.kvExtensions != null && dnStatusEx1.kvExtensions.Count > 0)
            {
                KeyValueCodec kvCodec = new KeyValueCodec();
                kvCodec.AppendLogValue(buffer.Append(prefix).Append("Extensions = "), dnStatusEx1.kvExtensions, ident, truncate, hide);
            }
        }

        /// <summary>
        /// Starts from the DnStatusEx type hash and XORs in only the non-null added fields. No base
        /// field is mixed in.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = typeof (DnStatusEx).GetHashCode();
            if (bMultiMedia != null)
            {
                hash ^= bMultiMedia.GetHashCode();
            }
            if (lstMediaCapacity != null)
            {
                hash ^= lstMediaCapacity.GetHashCode();
            }
            if (kvExtensions != null)
            {
                hash ^= kvExtensions.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// The added fields are checked only when obj is a DnStatusEx, and the result then falls to
        /// DnStatus.Equals. For example, a DnStatusEx with MultiMedia 1, compared with a plain
        /// DnStatus that has the same base fields, skips the added checks and returns true.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DnStatusEx)
            {
                DnStatusEx o = (DnStatusEx) obj;
                if (!ObjectComparer.Equals(bMultiMedia, o.bMultiMedia))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(lstMediaCapacity, o.lstMediaCapacity))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(kvExtensions, o.kvExtensions))
                {
                    return false;
                }
            }
            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Adds no members to TBaseCollection beyond a public parameterless constructor.
    /// </summary>
    [Serializable]
    public class DnStatusExCollection : TBaseCollection<DnStatusEx>
    {
        public DnStatusExCollection()
        {
        }
    }
}
