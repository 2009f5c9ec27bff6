using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Internal constructor: only this assembly can subclass; callers use Create, which returns
	/// EventMediaAddedData.
	/// </summary>
	[Serializable]
	public abstract class EventMediaAdded : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Compiled into readers as constants, so changing a value needs those assemblies rebuilt;
		/// Name and Id return them.
		/// </summary>
		public const string MessageName = "EventMediaAdded";
		public const int MessageId = 145;

		/// <summary>
		/// Null until a derived type assigns it; Endpoint returns it unchanged.
		/// </summary>
		protected Endpoint end_point = null;
		protected int protId = 0;
		/// <summary>
		/// Set from the factory's static field as each instance is built; reassigning that field
		/// later does not affect existing messages.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventMediaAdded() { }
		public static EventMediaAdded Create()
		{
			return new EventMediaAddedData();
		}

		/// <summary>
		/// Of the events here, only this one carries mediaTypeState alongside mediaTypeName;
		/// EventMediaRemoved takes the name alone.
		/// </summary>
		public static EventMediaAdded Create(int proxyClientId, string mediaTypeName, MediaState mediaTypeState, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventMediaAddedData(proxyClientId, mediaTypeName, mediaTypeState, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// Requires the media name and state but not proxyClientId, reason or extension, whose
		/// values are left to the EventMediaAddedData constructor.
		/// </summary>
		public static EventMediaAdded Create(string mediaTypeName, MediaState mediaTypeState, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventMediaAddedData(mediaTypeName, mediaTypeState, eventTime, agentDescription, actor);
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
		///  Attribute MediaTypeState
		/// </summary>
		public abstract MediaState MediaTypeState { get; set; }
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
            // Calls the two-flag overload with hide and truncate both true.
            return ToString(true, true);
        }
		#endregion
		#region Public Methods
		public abstract string ToString(bool hide, bool truncate);

		#endregion
        #region properties end_point and protId

        /// <summary>
        /// Endpoint is virtual, so a derived type may override it; ProtocolDescription and
        /// ProtocolId are not.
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
