namespace Torravan.Platform.Reporting.Protocols.StatServer
{
    using System;
    using System.Text;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Reporting.Protocols;
    using Torravan.Platform.Reporting.Protocols.Internal;

    /// <summary>
    /// Represents agent state.
    /// </summary>
    [Serializable]
    public class AgentReasons : IStatisticStatus, IXmlSerializable, IPrintable, IDisposable
    {
        #region Fields
        /// <summary>
        /// Agent identifier.
        /// </summary>
        private string agentId;

        /// <summary>
        /// Agent status.
        /// </summary>
        private Nullable<int> agentStatus;

        /// <summary>
        /// Time of the last agent status change, in seconds.
        /// </summary>
        private Nullable<long> timeActive;

        /// <summary>
        /// Agent login identifier.
        /// </summary>
        private string loginId;

        private KeyValueCollection reasonsEx;

        private bool disposing;
        #endregion
        #region Constructor
        internal AgentReasons() { }

        /// <summary>
        /// Reads one agent record and leaves pos past it. The order is id, status word, time dword,
        /// reasons block, then login id.
        /// </summary>
        internal AgentReasons(byte [] buf, ref int pos, int iv, Encoding encoding)
        {
            agentId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
            agentStatus = (int) BinaryParsingHelper.GetWord(buf, ref pos);
            timeActive = (long) BinaryParsingHelper.GetDWord(buf, ref pos);
           
            // The length of the reasons block is a word, and 65535 is an escape that says the real
            // length follows in the next word. The length appears to count the 2 bytes of the
            // length word itself, which is why 2 is subtracted below. For example, a length of 10
            // means 8 bytes of key-value data.
            ushort bufLength = BinaryParsingHelper.GetWord(buf, ref pos);
            if (bufLength == 65535) bufLength = BinaryParsingHelper.GetWord(buf, ref pos);
            // A zero length means there are no reasons, and reasonsEx stays null rather than
            // becoming an empty collection.
            if(bufLength > 0)
            {
                // The deserializer takes pos by value, so pos has to be advanced by hand on the
                // next line, by the same amount that was passed here.
                reasonsEx = KeyValueCollectionSerializer.Deserialize(buf, pos, bufLength-2, false, encoding);
                pos += (bufLength - 2);
            }

            // The login id comes after the reasons block on the wire, so it can only be read once
            // pos has been moved past that block.
            loginId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the ID of the Agent whose state is being monitored.
        /// </summary>
        /// <value>The ID of the agent. </value>
        [XmlSerializable]
        public string AgentId {
            get { return agentId; }
            internal set { agentId = value; }
        }

        /// <summary>
        /// Gets the status of the agent who holds the place in the agent group.
        /// This item is available only if specified explicitly in the GetAgentStatus function.
        /// </summary>
        /// <value>The status of the agent. </value>
        [XmlSerializable]
        public Nullable<int> Status {
            get { return agentStatus; }
            internal set { agentStatus = value; }
        }

        /// <summary>
        /// Gets the time when event told processed, in seconds.
        /// </summary>
        /// <value>The time of event processing. </value>
        [XmlSerializable]
        public Nullable<long> Time {
            get { return timeActive; }
            internal set { timeActive = value; }
        }

        /// <summary>
        /// The agent login ID associated with the Agent whose state is being monitored.
        /// </summary>
        [XmlSerializable]
        public string LoginId {
            get { return loginId; }
            internal set { loginId = value; }
        }

        /// <summary>
        /// The extended reasons as key-value pairs. This is null when the record carried no reasons
        /// block or after Dispose.
        /// </summary>
        [XmlSerializable]
        public KeyValueCollection Reasons {
            get { return reasonsEx; }
            internal set { reasonsEx = value; }
        }
        #endregion
        #region IStatisticObject Members

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        /// <see cref="Torravan.Platform.Reporting.Protocols.StatisticObjectType"/>.
        public StatisticObjectType ObjectType
        { get { return StatisticObjectType.Agent; } }
        #endregion

        #region IPrintable Members

        /// <summary>
        /// Gets the type of the log.
        /// </summary>
        /// <returns>The log type name.</returns>
        public string GetLogType()
        {
            return "AgentReasons";
        }

        /// <summary>
        /// Appends the log value.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="customTypeObject">The custom type object.</param>
        /// <param name="ident">The ident.</param>
        /// <param name="truncate">if set to <c>true</c> [truncate].</param>
        /// <param name="hide">if set to <c>true</c> [hide].</param>
        public void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident, bool truncate, bool hide)
        {
            StringBuilder indBuff = new StringBuilder(32);
            for (int i = 0; i < ident; i++)
            {
                indBuff.Append("\t");
            }
            AgentReasons customValue = (AgentReasons)customTypeObject;

            if (customValue.agentId != null) buffer.Append(indBuff).Append("AgentId = " + customValue.agentId + "\n");
            if (customValue.agentStatus.HasValue) buffer.Append(indBuff).Append("AgentStatus = " + customValue.agentStatus + "\n");
            if (customValue.timeActive.HasValue) buffer.Append(indBuff).Append("Time = " + customValue.timeActive + "\n");
            // Printed only when there is at least one reason, so an empty collection and a missing
            // one look the same in the log.
            if (customValue.reasonsEx != null && customValue.reasonsEx.Count > 0)
            {
                buffer.Append(indBuff).Append("Reasons: [ ");
                Commons.Collections.Processor.KeyValuePrinter.DefaultPrinter.AppendValue(buffer, customValue.reasonsEx, ident);
                buffer.Append(indBuff).Append("]\n");
            }
            if ((customValue.loginId != null)) buffer.Append(indBuff).Append("LoginId = " + customValue.loginId + "\n");
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>A string that represents this instance.</returns>
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();
            AppendLogValue(buffer, this, 0, true, true);
            return buffer.ToString();
        }

        #endregion

        #region Equal and Hash
        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns><c>true</c> if the objects are equal; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (obj is AgentReasons)
            {
                // Same-reference shortcut; otherwise every field must match, including the reasons
                // collection and the login id.
                if (base.Equals(obj)) return true;
                AgentReasons _obj = (AgentReasons)obj;
                if (!ObjectComparer.Equals(this.agentId, _obj.agentId)) return false;
                if (!ObjectComparer.Equals(this.agentStatus, _obj.agentStatus)) return false;
                if (!ObjectComparer.Equals(this.timeActive, _obj.timeActive)) return false;
                if (!ObjectComparer.Equals(this.reasonsEx, _obj.reasonsEx)) return false;
                if (!ObjectComparer.Equals(this.loginId, _obj.loginId)) return false;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // The type hash seeds the value, and null fields are skipped so that they add nothing
            // to the hash.
            int hash = typeof(AgentReasons).GetHashCode();

            if (this.agentId != null) hash ^= this.agentId.GetHashCode();
            if (this.agentStatus.HasValue) hash ^= this.agentStatus.GetHashCode();
            if (this.timeActive.HasValue) hash ^= this.timeActive.GetHashCode();
            if (this.reasonsEx != null) hash ^= this.reasonsEx.GetHashCode();
            if (this.loginId != null) hash ^= this.loginId.GetHashCode();

            return hash;
        }

        #endregion
        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls are no-ops. Only the reasons reference is dropped here; nothing is
            // disposed.
            if (!disposing)
            {
                disposing = true;
                this.reasonsEx = null;
                GC.SuppressFinalize(this);
            }
        }
        #endregion
    }
    /// <summary>
    /// Represents a collection of strings.
    /// </summary>
    [Serializable]
    public class StringList : TBaseCollection<string>
    { }
}
