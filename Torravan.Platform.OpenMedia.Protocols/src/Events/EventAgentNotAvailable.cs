using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// With an internal constructor, only this assembly can derive from this class; Create returns
	/// EventAgentNotAvailableData.
	/// </summary>
	[Serializable]
	public abstract class EventAgentNotAvailable : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// These constants are embedded in referencing assemblies at compile time, so changing one
		/// needs those rebuilt; Name and Id return them.
		/// </summary>
		public const string MessageName = "EventAgentNotAvailable";
		public const int MessageId = 159;

		/// <summary>
		/// Null until a derived type assigns it; Endpoint returns it directly.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// Read by ProtocolId; 0 unless a derived type sets another value.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Assigned from the factory's static field as each instance is built; reassigning the
		/// field later leaves existing messages unchanged.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventAgentNotAvailable() { }
		public static EventAgentNotAvailable Create()
		{
			return new EventAgentNotAvailableData();
		}

		public static EventAgentNotAvailable Create(int proxyClientId, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventAgentNotAvailableData(proxyClientId, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// Leaves proxyClientId, reason and extension to the EventAgentNotAvailableData
		/// constructor.
		/// </summary>
		public static EventAgentNotAvailable Create(DateTime eventTime, AgentDescription agentDescription, ActorInfo actor)
		{
			return new EventAgentNotAvailableData(eventTime, agentDescription, actor);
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
            // Always uses true for both hide and truncate.
            return ToString(true, true);
        }
		#endregion
		#region Public Methods
		public abstract string ToString(bool hide, bool truncate);

		#endregion
        #region properties end_point and protId

        /// <summary>
        /// Only this member is virtual; ProtocolDescription and ProtocolId come straight from the
        /// protected fields.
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
