/*
 * CampaignGroup and Campaign hold the status of a campaign, with CampaignGroup also carrying the
 * group's ID, database ID and type, each decoded from a binary buffer at a caller-supplied
 * position. The buffer constructors read fixed fields in wire order, then a 16-bit count and that
 * many DnAction records, advancing the shared position so the caller can keep reading after the
 * record. Values are exposed through properties with internal setters; ToString, Equals and
 * GetHashCode all work from the same private fields, and Dispose releases the action collection
 * once.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	using System;
	using System.Text;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Reporting.Protocols;
	using Torravan.Platform.Reporting.Protocols.Internal;

	[Serializable]
	public class CampaignGroup: IStatisticStatus, IXmlSerializable, IPrintable, IDisposable
	{
		#region Private Fields

		private string campaign_id;

		private Nullable<long> campDbid;

		private string group_id;

		private Nullable<long> group_dbid;

		private CampaignStatus cstatus;

		private Nullable<long> tmStart;

		private Nullable<int> groupType;

		/// <summary>
		/// Starts as an empty collection, so the parameterless constructor and a record with zero
		/// actions both give Count 0 rather than null; only Dispose sets it to null.
		/// </summary>
		private DnActionCollection actions = new DnActionCollection();

		/// <summary>
		/// Set by the first Dispose call so later calls do nothing.
		/// </summary>
		private bool disposing;
		#endregion
		#region Constructor
		internal CampaignGroup() { }

		/// <summary>
		/// Reads a string, dword, string, dword, word, dword and word in that order, then the
		/// action count. Each helper call moves pos past what it read, so reordering these lines
		/// would shift every later field.
		/// </summary>
		internal CampaignGroup(byte [] buf, ref int pos, Encoding encoding)
		{
			campaign_id = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			campDbid = BinaryParsingHelper.GetDWord(buf, ref pos);
			group_id = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			group_dbid = BinaryParsingHelper.GetDWord(buf, ref pos);
			// The raw 16-bit value is cast straight to CampaignStatus, so a value with no named
			// member is still stored as-is.
			cstatus = (CampaignStatus)BinaryParsingHelper.GetWord(buf, ref pos);
			tmStart = BinaryParsingHelper.GetDWord(buf, ref pos);
			groupType = BinaryParsingHelper.GetWord(buf, ref pos);

			// As a ushort the count ranges from 0 to 65535; with 0 the loop body never runs.
			ushort nActions = BinaryParsingHelper.GetWord(buf, ref pos);
			// Each DnAction constructor consumes its own bytes through the same ref pos, so
			// actions are read back to back and pos ends after the last one.
			for (int i = 0; i < nActions; ++i) this.actions.Add(new DnAction(buf, ref pos, encoding));
		}
		#endregion
		#region Properties
		[XmlSerializable]
		public string CampaignId {
			get { return campaign_id; }
			internal set { campaign_id = value; }
		}

		[XmlSerializable]
		public Nullable<long> CampaignDbId {
			get { return campDbid; }
			internal set { campDbid = value; }
		}

		[XmlSerializable]
		public string GroupId {
			get { return group_id; }
			internal set { group_id = value; }
		}

		[XmlSerializable]
		public Nullable<long> GroupDbId {
			get { return group_dbid; }
			internal set { group_dbid = value; }
		}

		[XmlSerializable]
		public CampaignStatus Status {
			get { return cstatus; }
			internal set { cstatus = value; }
		}

		[XmlSerializable]
		public Nullable<long> StartTime {
			get { return tmStart; }
			internal set { tmStart = value; }
		}

		[XmlSerializable]
		public Nullable<int> GroupType {
			get { return groupType; }
			internal set { groupType = value; }
		}

		[XmlSerializable]
		public DnActionCollection Actions
		{
			get { return actions; }
			internal set { actions = value; }
		}
		#endregion
		#region IStatisticObject Members

		public StatisticObjectType ObjectType
		{ get { return StatisticObjectType.CampaignGroup; } }
		#endregion
		#region IPrintable Members

		public string GetLogType()
		{
			return "CampaignGroup";
		}

		public void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder indBuff = new StringBuilder(32);
			for (int i = 0; i < ident; i++) {
				indBuff.Append("\t");
			}
			// The cast throws InvalidCastException if a different type is passed in.
			CampaignGroup customValue = (CampaignGroup) customTypeObject;

			// CampaignId is written even when null, which the string concatenation turns into an
			// empty value: "CampaignId = " followed by a newline.
			buffer.Append(indBuff).Append("CampaignId = " + customValue.campaign_id + "\n");
			if (customValue.campDbid.HasValue) buffer.Append(indBuff).Append("CampaignDbId = " + customValue.campDbid + "\n");
			buffer.Append(indBuff).Append("GroupId = " + customValue.group_id + "\n");
			if (customValue.group_dbid.HasValue) buffer.Append(indBuff).Append("GroupDbId = " + customValue.group_dbid + "\n");
			// Status is a non-nullable enum, so this line is always written, using the enum's name
			// or its number if it has none.
			buffer.Append(indBuff).Append("CampaignStatus = " + customValue.cstatus + "\n");
			if (customValue.tmStart.HasValue) buffer.Append(indBuff).Append("StartTime = " + customValue.tmStart + "\n");
			if (customValue.groupType.HasValue) buffer.Append(indBuff).Append("GroupType = " + customValue.groupType + "\n");
			if ((customValue.actions != null) && customValue.actions.Count > 0) {
				// The label goes on the current line and the collection appends its own text after
				// it, with the same indent level and the truncate and hide flags passed through.
				customValue.actions.AppendLogValue(buffer.Append(indBuff).Append("Actions = "), customValue.actions, ident, truncate, hide);
			}
		}
		#endregion

		#region Equal and Hash

		public override bool Equals(object obj)
		{
			if (obj is CampaignGroup) {
				// The class derives directly from object, so this is a reference-equality shortcut
				// for comparing an instance with itself.
				if (base.Equals(obj)) return true;
				CampaignGroup _obj = (CampaignGroup) obj;
				// Every field must match; the first difference ends the comparison with false.
				if (!ObjectComparer.Equals(this.campaign_id, _obj.campaign_id)) return false;
				if (!ObjectComparer.Equals(this.campDbid, _obj.campDbid)) return false;
				if (!ObjectComparer.Equals(this.group_id, _obj.group_id)) return false;
				if (!ObjectComparer.Equals(this.group_dbid, _obj.group_dbid)) return false;
				if (!ObjectComparer.Equals(this.cstatus, _obj.cstatus)) return false;
				if (!ObjectComparer.Equals(this.tmStart, _obj.tmStart)) return false;
				if (!ObjectComparer.Equals(this.groupType, _obj.groupType)) return false;
				if (!ObjectComparer.Equals(this.actions, _obj.actions)) return false;

				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Starts from the type's hash and XORs in each field that is present, so null strings
			// and empty nullables are skipped while the enum status is always mixed in.
			int hash = typeof(CampaignGroup).GetHashCode();

			if (this.campaign_id != null) hash ^= this.campaign_id.GetHashCode();
			if (this.campDbid.HasValue) hash ^= this.campDbid.GetHashCode();
			if (this.group_id != null) hash ^= this.group_id.GetHashCode();
			if (this.group_dbid.HasValue) hash ^= this.group_dbid.GetHashCode();
			hash ^= this.cstatus.GetHashCode();
			if (this.tmStart.HasValue) hash ^= this.tmStart.GetHashCode();
			if (this.groupType.HasValue) hash ^= this.groupType.GetHashCode();
			if (this.actions != null) hash ^= this.actions.GetHashCode();

			return hash;
		}
		#endregion

		/// <summary>
		/// Uses indent 0 with truncate and hide both true, so the result matches a top-level log
		/// entry.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Only the first call disposes the actions; a second call returns immediately even
			// though actions is already null.
			if (!disposing) {
				disposing = true;
				this.actions.Dispose();
				// After this, the printing, equality and hashing code still runs, since each of
				// them either checks actions for null or passes it to ObjectComparer.
				this.actions = null;

				GC.SuppressFinalize(this);
			}
		}
		#endregion
	}

	[Serializable]
	public class Campaign: IStatisticStatus, IXmlSerializable, IPrintable, IDisposable
	{
		#region Private Fields

		private string cmpId;

		private Nullable<long> cmpDbid;

		private CampaignStatus cstatus;

		private Nullable<long> tmStart;

		private DnActionCollection actions = new DnActionCollection();

		private bool disposing;
		#endregion
		#region Constructor
		internal Campaign() { }

		/// <summary>
		/// Same layout as CampaignGroup without the group ID, group database ID and group type:
		/// string ID, dword database ID, word status, dword start time, then the action count and
		/// actions.
		/// </summary>
		internal Campaign(byte [] buf, ref int pos, Encoding encoding)
		{
			cmpId = BinaryParsingHelper.GetString(buf, ref pos, encoding);
			cmpDbid = BinaryParsingHelper.GetDWord(buf, ref pos);
			cstatus = (CampaignStatus)BinaryParsingHelper.GetWord(buf, ref pos);
			tmStart = BinaryParsingHelper.GetDWord(buf, ref pos);

			ushort nActions = BinaryParsingHelper.GetWord(buf, ref pos);
			// An action count of 0 leaves the initial empty collection.
			for (int i = 0; i < nActions; ++i) this.actions.Add(new DnAction(buf, ref pos, encoding));
		}
		#endregion
		#region Properties

		[XmlSerializable]
		public string CampaignId {
			get { return cmpId; }
			internal set { cmpId = value; }
		}

		[XmlSerializable]
		public Nullable<long> CampaignDbId {
			get { return cmpDbid; }
			internal set { cmpDbid = value; }
		}

		[XmlSerializable]
		public CampaignStatus Status {
			get { return cstatus; }
			internal set { cstatus = value; }
		}

		[XmlSerializable]
		public Nullable<long> StartTime {
			get { return tmStart; }
			internal set { tmStart = value; }
		}

		[XmlSerializable]
		public DnActionCollection Actions
		{
			get { return actions; }
			internal set { actions = value; }
		}
		#endregion
		#region IStatisticObject Members

		public StatisticObjectType ObjectType
		{ get { return StatisticObjectType.Campaign; } }
		#endregion
		#region IPrintable Members

		public string GetLogType()
		{
			return "Campaign";
		}

		public void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder indBuff = new StringBuilder(32);
			for (int i = 0; i < ident; i++) {
				indBuff.Append("\t");
			}
			Campaign customValue = (Campaign) customTypeObject;

			// Written even when cmpId is null, as in CampaignGroup.
			buffer.Append(indBuff).Append("CampaignId = " + customValue.cmpId + "\n");
			if (customValue.cmpDbid.HasValue) buffer.Append(indBuff).Append("CampaignDbId = " + customValue.cmpDbid + "\n");
			buffer.Append(indBuff).Append("CampaignStatus = " + customValue.cstatus + "\n");
			if (customValue.tmStart.HasValue) buffer.Append(indBuff).Append("StartTime = " + customValue.tmStart + "\n");
			if ((customValue.actions != null) && customValue.actions.Count > 0) {
				customValue.actions.AppendLogValue(buffer.Append(indBuff).Append("Actions = "), customValue.actions, ident, truncate, hide);
			}
		}
		#endregion
		#region Equal and Hash

		public override bool Equals(object obj)
		{
			if (obj is Campaign) {
				// Reference-equality shortcut, since base here is object; otherwise each field is
				// compared in turn.
				if (base.Equals(obj)) return true;
				Campaign _obj = (Campaign) obj;
				if (!ObjectComparer.Equals(this.cmpId, _obj.cmpId)) return false;
				if (!ObjectComparer.Equals(this.cmpDbid, _obj.cmpDbid)) return false;
				if (!ObjectComparer.Equals(this.cstatus, _obj.cstatus)) return false;
				if (!ObjectComparer.Equals(this.tmStart, _obj.tmStart)) return false;
				if (!ObjectComparer.Equals(this.actions, _obj.actions)) return false;

				return true;
			}

			return false;
		}

		public override int GetHashCode()
		{
			int hash = typeof(Campaign).GetHashCode();

			if (this.cmpId != null) hash ^= this.cmpId.GetHashCode();
			if (this.cmpDbid.HasValue) hash ^= this.cmpDbid.GetHashCode();
			// The status is mixed into the hash unconditionally because the enum cannot be null.
			hash ^= this.cstatus.GetHashCode();
			if (this.tmStart.HasValue) hash ^= this.tmStart.GetHashCode();
			if (this.actions != null) hash ^= this.actions.GetHashCode();

			return hash;
		}
		#endregion

		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			AppendLogValue(buffer, this, 0, true, true);
			return buffer.ToString();
		}

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// A repeat call is ignored, which keeps actions.Dispose from running on a null
			// reference.
			if (!disposing) {
				disposing = true;
				this.actions.Dispose();
				this.actions = null;

				GC.SuppressFinalize(this);
			}
		}
		#endregion
	}
#pragma warning restore 1591
}
