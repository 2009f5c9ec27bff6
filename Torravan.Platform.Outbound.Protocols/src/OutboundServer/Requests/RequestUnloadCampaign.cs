using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using System;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	/// <summary>
    /// This message is sent by the client to complete preview interaction for the campaign and unload it.
	/// </summary>
	[Serializable]
	public abstract class RequestUnloadCampaign : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestUnloadCampaign";
		/// <summary>
		/// This id identifies the message type on the protocol and is returned by Id. The value 8
		/// is used only by this class.
		/// </summary>
		public const int MessageId = 8;

		internal RequestUnloadCampaign()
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
		/// Plain ToString calls ToString(true, true), so field values are hidden and truncated in
		/// the default text.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}


		public static RequestUnloadCampaign Create()
		{
			RequestUnloadCampaign instance = new RequestUnloadCampaignData();
			return instance;
		}

		/// <summary>
		/// A convenience overload that fills the same ids as RequestLoadCampaign. ReferenceId is
		/// not one of its arguments.
		/// </summary>
		public static RequestUnloadCampaign Create(int campaignId, int groupId, int sessionId, KeyValueCollection requestProperties)
		{
			RequestUnloadCampaign instance = new RequestUnloadCampaignData(campaignId, groupId, sessionId, requestProperties);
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
	} // class RequestUnloadCampaign
} // namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
