using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Only this assembly can subclass, as the sole constructor is internal; Create returns
	/// EventMediaStateReasonChangedData.
	/// </summary>
	[Serializable]
	public abstract class EventMediaStateReasonChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// These constants are compiled into every assembly that reads them, so a changed value
		/// needs those rebuilt; Name and Id return them.
		/// </summary>
		public const string MessageName = "EventMediaStateReasonChanged";
		public const int MessageId = 154;

		/// <summary>
		/// Null until a derived type assigns it, which is what Endpoint then returns.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// Zero by default; ProtocolId returns it directly.
		/// </summary>
		protected int protId = 0;
		/// <summary>
		/// Assigned from the factory's static field when each instance is built; reassigning that
		/// field afterwards leaves existing instances as they were.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		internal EventMediaStateReasonChanged() { }
		public static EventMediaStateReasonChanged Create()
		{
			return new EventMediaStateReasonChangedData();
		}

		public static EventMediaStateReasonChanged Create(int proxyClientId, string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason, KeyValueCollection extension)
		{
			return new EventMediaStateReasonChangedData(proxyClientId, mediaTypeName, eventTime, agentDescription, actor, reason, extension);
		}
		/// <summary>
		/// Unlike the other short Create forms here, this one requires a reason; proxyClientId and
		/// extension are left to the EventMediaStateReasonChangedData constructor.
		/// </summary>
		public static EventMediaStateReasonChanged Create(string mediaTypeName, DateTime eventTime, AgentDescription agentDescription, ActorInfo actor, ReasonInfo reason)
		{
			return new EventMediaStateReasonChangedData(mediaTypeName, eventTime, agentDescription, actor, reason);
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
            // Always delegates with hide and truncate set to true.
            return ToString(true, true);
        }
		#endregion
		#region Public Methods
		public abstract string ToString(bool hide, bool truncate);

		#endregion
        #region properties end_point and protId

        /// <summary>
        /// Only Endpoint is virtual; the other two members depend solely on the protected fields.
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
