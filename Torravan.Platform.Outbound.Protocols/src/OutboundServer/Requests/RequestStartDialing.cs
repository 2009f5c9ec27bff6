/*
 * Declares the abstract start-dialing request message: campaign, group and session identifiers
 * plus dial mode and optimization settings. Its Create factories return the concrete
 * RequestStartDialingData. The identity members return the fixed MessageId, the fixed MessageName
 * and the shared outbound server protocol description. The endpoint and protocol id fields stay at
 * their defaults unless a subclass assigns them.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using System;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	/// <summary>
    /// This message is sent to start automated outbound campaign.
	/// </summary>
	[Serializable]
	public abstract class RequestStartDialing : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestStartDialing";
		public const int MessageId = 9;

		internal RequestStartDialing()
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

		public abstract DialMode DialMode
		{
			get;
			set;
		}

		public abstract OptimizationMethod OptimizeBy
		{
			get;
			set;
		}

		public abstract int OptimizeGoal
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

		public override string ToString()
		{
			return ToString(true, true);
		}


		public static RequestStartDialing Create()
		{
			RequestStartDialing instance = new RequestStartDialingData();
			return instance;
		}

		/// <summary>
		/// Arguments fill the like-named properties. ReferenceId is not among them, so it is set
		/// separately through its property.
		/// </summary>
		public static RequestStartDialing Create(int campaignId, int groupId, int sessionId, DialMode dialMode, OptimizationMethod optimizeBy, int optimizeGoal, KeyValueCollection requestProperties)
		{
			RequestStartDialing instance = new RequestStartDialingData(campaignId, groupId, sessionId, dialMode, optimizeBy, optimizeGoal, requestProperties);
			return instance;
		}

		public abstract String ToString(bool hide, bool truncate);

		/// <summary>
		/// Not assigned in this class, so Endpoint returns null unless a subclass sets it.
		/// </summary>
		protected Endpoint end_point;

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		/// <summary>
		/// Also left for subclasses to assign; until then ProtocolId reads 0.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Every instance starts with the same description object, read from the protocol factory's
		/// static field when the instance is constructed.
		/// </summary>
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

		/// <summary>
		/// Returns the constant MessageId (9) whatever the concrete subtype is.
		/// </summary>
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
	} // class RequestStartDialing
} // namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
