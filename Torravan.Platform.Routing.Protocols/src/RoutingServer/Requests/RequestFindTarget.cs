/* Do not edit it manually. This file was generated automatically */

using System;
using System.Xml.XPath;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Routing.Protocols.RoutingServer;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// RequestFindTarget is sent by a client to the Routing Server in order to find targets according 
	/// to the specified parameters.
	/// </summary>
	

	[Serializable]
	public abstract class RequestFindTarget: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{		
		/// <summary>
		/// The message name constant.
		/// </summary>
		public const string MessageName = "RequestFindTarget";

		/// <summary>
		/// The message type Id constant.
		/// </summary>
		public const int MessageId = 10001;

		/// <summary>
		/// Contains the Endpoint that created the message.
		/// </summary>
		protected Endpoint end_point;	
		/// <summary>
		/// Contains Id of the protocol that created the message.
		/// </summary>
		protected int protId;

		public abstract int ReferenceId { get; set; }

	
		public abstract string Tenant { get; set; }


	
		public abstract string Targets { get; set; }


	
		public abstract int Timeout { get; set; }


	
		public abstract string Statistic { get; set; }


	
		public abstract StatisticUsage StatisticUsage { get; set; }


	
		public abstract string VirtualQueue { get; set; }


	
		public abstract int Priority { get; set; }


	
		public abstract string MediaType { get; set; }


		/// <summary>
		/// Accesses message elements by string name.
		/// </summary>
		/// <value>The element's value.</value>
		/// <param name="name">One of the <see cref="MessageBase.Attributes">element names</see></param> 
		public abstract Object this[string name] { get; set; }

		/// <summary>
		/// Determines whether a message contains the specified element.
		/// </summary>
		/// <returns>true if the element is in the message; otherwise false.</returns>
		/// <param name="name">One of the <see cref="MessageBase.Attributes">element names</see></param> 
		public abstract Boolean Contains(string name);

		/// <summary>
		/// Returns a string of the attribute values, separated by <c>delimiter</c>.
		/// </summary>
		/// <returns>A string of the attribute values, separated by <c>delimiter</c>.</returns>
		/// <param name="hide">If true, hide sensitive data, such as card number, password, etc.</param> 
		/// <param name="truncate">If true, truncate the resultant string to a preset length (currently 80 chars).</param>
		public abstract string ToString(bool hide, bool truncate);

		public override string ToString() {
			return ToString(true, true);
		}

		/// <summary>
		/// Contains Protocol Description
		/// </summary>
 		protected ProtocolDescription protocolDescr = RoutingServerProtocolFactory.protocolDescription;

		internal RequestFindTarget() {}		

		/// <summary>
		/// Creates a RequestFindTarget message.
		/// </summary>
		public static RequestFindTarget Create() {
			return new RequestFindTargetData();
		}

	

		/// <summary>
		/// Creates a RequestFindTarget message.
		/// </summary>
		public static RequestFindTarget Create( string tenant, string targets, int timeout, string statistic, StatisticUsage statisticUsage, string virtualQueue, int priority, string mediaType) {		
			return new RequestFindTargetData(tenant, targets, timeout, statistic, statisticUsage, virtualQueue, priority, mediaType);
		}

	
		/// <summary>
		/// Gets the message's name.
		/// </summary>
		/// <value>The message's name.</value>
		public string Name {
			get { return MessageName; }
		}
		/// <summary>
		/// Gets the message's Id.
		/// </summary>
		/// <value>The message's Id.</value>
		public int Id {
			get { return MessageId; }
		}


		/// <summary>
		/// Gets the Endpoint that created the message.
		/// </summary>
		public virtual Endpoint Endpoint {
			get { return end_point; }
		}	

		/// <summary>
		/// Gets the Protocol Description.
		/// </summary>
		/// <value>The Protocol Description.</value>
		public ProtocolDescription ProtocolDescription {
			get { return protocolDescr; }
		}

		/// <summary>
		/// Gets the ID of the protocol that created the message.
		/// </summary>
		public int ProtocolId {
			get { return protId; }
		}
	}
}
