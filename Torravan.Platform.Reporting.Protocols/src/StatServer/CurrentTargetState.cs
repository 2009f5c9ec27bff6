/*
 * Holds a target's current state as records with two nullable database ids, three string ids, a
 * media capacity list, a DN status list and key-value extensions. It also defines a collection of
 * those records, a pair of request ints with its collection, and a delta that joins a request list
 * to one state record. Every property has a public getter and an internal setter, so values are
 * filled inside this assembly and only read outside it. Each class with fields writes itself as
 * tab-indented "Name = value" lines through AppendLogValue, and the delta nests its children one
 * tab deeper. Equality compares the fields one by one, and the hash XORs the non-null fields into
 * the type's hash.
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
    /// <summary>
    /// The only constructor is internal and empty, so every field starts null until an internal
    /// setter assigns it. Readers must expect any property, including the three collections, to be
    /// missing.
    /// </summary>
    [Serializable]
    public class CurrentTargetStateInfo : IPrintable, IXmlSerializable
    {
        /// <summary>
        /// The ids are nullable, so an absent id is kept apart from zero.
        /// </summary>
        private long? nAgentDBID;
        private long? nPlaceDBID;
        private string sAgentID;
        private string sPlaceID;
        private string sLoginID;
        /// <summary>
        /// Each of these collections may be null or empty, and the logger skips both cases in the
        /// same way.
        /// </summary>
        private MediaCapacityInfoCollection lstMediaCapacity;
        private DnStatusExCollection lstDNStatuses;
        private KeyValueCollection kvExtensions;

        internal CurrentTargetStateInfo()
        {
        }

        [XmlSerializable]
        public long? AgentDbId
        {
            get { return nAgentDBID; }
            internal set { nAgentDBID = value; }
        }

        [XmlSerializable]
        public long? PlaceDbId
        {
            get { return nPlaceDBID; }
            internal set { nPlaceDBID = value; }
        }

        [XmlSerializable]
        public string AgentId
        {
            get { return sAgentID; }
            internal set { sAgentID = value; }
        }

        [XmlSerializable]
        public string PlaceId
        {
            get { return sPlaceID; }
            internal set { sPlaceID = value; }
        }

        [XmlSerializable]
        public string LoginId
        {
            get { return sLoginID; }
            internal set { sLoginID = value; }
        }

        [XmlSerializable]
        public MediaCapacityInfoCollection MediaCapacity
        {
            get { return lstMediaCapacity; }
            internal set { lstMediaCapacity = value; }
        }

        [XmlSerializable]
        public DnStatusExCollection DnStatuses
        {
            get { return lstDNStatuses; }
            internal set { lstDNStatuses = value; }
        }

        [XmlSerializable]
        public KeyValueCollection Extensions
        {
            get { return kvExtensions; }
            internal set { kvExtensions = value; }
        }

        public string GetLogType()
        {
            return "CurrentTargetStateInfo";
        }

        /// <summary>
        /// Reads values from customTypeObject rather than from this. A different type makes the
        /// cast throw InvalidCastException, and a null argument makes the first field access throw
        /// NullReferenceException.
        /// </summary>
        public void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident,
                                            bool truncate, bool hide)
        {
            // The indent is one tab per ident level, so ident 2 gives "\t\t" and ident 0 gives an
            // empty prefix.
            StringBuilder prefix = new StringBuilder(32);
            for (int i = 0; i < ident; i++)
            {
                prefix.Append("\t");
            }

            CurrentTargetStateInfo currentTargetStateInfo1 = (CurrentTargetStateInfo) customTypeObject;
            // Both ids are written even when null. Concatenating a null long? adds an empty
            // string, so a missing AgentDbId logs as "AgentDbId = " and then the newline.
            buffer.Append(prefix).Append("AgentDbId = " + currentTargetStateInfo1.nAgentDBID + "\n");
            buffer.Append(prefix).Append("PlaceDbId = " + currentTargetStateInfo1.nPlaceDBID + "\n");
            // String ids are logged only when non-null, so an empty string still produces a line
            // while a null one produces none.
            if (currentTargetStateInfo1.sAgentID != null)
            {
                buffer.Append(prefix).Append("AgentId = " + currentTargetStateInfo1.sAgentID + "\n");
            }
            if (currentTargetStateInfo1.sPlaceID != null)
            {
                buffer.Append(prefix).Append("PlaceId = " + currentTargetStateInfo1.sPlaceID + "\n");
            }
            if (currentTargetStateInfo1.sLoginID != null)
            {
                buffer.Append(prefix).Append("LoginId = " + currentTargetStateInfo1.sLoginID + "\n");
            }
            // The label goes into the buffer first, and the collection's own AppendLogValue then
            // writes its items at the same ident level.
            if (currentTargetStateInfo1.lstMediaCapacity != null && currentTargetStateInfo1.lstMediaCapacity.Count > 0)
            {
                currentTargetStateInfo1.lstMediaCapacity.AppendLogValue(buffer.Append(prefix).Append("MediaCapacity = "), 
                    currentTargetStateInfo1.lstMediaCapacity, ident, truncate, hide);
            }
            if (currentTargetStateInfo1.lstDNStatuses != null && currentTargetStateInfo1.lstDNStatuses.Count > 0)
            {
                currentTargetStateInfo1.lstDNStatuses.AppendLogValue(buffer.Append(prefix).Append("DnStatuses = "), 
                    currentTargetStateInfo1.lstDNStatuses, ident, truncate, hide);
            }
            if (currentTargetStateInfo1.kvExtensions != null && currentTargetStateInfo1.kvExtensions.Count > 0)
            {
                // Extensions are written by a new KeyValueCodec rather than by the collection
                // itself.
                KeyValueCodec kvCodec = new KeyValueCodec();
                kvCodec.AppendLogValue(buffer.Append(prefix).Append("Extensions = "), currentTargetStateInfo1.kvExtensions, ident, truncate, hide);
            }
        }

        /// <summary>
        /// Starts from the hash of the CurrentTargetStateInfo Type and XORs in each non-null field.
        /// A record with every field null therefore hashes to
        /// typeof(CurrentTargetStateInfo).GetHashCode() alone.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = typeof (CurrentTargetStateInfo).GetHashCode();
            if (nAgentDBID != null)
            {
                hash ^= nAgentDBID.GetHashCode();
            }
            if (nPlaceDBID != null)
            {
                hash ^= nPlaceDBID.GetHashCode();
            }
            if (sAgentID != null)
            {
                hash ^= sAgentID.GetHashCode();
            }
            if (sPlaceID != null)
            {
                hash ^= sPlaceID.GetHashCode();
            }
            if (sLoginID != null)
            {
                hash ^= sLoginID.GetHashCode();
            }
            if (lstMediaCapacity != null)
            {
                hash ^= lstMediaCapacity.GetHashCode();
            }
            if (lstDNStatuses != null)
            {
                hash ^= lstDNStatuses.GetHashCode();
            }
            if (kvExtensions != null)
            {
                hash ^= kvExtensions.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// base.Equals here is object reference identity, which gives a quick true for the same
        /// instance. Otherwise the fields are compared in declaration order, and the first mismatch
        /// returns false. A null or any other type fails the "is" test and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CurrentTargetStateInfo)
            {
                if (base.Equals(obj))
                {
                    return true;
                }
                CurrentTargetStateInfo o = (CurrentTargetStateInfo) obj;
                if (!ObjectComparer.Equals(nAgentDBID, o.nAgentDBID))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(nPlaceDBID, o.nPlaceDBID))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(sAgentID, o.sAgentID))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(sPlaceID, o.sPlaceID))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(sLoginID, o.sLoginID))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(lstMediaCapacity, o.lstMediaCapacity))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(lstDNStatuses, o.lstDNStatuses))
                {
                    return false;
                }
                if (!ObjectComparer.Equals(kvExtensions, o.kvExtensions))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Adds no members to TBaseCollection beyond a public parameterless constructor.
    /// </summary>
    [Serializable]
    public class CurrentTargetStateSnapshot : TBaseCollection<CurrentTargetStateInfo>
    {
        public CurrentTargetStateSnapshot()
        {
        }
    }


    /// <summary>
    /// Both fields are plain ints, so an instance built by the internal constructor reads 0 for
    /// each until it is set.
    /// </summary>
    [Serializable]
    public class RequestInfo : IPrintable, IXmlSerializable
    {
        private int reqId;
        private int userReqId;

        [XmlSerializable]
        public int RequestId
        {
            get { return reqId; }
            internal set { reqId = value; }
        }

        /// <summary>
        /// Tag is backed by userReqId and is logged under the label "UserRequestId", so the
        /// property name and the log label differ.
        /// </summary>
        [XmlSerializable]
        public int Tag
        {
            get { return userReqId; }
            internal set { userReqId = value; }
        }

        internal RequestInfo()
        {
        }

        public string GetLogType()
        {
            return "RequestInfo";
        }

        /// <summary>
        /// Both values are always written because ints cannot be null. The argument must be a
        /// RequestInfo, or the cast throws.
        /// </summary>
        public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident,
                                            bool truncate, bool hide)
        {
            StringBuilder prefix = new StringBuilder(32);
            for (int i = 0; i < ident; i++)
            {
                prefix.Append("\t");
            }

            RequestInfo requestInfo1 = (RequestInfo) customTypeObject;
            buf.Append(prefix).Append("RequestId = " + requestInfo1.reqId + "\n");
            buf.Append(prefix).Append("UserRequestId = " + requestInfo1.userReqId + "\n");
        }

        /// <summary>
        /// Both ints always feed the hash, with no null checks needed.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = typeof (RequestInfo).GetHashCode();
            hash ^= reqId.GetHashCode();
            hash ^= userReqId.GetHashCode();

            return hash;
        }

        /// <summary>
        /// Same pattern as the other records: an identity shortcut, then the two ints compared in
        /// order.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is RequestInfo)
            {
                if (base.Equals(obj))
                {
                    return true;
                }
                RequestInfo o = (RequestInfo) obj;
                if (! ObjectComparer.Equals(reqId, o.reqId))
                {
                    return false;
                }
                if (! ObjectComparer.Equals(userReqId, o.userReqId))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Adds no members to TBaseCollection beyond a public parameterless constructor.
    /// </summary>
    [Serializable]
    public class RequestInfoCollection : TBaseCollection<RequestInfo>
    {
        public RequestInfoCollection()
        {
        }
    }

    /// <summary>
    /// Joins a collection of request pairs to a single target state record. Both start null through
    /// the internal constructor.
    /// </summary>
    [Serializable]
    public class CurrentTargetStateDelta : IPrintable, IXmlSerializable
    {
        private RequestInfoCollection lstRequests;
        private CurrentTargetStateInfo trgtState;

        internal CurrentTargetStateDelta()
        {
        }

        [XmlSerializable]
        public RequestInfoCollection Requests
        {
            get { return lstRequests; }
            internal set { lstRequests = value; }
        }

        [XmlSerializable]
        public CurrentTargetStateInfo TargetState
        {
            get { return trgtState; }
            internal set { trgtState = value; }
        }

        public string GetLogType()
        {
            return "CurrentTargetStateDelta";
        }

        /// <summary>
        /// Unlike the other loggers, this one starts with a newline and passes ident + 1 to both
        /// children. With ident 0 it writes "\nRequests = " and the request list at level 1, then
        /// "TargetState = \n", then each state field prefixed by one tab.
        /// </summary>
        public void AppendLogValue(StringBuilder buf, object customTypeObject, int ident,
                                   bool truncate, bool hide)
        {
            StringBuilder prefix = new StringBuilder(32);
            for (int i = 0; i < ident; i++)
            {
                prefix.Append("\t");
            }

            CurrentTargetStateDelta currentTargetStateDelta1 = (CurrentTargetStateDelta) customTypeObject;
            currentTargetStateDelta1.lstRequests.AppendLogValue(
                buf.Append("\n").Append(prefix).Append("Requests = "), 
                currentTargetStateDelta1.lstRequests, ident + 1, truncate, hide);
            currentTargetStateDelta1.trgtState.AppendLogValue(
                buf.Append(prefix).Append("TargetState = \n"), 
                currentTargetStateDelta1.trgtState, ident + 1, truncate, hide);
        }

        /// <summary>
        /// Only non-null members are XORed into the type's hash, so an empty delta hashes to
        /// typeof(CurrentTargetStateDelta).GetHashCode().
        /// </summary>
        public override int GetHashCode()
        {
            int hash = typeof (CurrentTargetStateDelta).GetHashCode();
            if (lstRequests != null)
            {
                hash ^= lstRequests.GetHashCode();
            }
            if (trgtState != null)
            {
                hash ^= trgtState.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Returns true for the same instance. Otherwise Requests and then TargetState must both
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CurrentTargetStateDelta)
            {
                if (base.Equals(obj))
                {
                    return true;
                }
                CurrentTargetStateDelta o = (CurrentTargetStateDelta) obj;
                if (! ObjectComparer.Equals(lstRequests, o.lstRequests))
                {
                    return false;
                }
                if (! ObjectComparer.Equals(trgtState, o.trgtState))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
