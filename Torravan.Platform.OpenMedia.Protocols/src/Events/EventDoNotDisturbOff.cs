using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Construction is internal, so subclasses exist only in this assembly and outside code must go
	/// through Create, which returns EventDoNotDisturbOffData.
	/// </summary>
	[Serializable]
	public abstract class EventDoNotDisturbOff : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Being constants, these values are compiled into every assembly that reads them; after a
		/// change, those assemblies must be rebuilt. Name and Id return them.
		/// </summary>
		public const string MessageName = "EventDoNotDisturbOff";
		public const int MessageId = 142;

		/// <summary>
		/// Left null here; Endpoint gives null unless a derived type fills it.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// ProtocolId reads this field, so it is 0 unless a derived type changes it.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Taken from the factory's static field per instance; reassigning that field afterwards
		/// does not alter messages already built.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventDoNotDisturbOff() { }
		public static EventDoNotDisturbOff Create()
		{
			return new EventDoNotDisturbOffData();
		}

		public static EventDoNotDisturbOff Create(int proxyClientId, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventDoNotDisturbOffData(proxyClientId, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// The short form supplies no proxyClientId, reason or extension; the
		/// EventDoNotDisturbOffData constructor decides their values.
		/// </summary>
		public static EventDoNotDisturbOff Create(DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventDoNotDisturbOffData(eventTime, agentDescription, actor);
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
            // Fixes both hide and truncate to true.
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
