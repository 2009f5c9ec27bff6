using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Internal construction restricts subclasses to this assembly; instances come from Create as
	/// EventAgentAvailableData.
	/// </summary>
	[Serializable]
	public abstract class EventAgentAvailable : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// As constants, both values are compiled into callers, which must be rebuilt after a
		/// change; Name and Id expose them.
		/// </summary>
		public const string MessageName = "EventAgentAvailable";
		public const int MessageId = 158;

		/// <summary>
		/// Null until a derived type assigns it, so Endpoint returns null on a new message.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// ProtocolId returns this field, 0 unless changed by a derived type.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Initialised per instance from the factory's static field; later reassignment of that
		/// field does not affect existing messages.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventAgentAvailable() { }
		public static EventAgentAvailable Create()
		{
			return new EventAgentAvailableData();
		}

		public static EventAgentAvailable Create(int proxyClientId, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventAgentAvailableData(proxyClientId, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// Omits proxyClientId, reason and extension; their values come from the
		/// EventAgentAvailableData constructor.
		/// </summary>
		public static EventAgentAvailable Create(DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventAgentAvailableData(eventTime, agentDescription, actor);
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
		///  Attribute EventTime
		/// </summary>
		public abstract DateTime EventTime { get; set; }
		/// <summary>
		///  Attribute AgentDescription
		/// </summary>
		public abstract AgentDescription AgentDescription { get; set; }
		/// <summary>
		///  Attribute Actor
		/// </summary>
		public abstract ActorInfo Actor { get; set; }
		/// <summary>
		///  Attribute Reason
		/// </summary>
		public abstract ReasonInfo Reason { get; set; }
		/// <summary>
		///  Attribute Extension
		/// </summary>
		public abstract KeyValueCollection Extension { get; set; }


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
            // Passes true for hide and for truncate.
            return ToString(true, true);
        }
		#endregion
		#region Public Methods
		public abstract string ToString(bool hide, bool truncate);

		#endregion
        #region properties end_point and protId

        /// <summary>
        /// Endpoint alone is virtual; ProtocolDescription and ProtocolId only report the protected
        /// fields.
        /// </summary>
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
