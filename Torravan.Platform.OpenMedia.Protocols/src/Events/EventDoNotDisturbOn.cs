using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// The internal constructor limits subclasses to this assembly; callers use Create, which
	/// builds an EventDoNotDisturbOnData.
	/// </summary>
	[Serializable]
	public abstract class EventDoNotDisturbOn : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Constants are baked into the assemblies that read them, so a new value takes effect
		/// there only after rebuilding; Name and Id return these.
		/// </summary>
		public const string MessageName = "EventDoNotDisturbOn";
		public const int MessageId = 141;

		/// <summary>
		/// Null until a derived type sets it; Endpoint returns it as is.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// Zero unless a derived type sets it, so ProtocolId reports 0 by default.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Set from the factory's static field as each instance is constructed; later reassignment
		/// of that field leaves existing messages unchanged.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventDoNotDisturbOn() { }
		public static EventDoNotDisturbOn Create()
		{
			return new EventDoNotDisturbOnData();
		}

		public static EventDoNotDisturbOn Create(int proxyClientId, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventDoNotDisturbOnData(proxyClientId, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// Omits proxyClientId, reason and extension, leaving their values to the
		/// EventDoNotDisturbOnData constructor.
		/// </summary>
		public static EventDoNotDisturbOn Create(DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventDoNotDisturbOnData(eventTime, agentDescription, actor);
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
            // Always calls the overload with hide and truncate both true.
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
