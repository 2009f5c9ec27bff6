using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using System;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	/// <summary>
    /// This message is sent to stop automated outbound campaign.
	/// </summary>
	[Serializable]
	public abstract class RequestStopDialing : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestStopDialing";
		/// <summary>
		/// This id identifies the message type on the protocol and is returned by Id. The value 10
		/// is used only by this class.
		/// </summary>
		public const int MessageId = 10;

		internal RequestStopDialing()
		{
		}

		/// <summary>
		/// UpdateReference is implementation of IReferenceable interface
		/// </summary>
		public abstract int ReferenceId
		{
			get;
			set;
		}

		public abstract int CampaignId
		{
			get;
			set;
		}

		public abstract int GroupId
		{
			get;
			set;
		}

		public abstract int SessionId
		{
			get;
			set;
		}

		public abstract KeyValueCollection RequestProperties
		{
			get;
			set;
		}

		/// <summary>
		/// This property provides dynamic access (read or write) to protocol fields
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary>
		/// Checks if the message contains the specified protocol field
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// Plain ToString calls ToString(true, true), so the output is hidden and truncated.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}


		public static RequestStopDialing Create()
		{
			RequestStopDialing instance = new RequestStopDialingData();
			return instance;
		}

		/// <summary>
		/// Takes the same ids as load, unload and start. It carries no dial mode or optimization
		/// fields.
		/// </summary>
		public static RequestStopDialing Create(int campaignId, int groupId, int sessionId, KeyValueCollection requestProperties)
		{
			RequestStopDialing instance = new RequestStopDialingData(campaignId, groupId, sessionId, requestProperties);
			return instance;
		}

		public abstract String ToString(bool hide, bool truncate);

		protected Endpoint end_point;

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		protected int protId;

		protected ProtocolDescription protocolDescr = OutboundServerProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		public string Name
		{
			get
			{
				return MessageName;
			}
		}
	} // class RequestStopDialing
} // namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
