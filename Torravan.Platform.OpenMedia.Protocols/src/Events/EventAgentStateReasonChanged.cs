using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// The internal constructor confines subclassing to this assembly; callers get an
	/// EventAgentStateReasonChangedData from Create.
	/// </summary>
	[Serializable]
	public abstract class EventAgentStateReasonChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Constants, so their values are fixed into referencing assemblies when those compile;
		/// changes need a rebuild there. Name and Id return them.
		/// </summary>
		public const string MessageName = "EventAgentStateReasonChanged";
		public const int MessageId = 152;

		/// <summary>
		/// Null on creation; Endpoint yields null unless a derived type sets this field.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// ProtocolId reads this; it stays 0 unless a derived type assigns it.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Initialised per instance from the factory's static field; later reassignment of that
		/// field does not reach existing messages.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventAgentStateReasonChanged() { }
		public static EventAgentStateReasonChanged Create()
		{
			return new EventAgentStateReasonChangedData();
		}

		public static EventAgentStateReasonChanged Create(int proxyClientId, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventAgentStateReasonChangedData(proxyClientId, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// Unlike EventMediaStateReasonChanged, the short form here takes no reason; proxyClientId,
		/// reason and extension are left to the EventAgentStateReasonChangedData constructor.
		/// </summary>
		public static EventAgentStateReasonChanged Create(DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventAgentStateReasonChangedData(eventTime, agentDescription, actor);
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
            // Passes true for both hide and truncate.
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
