using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// The internal constructor keeps subclasses in this assembly; outside code uses Create, which
	/// returns EventCurrentAgentStatusData.
	/// </summary>
	[Serializable]
	public abstract class EventCurrentAgentStatus : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Constants are compiled into consuming assemblies, so changing either value requires
		/// rebuilding them; Name and Id return these.
		/// </summary>
		public const string MessageName = "EventCurrentAgentStatus";
		public const int MessageId = 155;

		/// <summary>
		/// Null until a derived type sets it; Endpoint returns it unchanged.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// ProtocolId returns this, 0 unless a derived type assigns it.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Set from the factory's static field during construction; reassigning that field later
		/// does not alter existing messages.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventCurrentAgentStatus() { }
		public static EventCurrentAgentStatus Create()
		{
			return new EventCurrentAgentStatusData();
		}

		/// <summary>
		/// Unlike the sibling events, this one has no actor or reason, and eventTime comes last,
		/// after extension.
		/// </summary>
		public static EventCurrentAgentStatus Create(int proxyClientId, bool donotDisturb, KeyValueCollection mediaStateList, KeyValueCollection mediaCapacityList, AgentDescription agentDescription, KeyValueCollection extension, DateTime eventTime)
		{
			return new EventCurrentAgentStatusData(proxyClientId, donotDisturb, mediaStateList, mediaCapacityList, agentDescription, extension, eventTime);
		}
		/// <summary>
		/// Takes no eventTime, so EventTime, like proxyClientId and extension, is left to the
		/// EventCurrentAgentStatusData constructor.
		/// </summary>
		public static EventCurrentAgentStatus Create(bool donotDisturb, KeyValueCollection mediaStateList, KeyValueCollection mediaCapacityList, AgentDescription agentDescription)
		{
			return new EventCurrentAgentStatusData(donotDisturb, mediaStateList, mediaCapacityList, agentDescription);
		}

		/// <summary>
		///  Attribute ReferenceId
		/// </summary>
		public abstract int ReferenceId { get; set; }
		/// <summary>
		///  Attribute ProxyClientId
		/// </summary>
		public abstract int ProxyClientId { get; set; }
		/// <summary>
		///  Attribute DonotDisturb
		/// </summary>
		public abstract bool DonotDisturb { get; set; }
		/// <summary>
		///  Attribute MediaStateList
		/// </summary>
		public abstract KeyValueCollection MediaStateList { get; set; }
		/// <summary>
		///  Attribute MediaCapacityList
		/// </summary>
		public abstract KeyValueCollection MediaCapacityList { get; set; }
		/// <summary>
		///  Attribute AgentDescription
		/// </summary>
		public abstract AgentDescription AgentDescription { get; set; }
		/// <summary>
		///  Attribute Extension
		/// </summary>
		public abstract KeyValueCollection Extension { get; set; }
		/// <summary>
		///  Attribute EventTime
		/// </summary>
		public abstract DateTime EventTime { get; set; }


		#region Indexers

		/// <summary>
		/// A message object attribute, addressed by its name.
		/// </summary>
		/// <param name="name">string name of attribute</param>
		/// <returns>Attribute value as an object</returns>
		/// <exception cref="KeyNotFoundException">, if attribute name
		/// is unreachable within this message object</exception>
		public abstract object this[String name] { get; set; }

		#endregion
		


		#region DynamicEntity Members
		/// <summary>
		/// A string representation for message.
		/// Look into Protocol Description for more details.
		/// </summary>
		/// <returns>String with message fields.</returns>
		public string Name { get { return MessageName; } }
		/// <summary>
		/// Message unique ID.
		/// Look into Protocol Description for more details.
		/// </summary>
		/// <returns>Integer unique ID.</returns>
		public int Id { get { return MessageId; } }
		/// <summary>
		/// Test whether attribute by this name is a part of message.
		/// </summary>
		/// <param name="name">Non-empty string attribute name.</param>
		/// <returns>True, if name is a part of message; false otherwise.</returns>
        public abstract bool Contains(String name);
		/// <summary>
		/// Returns string representation of message.
		/// </summary>
		/// <returns>String with message fields.</returns>
        public override String ToString()
        {
            // Uses true for both hide and truncate.
            return ToString(true, true);
        }
		#endregion
		#region Public Methods
		public abstract string ToString(bool hide, bool truncate);

		#endregion
        #region properties end_point and protId

        public virtual Endpoint Endpoint
		{
            get { return end_point; }
		}
        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }
        public int ProtocolId
        {
            get { return protId; }
        }
        #endregion

    }
}
