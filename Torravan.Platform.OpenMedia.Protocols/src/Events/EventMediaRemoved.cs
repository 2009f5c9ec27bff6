using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Subclassing is limited to this assembly by the internal constructor; instances come from
	/// Create as EventMediaRemovedData.
	/// </summary>
	[Serializable]
	public abstract class EventMediaRemoved : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// As constants, these values are compiled into callers, which must be rebuilt after a
		/// change; Name and Id expose them.
		/// </summary>
		public const string MessageName = "EventMediaRemoved";
		public const int MessageId = 146;

		/// <summary>
		/// Null by default; Endpoint returns null until a derived type sets it.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// ProtocolId reports this field, 0 unless a derived type assigns another value.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Initialised per instance from the factory's static field; later reassignment of that
		/// field leaves existing messages unchanged.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventMediaRemoved() { }
		public static EventMediaRemoved Create()
		{
			return new EventMediaRemovedData();
		}

		public static EventMediaRemoved Create(int proxyClientId, string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventMediaRemovedData(proxyClientId, mediaTypeName, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// No media state here, unlike EventMediaAdded; proxyClientId, reason and extension are
		/// left to the EventMediaRemovedData constructor.
		/// </summary>
		public static EventMediaRemoved Create(string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventMediaRemovedData(mediaTypeName, eventTime, agentDescription, actor);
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
            // Hide and truncate are both passed as true.
            return ToString(true, true);
        }
		#endregion
		#region Public Methods
		public abstract string ToString(bool hide, bool truncate);

		#endregion
        #region properties end_point and protId

        /// <summary>
        /// Only Endpoint can be overridden; ProtocolDescription and ProtocolId return the protected
        /// fields directly.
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
