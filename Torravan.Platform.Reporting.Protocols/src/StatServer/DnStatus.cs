/*
 * Parses a DN status record from a binary buffer: two strings, two values read with GetWord, a
 * time read with GetDWord, and a counted list of actions. An optional second buffer supplies a
 * real DN string. The constructors that take an object type first chain to the parsing constructor
 * and then set the type, so in every other path ObjectType keeps the enum's default. The record
 * can log, compare and hash its values, and Dispose releases the action list once and leaves the
 * field null.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
    /// <summary>
    /// actions is the only field with an initializer, so even the empty internal constructor leaves
    /// a non-null, empty action list. Every other nullable or reference field stays null, and
    /// objectType keeps its default.
    /// </summary>
    [Serializable]
    public class DnStatus : IStatisticStatus, IXmlSerializable, IPrintable, IDisposable
    {
        StatisticObjectType objectType;
        DnActionCollection actions = new DnActionCollection();
        private string dnId;
        private string switchId;
        private int? gswDnTypes;
        private int? dnStatus;
        private long? timeActive;
        private string sRealDN;
        internal DnStatus()
        {
        }

        /// <summary>
        /// The chained constructor runs first, so objectType is assigned only after the whole
        /// buffer has been parsed.
        /// </summary>
        internal DnStatus(byte[] buf, ref int pos, StatisticObjectType ot, Encoding encoding)
            : this(buf, ref pos, encoding)
        {
            objectType = ot;
        }

        internal DnStatus(byte[] buf, ref int pos, StatisticObjectType ot, byte[] voidValueEx, Encoding encoding)
            : this(buf, ref pos, voidValueEx, encoding)
        {
            objectType = ot;
        }


        /// <summary>
        /// Passes a null extension buffer, so RealDn stays null on this path.
        /// </summary>
        internal DnStatus(byte[] buf, ref int pos, Encoding encoding)
            : this(buf, ref pos, null, encoding)
        {
        }

        /// <summary>
        /// The reads must stay in this order because they share one cursor. pos is passed by ref to
        /// every read, so the caller's position moves on with the parse, and the next record can be
        /// read from where this one stops.
        /// </summary>
        internal DnStatus(byte[] buf, ref int pos, byte[] bufEx, Encoding encoding)
        {
            dnId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
            switchId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
            gswDnTypes = BinaryParsingHelper.GetWord(buf, ref pos);
            dnStatus = BinaryParsingHelper.GetWord(buf, ref pos);
            timeActive = BinaryParsingHelper.GetDWord(buf, ref pos);

            // The action count comes from the stream itself. A count of 0 adds nothing, and the
            // initialized empty list remains.
            int nActionCount = BinaryParsingHelper.GetWord(buf, ref pos);
            for (int i = 0; i < nActionCount; i++)
            {
                actions.Add(new DnAction(buf, ref pos, encoding));
            }

            // The extension buffer is read with its own local index starting at 0, apart from pos.
            // Only its first string is taken, as RealDn.
            if (bufEx != null)
            {
                int i = 0;
                sRealDN = BinaryParsingHelper.GetString(bufEx, ref i, encoding);
            }
        }

        [XmlSerializable]
        public DnActionCollection Actions
        {
            get { return actions; }
            internal set { actions = value; }
        }

        [XmlSerializable]
        public string DnId
        {
            get { return dnId; }
            internal set { dnId = value; }
        }

        [XmlSerializable]
        public string SwitchId
        {
            get { return switchId; }
            internal set { switchId = value; }
        }

        [XmlSerializable]
        public int? GswDnTypes
        {
            get { return gswDnTypes; }
            internal set { gswDnTypes = value; }
        }

        [XmlSerializable]
        public int? Status
        {
            get { return dnStatus; }
            internal set { dnStatus = value; }
        }

        [XmlSerializable]
        public long? Time
        {
            get { return timeActive; }
            internal set { timeActive = value; }
        }

        [XmlSerializable]
        public string RealDn
        {
            get { return sRealDN; }
            internal set { sRealDN = value; }
        }

        /// <summary>
        /// Reads actions directly, so it depends on actions being non-null.
        /// </summary>
        public int ActionCount
        {
            get { return actions.Count; }
        }

        public virtual string GetLogType()
        {
            return "DnStatus";
        }

        /// <summary>
        /// ObjectType is always written, and every other field only when it is set. Actions are
        /// written only when present and non-empty. RealDn comes last even though it comes first
        /// among the properties.
        /// </summary>
        public virtual void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident,
                                           bool truncate, bool hide)
        {
            StringBuilder prefix = new StringBuilder(32);
            for (int i = 0; i < ident; i++)
            {
                prefix.Append("\t");
            }
            DnStatus dnStatus1 = (DnStatus) customTypeObject;
            buffer.Append(prefix).Append("ObjectType = " + dnStatus1.objectType.ToString() + "\n");
            if(dnStatus1.dnId != null)
            {
                buffer.Append(prefix).Append("DN Id = " + dnStatus1.dnId + "\n");
            }
            if(dnStatus1.switchId != null)
            {
                buffer.Append(prefix).Append("SwitchId = " + dnStatus1.switchId + "\n");
            }
            if (dnStatus1.gswDnTypes != null)
            {
                buffer.Append(prefix).Append("GSW DN TYPES = " + dnStatus1.gswDnTypes + "\n");
            }
            if (dnStatus1.dnStatus != null)
            {
                buffer.Append(prefix).Append("DN Status = " + dnStatus1.dnStatus + "\n");
            }
            if (dnStatus1.timeActive != null)
            {
                buffer.Append(prefix).Append("Time = " + dnStatus1.timeActive + "\n");
            }
            if (dnStatus1.actions != null && dnStatus1.actions.Count > 0)
            {
                dnStatus1.actions.AppendLogValue(buffer.Append(prefix).Append("Actions = "), dnStatus1.actions, ident, truncate, hide);
            }
            if (dnStatus1.sRealDN != null)
            {
                buffer.Append(prefix).Append("RealDn = " + dnStatus1.sRealDN + "\n");
            }
        }

        [XmlSerializable]
        public StatisticObjectType ObjectType
        {
            get { return objectType; }
            internal set { objectType = value; }
        }

        /// <summary>
        /// Renders the whole record at ident 0, passing true for both truncate and hide.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            AppendLogValue(sb, this, 0, true, true);

            return sb.ToString();
        }

        /// <summary>
        /// Returns true for the same instance. Otherwise the DN fields and the action list are
        /// compared in order, and the first mismatch returns false. A null or another type returns
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DnStatus)
            {
                if (base.Equals(obj))
                {
                    return true;
                }
                DnStatus o = (DnStatus) obj;
                if (!ObjectComparer.Equals(dnId, o.dnId))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(switchId, o.switchId))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(gswDnTypes, o.gswDnTypes))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(dnStatus, o.dnStatus))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(timeActive, o.timeActive))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(actions, o.actions))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(sRealDN, o.sRealDN))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always mixes in objectType after the type hash, then XORs in each non-null field.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = typeof (DnStatus).GetHashCode();
            hash ^= objectType.GetHashCode();

            if (dnId != null)
            {
                hash ^= dnId.GetHashCode();
            }
            if (switchId != null)
            {
                hash ^= switchId.GetHashCode();
            }
            if (gswDnTypes != null)
            {
                hash ^= gswDnTypes.GetHashCode();
            }
            if (dnStatus != null)
            {
                hash ^= dnStatus.GetHashCode();
            }
            if (timeActive != null)
            {
                hash ^= timeActive.GetHashCode();
            }
            if (actions != null)
            {
                hash ^= actions.GetHashCode();
            }
            if (sRealDN != null)
            {
                hash ^= sRealDN.GetHashCode();
            }
            return hash;
        }
        #region IDisposable Members

        private bool disposing = false;

        /// <summary>
        /// After disposal, actions is null. Actions then returns null, and ActionCount, which
        /// dereferences it, throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            // Protect from being called multiple times.
            if (disposing)
            {
                return;
            }

            // The flag is set before actions is released, so a later call returns at once even if
            // actions.Dispose throws.
            disposing = true;

            actions.Dispose();
            actions = null;
            GC.SuppressFinalize(this);
        }


        #endregion
    }
}
