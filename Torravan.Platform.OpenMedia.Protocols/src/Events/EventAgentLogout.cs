using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Only types in this assembly can derive from this class, since its one constructor is
	/// internal; other code obtains instances through Create, which returns EventAgentLogoutData.
	/// </summary>
	[Serializable]
	public abstract class EventAgentLogout : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Both values are constants, so they are compiled into calling assemblies and changing
		/// either requires rebuilding those; Name and Id return them.
		/// </summary>
		public const string MessageName = "EventAgentLogout";
		public const int MessageId = 138;

		/// <summary>
		/// Null until a derived type assigns it, so Endpoint returns null on a new message.
		/// </summary>
		protected Endpoint end_point = null;
		protected int protId = 0;
		/// <summary>
		/// Initialised from the factory's static field when each instance is built; reassigning
		/// that field later does not reach existing messages.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventAgentLogout() { }
		public static EventAgentLogout Create()
		{
			return new EventAgentLogoutData();
		}

		/// <summary>
		/// Here extension comes before agentDescription, whereas the sibling events put it last.
		/// </summary>
		public static EventAgentLogout Create(int proxyClientId, DateTime eventTime, KeyValueCollection extension, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason)
		{
			return new EventAgentLogoutData(proxyClientId, eventTime, extension, agentDescription, actor, reason);
		}
		/// <summary>
		/// Sets no proxyClientId, reason or extension; their values are left to the
		/// EventAgentLogoutData constructor.
		/// </summary>
		public static EventAgentLogout Create(DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventAgentLogoutData(eventTime, agentDescription, actor);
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
		///  Attribute Extension
		/// </summary>
		public abstract KeyValueCollection Extension { get; set; }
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
