using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// With only an internal constructor, derived types can exist only in this assembly; Create
	/// supplies EventReadyForMediaData instances.
	/// </summary>
	[Serializable]
	public abstract class EventReadyForMedia : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Constant values are embedded in consuming assemblies at compile time, so rebuild them
		/// after any change; Name and Id return these.
		/// </summary>
		public const string MessageName = "EventReadyForMedia";
		public const int MessageId = 150;

		/// <summary>
		/// Starts null; Endpoint returns null until a derived type assigns it.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// Returned by ProtocolId; 0 unless a derived type overwrites it.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Assigned from the factory's static field during construction, so reassigning that field
		/// later does not update existing instances.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventReadyForMedia() { }
		public static EventReadyForMedia Create()
		{
			return new EventReadyForMediaData();
		}

		public static EventReadyForMedia Create(int proxyClientId, string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventReadyForMediaData(proxyClientId, mediaTypeName, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// Takes the media name but not proxyClientId, reason or extension; the
		/// EventReadyForMediaData constructor supplies those.
		/// </summary>
		public static EventReadyForMedia Create(string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventReadyForMediaData(mediaTypeName, eventTime, agentDescription, actor);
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
            // Both hide and truncate are fixed to true here.
            return ToString(true, true);
        }
		#endregion
		#region Public Methods
		public abstract string ToString(bool hide, bool truncate);

		#endregion
        #region properties end_point and protId

        /// <summary>
        /// Virtual, unlike ProtocolDescription and ProtocolId, so only this member can be
        /// overridden.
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
