namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	using System;
	using System.Text;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Reporting.Protocols;
	using Torravan.Platform.Reporting.Protocols.Internal;

	/// <summary>
	/// Represents the agent group's reasons status.
	/// </summary>
	[Serializable]
	public class AgentGroupReasons: IStatisticStatus, IXmlSerializable, IPrintable, IDisposable
	{
		#region Private Fields

		private string agentGroupId;

		private Nullable<int> groupStatus;

		private Nullable<long> timeActive;

		private AgentReasonsCollection agentStatuses = new AgentReasonsCollection();

		private bool disposing;
		#endregion
		#region Constructor
		internal AgentGroupReasons() { }

		/// <summary>
		/// Reads one agent group record starting at pos and leaves pos just past it, so the caller
		/// can keep parsing the same buffer. Fields are read in wire order, and any reordering
		/// shifts every later read.
		/// </summary>
		internal AgentGroupReasons(byte [] buf, ref int pos, int iv, Encoding encoding)
		{
			agentGroupId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			// The status travels as a 16-bit word, so a parsed group always has a value here even
			// though the property is nullable. Null is left only by the parameterless constructor.
			groupStatus = (int) BinaryParsingHelper.GetWord(buf, ref pos);
			timeActive = (long) BinaryParsingHelper.GetDWord(buf, ref pos);
			// The agent count is a 16-bit word, so one group carries at most 65535 agent entries.
			// A count of zero leaves the collection empty but still non-null.
			ushort nItems = BinaryParsingHelper.GetWord(buf, ref pos);
			// Each AgentReasons advances pos by its own variable length, so the entries must be
			// parsed one after another in order.
			for (int i = 0; i < nItems; ++i) this.AgentReasons.Add(new AgentReasons(buf, ref pos, iv, encoding));
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets the number of agents in the collection.
		/// </summary>
		/// <value>The number of agents. </value>
		public int AgentCount
		{  
			get { return agentStatuses.Count; }
		}

		/// <summary>
		/// Gets the collection of statuses for agents that are members of the specified agent group.
		/// </summary>
		/// <value>The collection of agents with their statuses. </value>
		[XmlSerializable]
		public AgentReasonsCollection AgentReasons {
			get { return agentStatuses; }
			internal set { agentStatuses = value; }
		}

		/// <summary>
		/// Gets the ID of the agent group whose status is being monitored.
		/// </summary>
		/// <value>The ID of the agent group. </value>
		[XmlSerializable]
		public string GroupId {
			get { return agentGroupId; }
			internal set { agentGroupId = value; }
		}

		/// <summary>
		/// Gets the agent group status, which represents all agent in the group.
		/// This item is available only if specified explicitly in the GetGroupStatus function.
		/// </summary>
		/// <value>The number of agents with different statuses. </value>
		[XmlSerializable]
		public Nullable<int> Status {
			get { return groupStatus; }
			internal set { groupStatus = value; }
		}

		/// <summary>
		/// Gets the time when event told processed, in seconds.
		/// </summary>
		/// <value>The time of event processing. </value>
		/// <see cref="Torravan.Platform.Reporting.Protocols.StatServer.AgentGroupReasons.Status"/>.
		[XmlSerializable]
		public Nullable<long> Time {
			get { return timeActive; }
			internal set { timeActive = value; }
		}
		#endregion
		#region Methods
		/// <summary>
		/// Returns a <see cref="System.String"></see> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"></see> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}
		#endregion

		#region IStatisticObject Members

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public StatisticObjectType ObjectType
		{ get { return StatisticObjectType.GroupAgents; } }

		#endregion

		#region IPrintable Members

		/// <summary>
		/// Gets a value indicating the value type of this class.
		/// </summary>
		/// <returns>The value type.</returns>
		public string GetLogType()
		{
			return "AgentGroupReasons";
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
			for (int i = 0; i < ident; i++) {
				indBuff.Append("\t");
			}
			// customTypeObject, not this, is what gets printed, and the cast throws if another
			// type is passed.
			AgentGroupReasons customValue = (AgentGroupReasons) customTypeObject;
			if (customValue.agentGroupId != null) {
				buffer.Append(indBuff).Append("AgentGroupId = " + customValue.agentGroupId + "\n");
			}
			if (customValue.groupStatus.HasValue) {
				buffer.Append(indBuff).Append("GroupStatus = " + customValue.groupStatus + "\n");
			}
			if (customValue.timeActive.HasValue) {
				buffer.Append(indBuff).Append("Time = " + customValue.timeActive + "\n");
			}
			// The collection is null after Dispose, so this check keeps printing a disposed group
			// from throwing.
			if ((customValue.agentStatuses != null) && customValue.agentStatuses.Count > 0) {
				customValue.agentStatuses.AppendLogValue(
					buffer.Append(indBuff).Append("AgentReasonsStatuses = "), customValue.agentStatuses, ident, truncate, hide);
			}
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
			if (obj is AgentGroupReasons) {
				// Reference equality is a shortcut. Otherwise two groups are equal only when every
				// field matches, including the agent collections as judged by ObjectComparer.
				if (base.Equals(obj)) return true;
				AgentGroupReasons _obj = (AgentGroupReasons) obj;
				if (!ObjectComparer.Equals(this.agentGroupId, _obj.agentGroupId)) return false;
				if (!ObjectComparer.Equals(this.groupStatus, _obj.groupStatus)) return false;
				if (!ObjectComparer.Equals(this.timeActive, _obj.timeActive)) return false;
				if (!ObjectComparer.Equals(this.agentStatuses, _obj.agentStatuses)) return false;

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
			// The type's hash seeds the value so that different record types holding the same
			// fields are less likely to collide. XOR makes the result independent of field order.
			int hash = typeof(AgentGroupReasons).GetHashCode();

			if (this.agentGroupId != null) hash ^= this.agentGroupId.GetHashCode();
			if (this.groupStatus.HasValue) hash ^= this.groupStatus.GetHashCode();
			if (this.timeActive.HasValue) hash ^= this.timeActive.GetHashCode();
			if (agentStatuses != null) hash ^= this.agentStatuses.GetHashCode();

			return hash;
		}

		#endregion
		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// The flag makes a second Dispose call a no-op. Without it, the second call would
			// dereference the collection that was set to null.
			if (!disposing) {
				disposing = true;
				this.agentStatuses.Dispose();
				this.agentStatuses = null;

				GC.SuppressFinalize(this);
			}
		}
		#endregion
	}
	/// <summary>
	/// Represents a collection of agent statuses.
	/// </summary>
	/// <see cref="Torravan.Platform.Reporting.Protocols.StatServer.AgentReasons"/>.
	[Serializable]
	public class AgentReasonsCollection : TBaseCollection<AgentReasons>
	{	}
#pragma warning restore 1591
}
