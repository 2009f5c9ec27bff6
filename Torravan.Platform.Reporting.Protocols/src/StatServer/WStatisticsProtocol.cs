/*
 * Reads StatServer statistic records for place groups, queue groups, agents, places and DN actions
 * out of a byte buffer, and holds them as serializable, printable value objects. Each parsing
 * constructor reads its fields in a fixed order and advances the shared pos by ref. A parent such
 * as PlaceGroup or AgentStatus hands the same position to the nested PlaceStatus, PlaceStatus
 * hands it to DnStatus, and the caller carries on after whatever was consumed. The iv argument
 * turns on optional trailing fields: 2 and 61 add agent and login ids, and for AgentStatus any
 * positive value adds a login id. Each record class prints itself through AppendLogValue, which
 * ToString calls at zero indent, and compares by value field by field.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Reporting.Protocols.StatServer {
	/// <summary>
	/// Provides information about an agent login.
	/// </summary>
	[System.Serializable]
	public class AgentInfo:IXmlSerializable, IPrintable 
	{
		/// <summary>
		/// Both ids stay null until set through the internal setters. AppendLogValue skips null ids
		/// and GetHashCode leaves them out of the XOR.
		/// </summary>
		private string agentId;
		private string loginId;

		[XmlSerializable]
		public string AgentId
		{
			get { return agentId; }
			internal set { agentId = value; }
		}

		[XmlSerializable]
		public string LoginId
		{
			get { return loginId; }
			internal set { loginId = value; }
		}

		/// <summary>
		/// Only code in this assembly can create an instance. PlaceGroup's parsing constructor
		/// builds one per place and fills both ids from the buffer.
		/// </summary>
		internal AgentInfo()
		{

		}

		/// <summary>
		/// Renders at indent 0 with truncate and hide both true, so the text is what AppendLogValue
		/// writes at top level.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			this.AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}

		public string GetLogType()
		{
			return "AgentInfo";
		}

		/// <summary>
		/// Writes one "Name = value" line per non-null field, each prefixed by ident tab
		/// characters. For example, ident 2 with AgentId "a1" gives two tabs, then "AgentId = a1"
		/// and a newline.
		/// </summary>
		public void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder newIdent = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
				newIdent.Append("\t");
			// The fields come from customTypeObject, not from this. Any argument that is not an
			// AgentInfo throws InvalidCastException here.
			AgentInfo thisToLog = (AgentInfo)customTypeObject;
			if (thisToLog.agentId != null)
				buffer.Append(newIdent).Append("AgentId = " + thisToLog.agentId + "\n");
			if (thisToLog.loginId != null)
				buffer.Append(newIdent).Append("LoginId = " + thisToLog.loginId + "\n");
		}
		

		/// <summary>
		/// The class derives only from interfaces, so base.Equals is object reference equality and
		/// the same instance returns true at once. Otherwise both ids must match under
		/// ObjectComparer.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is AgentInfo)) return false;
			if (base.Equals(obj)) return true;
			AgentInfo o = (AgentInfo)obj;
			if (!ObjectComparer.Equals(this.agentId, o.agentId)) return false;
			if (!ObjectComparer.Equals(this.loginId, o.loginId)) return false;
			return true;
		}

		/// <summary>
		/// Starts from the type's hash and XORs in each non-null id. XOR ignores order, so swapping
		/// the agentId and loginId values gives the same hash, while Equals still tells the two
		/// apart.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = typeof(AgentInfo).GetHashCode();
			if (this.agentId != null) hash = hash ^ this.agentId.GetHashCode();
			if (this.loginId != null) hash = hash ^ this.loginId.GetHashCode();
			return hash;
		}
	}

	#region Classes AgentInfoCollection 
	/// <summary>
	/// Has no members of its own. PlaceGroup creates one only when the record carries agent logins
	/// and at least one place.
	/// </summary>
	public class AgentInfoCollection : TBaseCollection<AgentInfo>
	{
	}
	#endregion

	/// <summary>
	/// Provides information about a place group.
	/// </summary>
	[System.Serializable]
	public class PlaceGroup
		: IStatisticStatus, IXmlSerializable, IPrintable, IDisposable 
	{
		/// <summary>
		/// Created eagerly so that Places and AgentCount work on an instance made by the
		/// parameterless constructor. Dispose sets it to null.
		/// </summary>
		private PlaceStatusesCollection places = new PlaceStatusesCollection();
		/// <summary>
		/// Set by the first Dispose, so that a second call does nothing.
		/// </summary>
		private bool disposing;
		private string placeGroupId;
		private int? groupStatus;
		private long? timeActive;
		/// <summary>
		/// Stays null unless parsing saw iv 2 or 61 and at least one place.
		/// </summary>
		private AgentInfoCollection agentLogin;

		internal PlaceGroup()
		{
		}

		/// <summary>
		/// Reads, in order, the group id string, a status word, a time double word, a place count
		/// word and then that many PlaceStatus records. Places are parsed with inAgentStatus true,
		/// so their own agent and login fields are never read. For iv 2 or 61 the agent and login
		/// pairs follow all the places as one block, one pair per place.
		/// </summary>
		internal PlaceGroup(byte[] buf, ref int pos, int iv, Encoding encoding)
		{
			this.placeGroupId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			this.groupStatus = BinaryParsingHelper.GetWord(buf, ref pos);
			this.timeActive = BinaryParsingHelper.GetDWord(buf, ref pos);
			// The count is a 16-bit word, so a group holds at most 65535 places. Zero skips both
			// loops below.
			UInt16 PlaceCount = BinaryParsingHelper.GetWord(buf, ref pos);

			for (int i = 0; i < PlaceCount; i++)
				this.places.Add(new PlaceStatus(buf, ref pos, iv, true, encoding));

			// Example: with iv 61 and three places, the buffer holds three place records and then
			// six strings, read as three agent/login pairs in the same order as the places. For
			// any other iv, nothing after the places is read.
			if ((iv == 2) || (iv == 61))
			{
				// With zero places no collection is created, so Agents stays null rather than
				// empty.
				if (PlaceCount > 0)
				{
					this.agentLogin = new AgentInfoCollection();
					for (int i = 0; i < PlaceCount; i++)
					{
						AgentInfo newObj = new AgentInfo();
						newObj.AgentId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
						newObj.LoginId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
						agentLogin.Add(newObj);
					}
				}
			}

		}

		/// <summary>
		/// Gets a count of agents at a place.
		/// </summary>
		public int AgentCount
		{
			// Returns the number of parsed places, taken from the places collection. After
			// Dispose, places is null and this throws NullReferenceException.
			get { return places.Count; }
		}

		[XmlSerializable]
		public AgentInfoCollection Agents
		{
			get { return agentLogin; }
			internal set { agentLogin = value; }
		}

		/// <summary>
		/// Provides a collection of <see cref="PlaceStatus"/>.
		/// </summary>
		[XmlSerializable]
		public PlaceStatusesCollection Places
		{
			get { return places; }
			internal set { places = value; }
		}

		/// <summary>
		/// Gets the identifier of the place group.
		/// </summary>
		[XmlSerializable]
		public string GroupId
		{
			get { return placeGroupId; }
			internal set { placeGroupId = value; }
		}

		/// <summary>
		/// Gets the availability of the place group according to the status of all the places in the group.
		/// </summary>
		[XmlSerializable]
		public int? Status
		{
			get { return groupStatus; }
			internal set { groupStatus = value; }
		}

		[XmlSerializable]
		public long? Time
		{
			get { return timeActive; }
			internal set { timeActive = value; }
		}

		/// <summary>
		/// Gets the type of statistical object.
		/// </summary>
		public StatisticObjectType ObjectType
		{
			// Fixed for every instance; no parsed value affects it.
			get { return StatisticObjectType.GroupPlaces; }
		}

		public string GetLogType()
		{
			return "PlaceGroup";
		}

		/// <summary>
		/// Writes the scalar fields, then hands places and agent logins to their collections' own
		/// AppendLogValue at the same ident. Places are always logged with hide false, while agent
		/// logins use the caller's hide. A null or empty collection writes nothing, not even its
		/// label.
		/// </summary>
		public void AppendLogValue(StringBuilder buffer, Object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder newIdent = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
				newIdent.Append("\t");
			PlaceGroup thisToLog = (PlaceGroup)customTypeObject;
			if (thisToLog.placeGroupId != null)
				buffer.Append(newIdent).Append("PlaceGroupId = " + thisToLog.placeGroupId + "\n");
			if (thisToLog.groupStatus != null)
				buffer.Append(newIdent).Append("GroupStatus = " + thisToLog.groupStatus + "\n");
			if (thisToLog.timeActive != null)
				buffer.Append(newIdent).Append("Time = " + thisToLog.timeActive + "\n");
			if ((thisToLog.places != null) && (thisToLog.places.Count > 0))
				thisToLog.places.AppendLogValue(buffer.Append(newIdent).Append("PlaceStatuses = "), thisToLog.places, ident, truncate, false);
			if ((thisToLog.agentLogin != null) && (thisToLog.agentLogin.Count > 0))
				thisToLog.agentLogin.AppendLogValue(buffer.Append(newIdent).Append("AgentLogin = "), thisToLog.agentLogin, ident, truncate, hide);
		}
		

		/// <summary>
		/// Same top-level rendering as AppendLogValue at indent 0, with truncate and hide set.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			this.AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}

		/// <summary>
		/// The same instance short-circuits through reference equality. Otherwise all five fields,
		/// including both collections, must match under ObjectComparer.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is PlaceGroup)) return false;
			if (base.Equals(obj)) return true;
			PlaceGroup o = (PlaceGroup)obj;
			if (!ObjectComparer.Equals(this.placeGroupId, o.placeGroupId)) return false;
			if (!ObjectComparer.Equals(this.groupStatus, o.groupStatus)) return false;
			if (!ObjectComparer.Equals(this.timeActive, o.timeActive)) return false;
			if (!ObjectComparer.Equals(this.places, o.places)) return false;
			if (!ObjectComparer.Equals(this.agentLogin, o.agentLogin)) return false;
			return true;
		}

		/// <summary>
		/// XORs the type's hash with the hash of each non-null field, both collections included.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = typeof(PlaceGroup).GetHashCode();
			if (this.placeGroupId != null) hash = hash ^ this.placeGroupId.GetHashCode();
			if (this.groupStatus != null) hash = hash ^ this.groupStatus.GetHashCode();
			if (this.timeActive != null) hash = hash ^ this.timeActive.GetHashCode();
			if (this.places != null) hash = hash ^ this.places.GetHashCode();
			if (this.agentLogin != null) hash = hash ^ this.agentLogin.GetHashCode();
			return hash;
		}

		#region IDisposable Members

		/// <summary>
		/// The disposing flag makes this run once. It disposes and drops places, drops agentLogin
		/// without disposing its items, and suppresses finalization. After this, Places and Agents
		/// return null and AgentCount throws.
		/// </summary>
		public void Dispose()
		{
			if (!disposing)
			{
				disposing = true;

				places.Dispose();
				places = null;

				agentLogin = null;

				GC.SuppressFinalize(this);
			}
		}

		#endregion
	}

	/// <summary>
	/// Provides information about a queue group.
	/// </summary>
	[System.Serializable]
	public class QueueGroup : IStatisticStatus, IXmlSerializable, IPrintable 
	{
		private string queueGroupId;
		private int? groupStatus;
		private long? timeActive;
		/// <summary>
		/// Parsed straight from a word, unlike PlaceGroup, whose count is taken from its places
		/// list.
		/// </summary>
		private int? agentCount;

		
		internal QueueGroup()
		{
		}

		/// <summary>
		/// Reads a fixed four-field record: group id string, status word, time double word and
		/// agent count word. There is no iv argument, so the layout never varies, and pos ends just
		/// past the last word.
		/// </summary>
		internal QueueGroup(byte[] buf, ref int pos, Encoding encoding)
		{
			this.queueGroupId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			this.groupStatus = BinaryParsingHelper.GetWord(buf, ref pos);
			this.timeActive = BinaryParsingHelper.GetDWord(buf, ref pos);
			this.agentCount = BinaryParsingHelper.GetWord(buf, ref pos);
		}

		[XmlSerializable]
		public string GroupId
		{
			get { return queueGroupId; }
			internal set { queueGroupId = value; }
		}

		[XmlSerializable]
		public int? Status
		{
			get { return groupStatus; }
			internal set { groupStatus = value; }
		}

		[XmlSerializable]
		public long? Time
		{
			get { return timeActive; }
			internal set { timeActive = value; }
		}

		[XmlSerializable]
		public int? AgentCount
		{
			get { return agentCount; }
			internal set { agentCount = value; }
		}

		/// <summary>
		/// Fixed to GroupQueues for every instance.
		/// </summary>
		public StatisticObjectType ObjectType
		{
			get
			{
				return StatisticObjectType.GroupQueues;
			}
		}

		public string GetLogType()
		{
			return "QueueGroup";
		}

		/// <summary>
		/// Writes four optional lines, each skipped when its field is null. An instance from the
		/// parameterless constructor prints nothing.
		/// </summary>
		public void AppendLogValue(StringBuilder buffer, Object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder newIdent = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
				newIdent.Append("\t");
			QueueGroup thisToLog = (QueueGroup)customTypeObject;
			if (thisToLog.queueGroupId != null)
				buffer.Append(newIdent).Append("QueueGroupId = " + thisToLog.queueGroupId + "\n");
			if (thisToLog.groupStatus != null)
				buffer.Append(newIdent).Append("GroupStatus = " + thisToLog.groupStatus + "\n");
			if (thisToLog.timeActive != null)
				buffer.Append(newIdent).Append("Time = " + thisToLog.timeActive + "\n");
			if (thisToLog.agentCount != null)
				buffer.Append(newIdent).Append("AgentCount = " + thisToLog.agentCount + "\n");
		}
		

		/// <summary>
		/// Top-level rendering at indent 0 with truncate and hide set.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			this.AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}

		/// <summary>
		/// Reference equality first, then all four fields under ObjectComparer.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is QueueGroup)) return false;
			if (base.Equals(obj)) return true;
			QueueGroup o = (QueueGroup)obj;
			if (!ObjectComparer.Equals(this.queueGroupId, o.queueGroupId)) return false;
			if (!ObjectComparer.Equals(this.groupStatus, o.groupStatus)) return false;
			if (!ObjectComparer.Equals(this.timeActive, o.timeActive)) return false;
			if (!ObjectComparer.Equals(this.agentCount, o.agentCount)) return false;
			return true;
		}
		/// <summary>
		/// XOR of the type's hash with each non-null field's hash.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = typeof(QueueGroup).GetHashCode();
			if (this.queueGroupId != null) hash = hash ^ this.queueGroupId.GetHashCode();
			if (this.groupStatus != null) hash = hash ^ this.groupStatus.GetHashCode();
			if (this.timeActive != null) hash = hash ^ this.timeActive.GetHashCode();
			if (this.agentCount != null) hash = hash ^ this.agentCount.GetHashCode();
			return hash;
		}

	}

	/// <summary>
	/// Defines a collection of agent information.
	/// </summary>
	[System.Serializable]
	public class AgentStatusesCollection : TBaseCollection<AgentStatus>
	{
	}

	/// <summary>
	/// Represents information about individual agents.
	/// </summary>
	[System.Serializable]
	public class AgentStatus
		: IStatisticStatus, IXmlSerializable, IPrintable, IDisposable 
	{
		/// <summary>
		/// Null when the record had a zero presence word, in which case PlaceCount reports 0.
		/// </summary>
		private PlaceStatus placeStatus;
		private string agentId;
		private int? agentStatus;
		private long? timeActive;
		private string loginId;

		internal AgentStatus()
		{

		}
		#region Creator members

		/// <summary>
		/// Reads the agent id string, a status word, a time double word and then a presence word.
		/// Any nonzero presence means one PlaceStatus record follows, parsed with inAgentStatus
		/// true so it carries no agent or login ids of its own. Example: iv 0 with presence 0
		/// consumes exactly the three fields and the presence word.
		/// </summary>
		internal AgentStatus(byte[] buf, ref int pos, int iv, Encoding encoding)
		{
			this.agentId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			this.agentStatus = BinaryParsingHelper.GetWord(buf, ref pos);
			this.timeActive = BinaryParsingHelper.GetDWord(buf, ref pos);
			UInt16 presence = BinaryParsingHelper.GetWord(buf, ref pos);
			if (presence != 0)
				this.placeStatus = new PlaceStatus(buf, ref pos, iv, true, encoding);
			// The login id comes after the nested place, so for iv 2 or 61 the agent record ends
			// with its login id while its place carries none.
			if (iv > 0)
				this.loginId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
		}

		#endregion

		/// <summary>
		/// Gets the identifier of an agent.
		/// </summary>
		[XmlSerializable]
		public string AgentId
		{
			get { return agentId; }
			internal set { agentId = value; }
		}

		/// <summary>
		/// Gets the availability of an agent.
		/// </summary>
		[XmlSerializable]
		public int? Status
		{
			get { return agentStatus; }
			internal set { agentStatus = value; }
		}

		[XmlSerializable]
		public long? Time
		{
			get { return timeActive; }
			internal set { timeActive = value; }
		}

		[XmlSerializable]
		public string LoginId
		{
			get { return loginId; }
			internal set { loginId = value; }
		}

		[XmlSerializable]
		public PlaceStatus Place
		{
			get { return placeStatus; }
			internal set { placeStatus = value; }
		}

		/// <summary>
		/// Gets a count (0 or 1) of places to which an agent belongs.
		/// </summary>
		public int PlaceCount
		{
			get
			{
				// Derived from whether a place was parsed, not stored separately. Dispose clears
				// the place, so this drops to 0 afterwards.
				return placeStatus == null ? 0 : 1;
			}
		}

		/// <summary>
		/// Gets the type of statistical object.
		/// </summary>
		public StatisticObjectType ObjectType
		{
			get { return StatisticObjectType.Agent; }
		}

		public string GetLogType()
		{
			return "AgentStatus";
		}

		/// <summary>
		/// The nested place is written through its own AppendLogValue at the same indent, with the
		/// caller's truncate and hide. It appears between Time and LoginId, the same order in which
		/// the fields are parsed.
		/// </summary>
		public void AppendLogValue(StringBuilder buffer, Object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder newIdent = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
				newIdent.Append("\t");
			AgentStatus thisToLog = (AgentStatus)customTypeObject;
			if (thisToLog.agentId != null)
				buffer.Append(newIdent).Append("AgentId = " + thisToLog.agentId + "\n");
			if (thisToLog.agentStatus != null)
				buffer.Append(newIdent).Append("AgentStatus = " + thisToLog.agentStatus + "\n");
			if (thisToLog.timeActive != null)
				buffer.Append(newIdent).Append("Time = " + thisToLog.timeActive + "\n");
			if (thisToLog.placeStatus != null)
				thisToLog.placeStatus.AppendLogValue(buffer.Append(newIdent).Append("PlaceStatus = "), thisToLog.placeStatus, ident, truncate, hide);
			if (thisToLog.loginId != null)
				buffer.Append(newIdent).Append("LoginId = " + thisToLog.loginId + "\n");
		}
		

		/// <summary>
		/// Top-level rendering at indent 0 with truncate and hide set.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			this.AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}
		
		/// <summary>
		/// Reference equality first, then all five fields, the nested place included, under
		/// ObjectComparer.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is AgentStatus)) return false;
			if (base.Equals(obj)) return true;
			AgentStatus o = (AgentStatus)obj;
			if (!ObjectComparer.Equals(this.agentId, o.agentId)) return false;
			if (!ObjectComparer.Equals(this.agentStatus, o.agentStatus)) return false;
			if (!ObjectComparer.Equals(this.timeActive, o.timeActive)) return false;
			if (!ObjectComparer.Equals(this.placeStatus, o.placeStatus)) return false;
			if (!ObjectComparer.Equals(this.loginId, o.loginId)) return false;
			return true;
		}

		/// <summary>
		/// XOR of the type's hash with each non-null field's hash.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = typeof(AgentStatus).GetHashCode();
			if (this.agentId != null) hash = hash ^ this.agentId.GetHashCode();
			if (this.agentStatus != null) hash = hash ^ this.agentStatus.GetHashCode();
			if (this.timeActive != null) hash = hash ^ this.timeActive.GetHashCode();
			if (this.placeStatus != null) hash = hash ^ this.placeStatus.GetHashCode();
			if (this.loginId != null) hash = hash ^ this.loginId.GetHashCode();
			return hash;
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes and drops the place when one is present. With no place it does nothing, and
		/// finalization is not suppressed either. A second call finds placeStatus null and returns.
		/// </summary>
		public void Dispose()
		{
			if (this.placeStatus != null)
			{
				this.placeStatus.Dispose();
				this.placeStatus = null;

				GC.SuppressFinalize(this);
			}
		}

		#endregion
	}

	/// <summary>
	/// Defines a collection of place information.
	/// </summary>
	[System.Serializable]
	public class PlaceStatusesCollection : TBaseCollection<PlaceStatus>
	{
	}

	/// <summary>
	/// Represents information about physical places.
	/// </summary>
	[System.Serializable]
	public class PlaceStatus
		: IStatisticStatus, IXmlSerializable, IPrintable, IDisposable 
	{
		/// <summary>
		/// Created eagerly so that DnCount works before parsing fills it. Dispose sets it to null.
		/// </summary>
		private DnCollection dns = new DnCollection();
		private string placeId;
		private int? placeStatus;
		private long? timeActive;
		private string agentId;
		private string loginId;
		/// <summary>
		/// Set by the first Dispose, so that later calls skip.
		/// </summary>
		private bool disposing;

		internal PlaceStatus()
		{

		}
		#region Creator members

		/// <summary>
		/// Reads the place id string, a status word, a time double word, a DN count word and then
		/// that many DnStatus records. For iv 2 or 61 an agent id and a login id may follow. They
		/// are read only for a standalone place (inAgentStatus false) and only while bytes remain;
		/// PlaceGroup and AgentStatus pass true, so their nested places never read them.
		/// </summary>
		internal PlaceStatus(byte[] buf, ref int pos, int iv, bool inAgentStatus, Encoding encoding)
		{
			this.placeId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			this.placeStatus = BinaryParsingHelper.GetWord(buf, ref pos);
			this.timeActive = BinaryParsingHelper.GetDWord(buf, ref pos);
			UInt16 DnCount = BinaryParsingHelper.GetWord(buf, ref pos);
			for (int i = 0; i < DnCount; i++)
				this.dns.Add(new DnStatus(buf, ref pos, encoding));
			if ((iv == 2) || (iv == 61))
			{
				// Lets a standalone place end right after its DNs. If even one byte remains, both
				// strings are read. Example: with a 40-byte buffer and pos at 40, agentId and
				// loginId stay null.
				if ((!inAgentStatus) && (pos < buf.Length))
				{
					this.agentId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
					this.loginId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
				}
			}
		}

		#endregion

		/// <summary>
		/// Gets a count of DN.
		/// </summary>
		public int DnCount
		{
			// After Dispose, dns is null and this throws NullReferenceException.
			get { return dns.Count; }
		}

		/// <summary>
		/// Provides a collection of <see cref="DnStatus"/>.
		/// </summary>
		[XmlSerializable]
		public DnCollection DnStatuses
		{
			get { return dns; }
			internal set { dns = value; }
		}

		/// <summary>
		/// Gets the identifier of the place.
		/// </summary>
		[XmlSerializable]
		public string PlaceId
		{
			get { return placeId; }
			internal set { placeId = value; }
		}

		/// <summary>
		/// Gets the availability of the place according to the statuses of all the DNs at the place.
		/// </summary>
		[XmlSerializable]
		public int? Status
		{
			get { return placeStatus; }
			internal set { placeStatus = value; }
		}

		[XmlSerializable]
		public long? Time
		{
			get { return timeActive; }
			internal set { timeActive = value; }
		}

		[XmlSerializable]
		public string AgentId
		{
			get { return agentId; }
			internal set { agentId = value; }
		}

		[XmlSerializable]
		public string LoginId
		{
			get { return loginId; }
			internal set { loginId = value; }
		}

		/// <summary>
		/// Gets the type of statistical object.
		/// </summary>
		public StatisticObjectType ObjectType
		{
			// Fixed to AgentPlace for every instance.
			get { return StatisticObjectType.AgentPlace; }
		}

		public string GetLogType()
		{
			return "PlaceStatus";
		}

		/// <summary>
		/// DNs are written through the collection's own AppendLogValue with the caller's truncate
		/// and hide, between Time and the agent fields. An empty collection writes no label.
		/// </summary>
		public void AppendLogValue(StringBuilder buffer, Object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder newIdent = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
				newIdent.Append("\t");
			PlaceStatus thisToLog = (PlaceStatus)customTypeObject;
			if (thisToLog.placeId != null)
				buffer.Append(newIdent).Append("PlaceId = " + thisToLog.placeId + "\n");
			if (thisToLog.placeStatus != null)
				buffer.Append(newIdent).Append("PlaceStatus = " + thisToLog.placeStatus + "\n");
			if (thisToLog.timeActive != null)
				buffer.Append(newIdent).Append("Time = " + thisToLog.timeActive + "\n");
			if ((thisToLog.dns != null) && (thisToLog.dns.Count > 0))
				thisToLog.dns.AppendLogValue(buffer.Append(newIdent).Append("DNs = "), thisToLog.dns, ident, truncate, hide);
			if (thisToLog.agentId != null)
				buffer.Append(newIdent).Append("AgentId = " + thisToLog.agentId + "\n");
			if (thisToLog.loginId != null)
				buffer.Append(newIdent).Append("LoginId = " + thisToLog.loginId + "\n");
		}
		

		/// <summary>
		/// Top-level rendering at indent 0 with truncate and hide set.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			this.AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}
		
		/// <summary>
		/// Reference equality first, then all six fields, the DN collection included, under
		/// ObjectComparer.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is PlaceStatus)) return false;
			if (base.Equals(obj)) return true;
			PlaceStatus o = (PlaceStatus)obj;
			if (!ObjectComparer.Equals(this.placeId, o.placeId)) return false;
			if (!ObjectComparer.Equals(this.placeStatus, o.placeStatus)) return false;
			if (!ObjectComparer.Equals(this.timeActive, o.timeActive)) return false;
			if (!ObjectComparer.Equals(this.dns, o.dns)) return false;
			if (!ObjectComparer.Equals(this.agentId, o.agentId)) return false;
			if (!ObjectComparer.Equals(this.loginId, o.loginId)) return false;
			return true;
		}

		/// <summary>
		/// XOR of the type's hash with each non-null field's hash.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = typeof(PlaceStatus).GetHashCode();
			if (this.placeId != null) hash = hash ^ this.placeId.GetHashCode();
			if (this.placeStatus != null) hash = hash ^ this.placeStatus.GetHashCode();
			if (this.timeActive != null) hash = hash ^ this.timeActive.GetHashCode();
			if (this.dns != null) hash = hash ^ this.dns.GetHashCode();
			if (this.agentId != null) hash = hash ^ this.agentId.GetHashCode();
			if (this.loginId != null) hash = hash ^ this.loginId.GetHashCode();
			return hash;
		}

		#region IDisposable Members

		/// <summary>
		/// Runs once thanks to the flag: it disposes the DN collection, drops it and suppresses
		/// finalization. DnStatuses then returns null.
		/// </summary>
		public void Dispose()
		{
			if (!disposing)
			{
				disposing = true;

				dns.Dispose();
				dns = null;

				GC.SuppressFinalize(this);
			}
		}

		#endregion
	}

	/// <summary>
	/// Defines a collection of DN information.
	/// </summary>
	[System.Serializable]
	public class DnCollection : TBaseCollection<DnStatus>
	{
	}

	/// <summary>
	/// Typed collection of DnAction records with no members of its own.
	/// </summary>
	[System.Serializable]
	public class DnActionCollection : TBaseCollection<DnAction>
	{}

	/// <summary>
	/// Represents information about DN actions.
	/// </summary>
	[System.Serializable]
	public class DnAction
		: IDisposable, IXmlSerializable, IPrintable 
	{
		private DnActions action;
		private long? timeActive;
		private ActionDataType actionDataType;
		/// <summary>
		/// Stays null for NoData records, because parsing returns before reaching it.
		/// </summary>
		private ConnectionId connectionId;
		private string dnis;
		private string ani;
		private KeyValueCollection userData;

		internal DnAction()
		{
		}

		#region Creator members
		/// <summary>
		/// Layout: action word, time double word and data-type word. For any type other than
		/// NoData, an 8-byte connection id, the DNIS and ANI strings and a user data block follow.
		/// </summary>
		internal DnAction(byte[] buf, ref int pos, Encoding encoding)
		{
			// The word is cast to the enum with no range check, so an unlisted code keeps its
			// number.
			this.action = (DnActions)BinaryParsingHelper.GetWord(buf, ref pos);
			this.timeActive = BinaryParsingHelper.GetDWord(buf, ref pos);
			this.actionDataType = (ActionDataType)BinaryParsingHelper.GetWord(buf, ref pos);
			// With NoData the record ends after the action, time and data-type words.
			// ConnectionId, DNIS, ANI and UserData are then left at their defaults.
			if (this.actionDataType == ActionDataType.NoData) return;
			
			// pos is passed by value, so this call cannot move it and the next line skips the 8
			// bytes by hand. Without that step, DNIS would be read from inside the connection id.
			this.connectionId = ConnectionId.ParseFromStatServer(buf, pos);
			pos += 8;
			this.dnis = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			this.ani = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			// A size word of 65535 is an escape, and the real size is in the following word.
			// Example: the words 65535 and then 300 give a size of 300.
			int userDataSize = BinaryParsingHelper.GetWord(buf, ref pos);
			if (userDataSize == 65535)
				userDataSize = BinaryParsingHelper.GetWord(buf, ref pos);
			// The collection is read from size minus 2 bytes starting at pos, and pos advances by
			// the same amount. Example: size 12 deserializes 10 bytes and moves pos 10 ahead. A
			// size of 0 leaves userData null and pos unchanged.
			if (userDataSize > 0)
			{
				this.userData = KeyValueCollectionSerializer.Deserialize(buf, pos, userDataSize - 2, false, encoding);
				pos = pos + userDataSize - 2;
			}
		}
		#endregion

		/// <summary>
		/// Gets the action type.
		/// </summary>
		[XmlSerializable]
		public DnActions Action
		{
			get { return action; }
			internal set { action = value; }
		}

		/// <summary>
		/// Gets the time when an action occurs.
		/// </summary>
		[XmlSerializable]
		public long? Time
		{
			get { return timeActive; }
			internal set { timeActive = value; }
		}

		/// <summary>
		/// Gets the type of <see cref="ConnectionId"/>, indicated by a connection ID assigned by T-Server.
		/// </summary>
		[XmlSerializable]
		public ActionDataType ActionDataType
		{
			get { return actionDataType; }
			internal set { actionDataType = value; }
		}

		/// <summary>
		/// Gets the dialed number identification service (DNIS) of the call.
		/// </summary>
		[XmlSerializable]
		public string DNIS
		{
			get { return dnis; }
			internal set { dnis = value; }
		}

		/// <summary>
		/// Gets the calling line identification (CLID), or automatic number identification (ANI), of the call.
		/// </summary>
		[XmlSerializable]
		public string ANI
		{
			get { return ani; }
			internal set { ani = value; }
		}

		/// <summary>
		/// Gets a unique ID assigned by T-Server to the call or device.
		/// </summary>
		[XmlSerializable]
		public ConnectionId ConnectionId
		{
			get { return connectionId; }
			internal set { connectionId = value; }
		}

		/// <summary>
		/// Gets the user data of the call.
		/// </summary>
		[XmlSerializable]
		public KeyValueCollection UserData
		{
			get
			{
				return userData;
			}
			internal set
			{
				userData = value;
			}
		}

		/// <summary>
		/// Top-level rendering at indent 0 with truncate and hide set.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			this.AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}

		public string GetLogType()
		{
			return "DnAction";
		}

		/// <summary>
		/// Action, ActionDataType and ConnectionId are written every time. The two enums have no
		/// null state, and a null ConnectionId gives an empty value on NoData records. User data is
		/// printed by a fresh KeyValueCodec through its IPrintable interface, with the caller's
		/// truncate and hide.
		/// </summary>
		public void AppendLogValue(StringBuilder buffer, Object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder newIdent = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
				newIdent.Append("\t");
			DnAction thisToLog = (DnAction)customTypeObject;
			buffer.Append(newIdent).Append("Action = " + thisToLog.action + "\n");
			if (thisToLog.timeActive != null)
				buffer.Append(newIdent).Append("Time = " + thisToLog.timeActive + "\n");
			buffer.Append(newIdent).Append("ActionDataType = " + thisToLog.actionDataType + "\n");
			buffer.Append(newIdent).Append("ConnectionId = " + thisToLog.connectionId + "\n");
			if (thisToLog.dnis != null)
				buffer.Append(newIdent).Append("DNIS = " + thisToLog.dnis + "\n");
			if (thisToLog.ani != null)
				buffer.Append(newIdent).Append("ANI = " + thisToLog.ani + "\n");
			if (thisToLog.userData != null)
				((IPrintable)new KeyValueCodec()).AppendLogValue(buffer.Append(newIdent).Append("UserData = "), thisToLog.userData, ident, truncate, hide);
		}

		/// <summary>
		/// Reference equality first, then all seven fields under ObjectComparer.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is DnAction)) return false;
			if (base.Equals(obj)) return true;
			DnAction o = (DnAction)obj;
			if (!ObjectComparer.Equals(this.action, o.action)) return false;
			if (!ObjectComparer.Equals(this.timeActive, o.timeActive)) return false;
			if (!ObjectComparer.Equals(this.actionDataType, o.actionDataType)) return false;
			if (!ObjectComparer.Equals(this.connectionId, o.connectionId)) return false;
			if (!ObjectComparer.Equals(this.dnis, o.dnis)) return false;
			if (!ObjectComparer.Equals(this.ani, o.ani)) return false;
			if (!ObjectComparer.Equals(this.userData, o.userData)) return false;
			return true;
		}

		/// <summary>
		/// Both enum fields are always XORed in because they cannot be null. Reference fields are
		/// XORed in only when non-null.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = typeof(DnAction).GetHashCode();
			hash = hash ^ action.GetHashCode();
			if (this.timeActive != null) hash = hash ^ this.timeActive.GetHashCode();
			hash = hash ^ actionDataType.GetHashCode();
			if (this.connectionId != null) hash = hash ^ this.connectionId.GetHashCode();
			if (this.dnis != null) hash = hash ^ this.dnis.GetHashCode();
			if (this.ani != null) hash = hash ^ this.ani.GetHashCode();
			if (this.userData != null) hash = hash ^ this.userData.GetHashCode();
			return hash;
		}

		#region IDisposable Members

		/// <summary>
		/// Only drops the connection id and user data references. It has no guard, so repeated
		/// calls do the same, and it neither disposes anything nested nor suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			connectionId = null;
			userData = null;
		}

		#endregion
	}	
}
