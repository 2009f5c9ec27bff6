/*
 * Holds the current state of an agent group: its id, a status, a time, and a collection of
 * per-agent statuses. The internal binary constructor reads these from a big-endian buffer through
 * BinaryParsingHelper and moves the shared position forward, so the caller can go on reading after
 * it; StatusConverter builds one for group-agents objects. Equality and the hash code use all four
 * values. Log output lists only the values that are set.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	[Serializable]
	public class AgentGroup : IStatisticStatus, IXmlSerializable, IPrintable, IDisposable
	{
		/// <summary>
		/// Owned by the group: Dispose disposes it and clears the reference.
		/// </summary>
		private AgentStatusesCollection agentStatuses = new AgentStatusesCollection();

		private string agentGroupId;

		private int? groupStatus;

		private long? timeActive;

		private bool disposing;

		public int AgentCount => agentStatuses.Count;

		[XmlSerializable]
		public AgentStatusesCollection Agents
		{
			get
			{
				return agentStatuses;
			}
			internal set
			{
				agentStatuses = value;
			}
		}

		[XmlSerializable]
		public string GroupId
		{
			get
			{
				return agentGroupId;
			}
			internal set
			{
				agentGroupId = value;
			}
		}

		[XmlSerializable]
		public int? Status
		{
			get
			{
				return groupStatus;
			}
			internal set
			{
				groupStatus = value;
			}
		}

		[XmlSerializable]
		public long? Time
		{
			get
			{
				return timeActive;
			}
			internal set
			{
				timeActive = value;
			}
		}

		internal AgentGroup()
		{
		}

		/// <summary>
		/// Reads in this order: a string with a 16-bit length in front, a 16-bit status, a 32-bit
		/// time, a 16-bit agent count, then that many AgentStatus records. pos ends just after the
		/// last record.
		/// </summary>
		internal AgentGroup(byte[] buf, ref int pos, int iv, Encoding encoding)
		{
			// A zero length prefix gives a null id rather than an empty string.
			agentGroupId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			groupStatus = BinaryParsingHelper.GetWord(buf, ref pos);
			timeActive = BinaryParsingHelper.GetDWord(buf, ref pos);
			ushort word = BinaryParsingHelper.GetWord(buf, ref pos);
			// A count of 0 leaves the collection empty. Each AgentStatus goes on reading from the
			// same pos, and iv and encoding are passed on unchanged.
			for (int i = 0; i < word; i++)
			{
				Agents.Add(new AgentStatus(buf, ref pos, iv, encoding));
			}
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Always truncates and hides.
			AppendLogValue(stringBuilder, this, 0, truncate: true, hide: true);
			return stringBuilder.ToString();
		}

		public StatisticObjectType ObjectType => StatisticObjectType.GroupAgents;

		public string GetLogType()
		{
			return "AgentGroup";
		}

		public void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder stringBuilder = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
			{
				stringBuilder.Append("\t");
			}
			// Reads from customTypeObject, not from this, so passing an object that is not an
			// AgentGroup throws InvalidCastException.
			AgentGroup agentGroup = (AgentGroup)customTypeObject;
			if (agentGroup.agentGroupId != null)
			{
				buffer.Append(stringBuilder).Append("AgentGroupId = " + agentGroup.agentGroupId + "\n");
			}
			if (agentGroup.groupStatus.HasValue)
			{
				buffer.Append(stringBuilder).Append("GroupStatus = " + agentGroup.groupStatus + "\n");
			}
			if (agentGroup.timeActive.HasValue)
			{
				buffer.Append(stringBuilder).Append("Time = " + agentGroup.timeActive + "\n");
			}
			if (agentGroup.agentStatuses != null && agentGroup.agentStatuses.Count > 0)
			{
				// The agent statuses are appended at the same indent as the group's own lines.
				agentGroup.agentStatuses.AppendLogValue(buffer.Append(stringBuilder).Append("AgentStatuses = "), agentGroup.agentStatuses, ident, truncate, hide);
			}
		}

		public override int GetHashCode()
		{
			// Starts from the type's hash and XORs in each value that is set; values that are not
			// set add nothing.
			int num = typeof(AgentGroup).GetHashCode();
			if (agentGroupId != null)
			{
				num ^= agentGroupId.GetHashCode();
			}
			if (groupStatus.HasValue)
			{
				num ^= groupStatus.GetHashCode();
			}
			if (timeActive.HasValue)
			{
				num ^= timeActive.GetHashCode();
			}
			if (agentStatuses != null)
			{
				num ^= agentStatuses.GetHashCode();
			}
			return num;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is AgentGroup))
			{
				return false;
			}
			// object.Equals is reference equality, so the same instance matches at once; otherwise
			// every value must match through ObjectComparer.
			if (base.Equals(obj))
			{
				return true;
			}
			AgentGroup agentGroup = (AgentGroup)obj;
			if (!ObjectComparer.Equals(agentGroupId, agentGroup.agentGroupId))
			{
				return false;
			}
			if (!ObjectComparer.Equals(groupStatus, agentGroup.groupStatus))
			{
				return false;
			}
			if (!ObjectComparer.Equals(timeActive, agentGroup.timeActive))
			{
				return false;
			}
			if (!ObjectComparer.Equals(agentStatuses, agentGroup.agentStatuses))
			{
				return false;
			}
			return true;
		}

		public void Dispose()
		{
			// The flag makes a second call do nothing.
			if (!disposing)
			{
				disposing = true;
				agentStatuses.Dispose();
				agentStatuses = null;
				GC.SuppressFinalize(this);
			}
		}
	}
}
