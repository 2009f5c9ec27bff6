using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using System;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	/// <summary>
    /// This message is sent by the client to load a campaign for the purpose to get preview interaction.
	/// </summary>
	[Serializable]
	public abstract class RequestLoadCampaign : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestLoadCampaign";
		/// <summary>
		/// This id identifies the message type on the protocol and is returned by Id, so it must
		/// not collide with another request.
		/// </summary>
		public const int MessageId = 7;

		internal RequestLoadCampaign()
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
		/// Plain ToString masks values and truncates output by passing true for both hide and
		/// truncate.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}


		public static RequestLoadCampaign Create()
		{
			RequestLoadCampaign instance = new RequestLoadCampaignData();
			return instance;
		}

		/// <summary>
		/// A convenience overload that fills in the campaign, group and session ids and the extra
		/// request properties. ReferenceId is not one of its arguments.
		/// </summary>
		public static RequestLoadCampaign Create(int campaignId, int groupId, int sessionId, KeyValueCollection requestProperties)
		{
			RequestLoadCampaign instance = new RequestLoadCampaignData(campaignId, groupId, sessionId, requestProperties);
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
	} // class RequestLoadCampaign
} // namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
