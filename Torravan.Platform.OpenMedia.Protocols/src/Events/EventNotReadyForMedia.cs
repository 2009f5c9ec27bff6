using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Internal construction keeps subclasses inside this assembly; outside code calls Create,
	/// receiving EventNotReadyForMediaData.
	/// </summary>
	[Serializable]
	public abstract class EventNotReadyForMedia : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Constants are compiled into the assemblies that use them, so altering a value requires
		/// rebuilding those; Name and Id return these.
		/// </summary>
		public const string MessageName = "EventNotReadyForMedia";
		public const int MessageId = 149;

		/// <summary>
		/// Null unless a derived type assigns it; Endpoint returns the field as is.
		/// </summary>
		protected Endpoint end_point = null;
		protected int protId = 0;
		/// <summary>
		/// Filled from the factory's static field at construction; existing messages keep that
		/// value if the field is later reassigned.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventNotReadyForMedia() { }
		public static EventNotReadyForMedia Create()
		{
			return new EventNotReadyForMediaData();
		}

		/// <summary>
		/// Here reason comes right after eventTime, before agentDescription, whereas the sibling
		/// events place it after actor.
		/// </summary>
		public static EventNotReadyForMedia Create(int proxyClientId, string mediaTypeName, DateTime eventTime, ReasonInfo reason, AgentDescription agentDescription, ActorInfo actor, KeyValueCollection extension)
		{
			return new EventNotReadyForMediaData(proxyClientId, mediaTypeName, eventTime, reason, agentDescription, actor, extension);
		}
		/// <summary>
		/// Leaves proxyClientId, reason and extension to the EventNotReadyForMediaData constructor.
		/// </summary>
		public static EventNotReadyForMedia Create(string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventNotReadyForMediaData(mediaTypeName, eventTime, agentDescription, actor);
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
		///  Attribute MediaTypeName
		/// </summary>
		public abstract string MediaTypeName { get; set; }
		/// <summary>
		///  Attribute EventTime
		/// </summary>
		public abstract DateTime EventTime { get; set; }
		/// <summary>
		///  Attribute Reason
		/// </summary>
		public abstract ReasonInfo Reason { get; set; }
		/// <summary>
		///  Attribute AgentDescription
		/// </summary>
		public abstract AgentDescription AgentDescription { get; set; }
		/// <summary>
		///  Attribute Actor
		/// </summary>
		public abstract ActorInfo Actor { get; set; }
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
            // The parameterless form always passes true for hide and truncate.
            return ToString(true, true);
        }
		#endregion
		#region Public Methods
		public abstract string ToString(bool hide, bool truncate);

		#endregion
        #region properties end_point and protId

        /// <summary>
        /// Of the three members below, only Endpoint can be overridden.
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
