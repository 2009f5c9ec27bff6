using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.IO;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// Destroying routing engine
	///Destroying means removing all locks on statistics, accompanying activities and terminating script engine. No further events will be monitored and no operations will be performed.
	///
	/// </summary>
	[Serializable]
	public abstract class RequestReleaseStrategy : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The name of current message.
		/// </summary>
		public const string MessageName = "RequestReleaseStrategy";


		/// <summary>
		/// Numeric id of current message type.
		/// </summary>
		public const int MessageId = 4;


		/// <summary>
		/// Filled in by the channel after sending; not part of the encoded request.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;

		#region Properties
		/// <summary>
		/// A reference ID of a distribution or
		/// DeleteTargetPair (Session::DeleteTarget) request that caused capturing
		/// or transferring of the interaction to the target.
		/// </summary>
		/// <example>ReferenceId is an optional Property of a RequestReleaseStrategy  and is of int? type (Nullable int). The following example illustrates setting ReferenceId of a RequestReleaseStrategy message:
		///RequestReleaseStrategy message = RequestReleaseStrategy.Create();
		///message.ReferenceId=1;
		/// 
		///This example illustrates retrieving a ReferenceId from a RequestReleaseStrategy message:
		/// 
		///RequestReleaseStrategy message = obtainRequestReleaseStrategy();
		///int value = (int) message.ReferenceId;
		/// </example>
		public abstract int ReferenceId { get; set; }

		/// <summary>
		/// The switch of loaded strategy.
		/// </summary>
		/// <example>TServer is a mandatory Property of a RequestReleaseStrategy  and is of string type (string by default). The following example illustrates setting TServer of a RequestReleaseStrategy message:
		///RequestReleaseStrategy message = RequestReleaseStrategy.Create();
		///message.TServer="8005557215";
		/// 
		///This example illustrates retrieving a TServer from a RequestReleaseStrategy message:
		/// 
		///RequestReleaseStrategy message = obtainRequestReleaseStrategy();
		///string value = (string)message.TServer;
		/// </example>
		public abstract string TServer { get; set; }

		/// <summary>
		/// Routing point to destroy the strategy at.
		/// </summary>
		/// <example>RoutingPoint is a mandatory Property of a RequestReleaseStrategy  and is of string type (string by default). The following example illustrates setting RoutingPoint of a RequestReleaseStrategy message:
		///RequestReleaseStrategy message = RequestReleaseStrategy.Create();
		///message.RoutingPoint="8005557215";
		/// 
		///This example illustrates retrieving a RoutingPoint from a RequestReleaseStrategy message:
		/// 
		///RequestReleaseStrategy message = obtainRequestReleaseStrategy();
		///string value = (string)message.RoutingPoint;
		/// </example>
		public abstract string RoutingPoint { get; set; }
		#endregion
		/// <summary>
		/// Attribute access via square brackets as in thisevent[&quot;PropName&quot;].
		/// </summary>
		/// <example>
		/// RequestReleaseStrategy can be accessed as a collection (by typed property name). 
		/// </example> 
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Checks if property exists
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <returns>if property exists in the collection returns true, otherwise it returns false. </returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// Gets the string representation of this instance.
		/// </summary>
		/// <returns>The string representation.</returns>
		public override string ToString()
		{
			// Logs the message with hiding and truncation on by default.
			return ToString(true, true);
		}

		/// <summary>
		/// The message string representation.
		/// </summary>
		/// <param name="hide">Hide personal info or not in the log.</param>
		/// <param name="truncate">convert to xml or cut lob.</param>
		/// <returns>The string representation.</returns>
		public abstract string ToString(bool hide, bool truncate);

		#region StaticFactory
		/// <summary>
		/// Creates an empty message (with no mandatory parameters).
		/// </summary>
		/// <returns>A new object instance.</returns>
		public static RequestReleaseStrategy Create()
		{
			// An empty request leaves the mandatory TServer and RoutingPoint unset.
			return new RequestReleaseStrategyData();
		} 
		/// <summary>
		/// Creates an instance of RequestReleaseStrategy with the specified parameters.
		/// </summary>
		/// <returns>A new object instance.</returns>
		public static RequestReleaseStrategy Create(
			string tServer,
			string routingPoint)
		{
			// TServer and RoutingPoint should name the same pair used when the strategy was
			// loaded; ReferenceId is set separately.
			return new RequestReleaseStrategyData(tServer,routingPoint);
		}
		#endregion			
			

		/// <summary>
		/// The name of current message.
		/// </summary>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		/// Numeric id of current message type.
		/// </summary>
		public int Id
		{
			get
			{
				// The numeric id 4 identifies strategy release on the wire.
				return MessageId;
			}
		}


#pragma warning disable 1591
		#region Constructor
		/// <summary>
		/// Hides the constructor for a concrete message. Use factory instead.
		/// </summary>
		internal RequestReleaseStrategy()
		{
		}


		#endregion
#pragma warning restore 1591

		/// <summary>
		/// Shares the factory's protocol description with the other request types.
		/// </summary>
		protected ProtocolDescription protocolDescr = Torravan.Platform.Routing.Protocols.RoutingServer.RoutingServerProtocolFactory.protocolDescription;


		/// <summary>
		/// Gets endpoint
		/// </summary>
		public virtual Endpoint Endpoint
		{ 
			get { return end_point; }

		}

		/// <summary>
		/// Gets protocol description
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get { return this.protocolDescr; }
		}

		/// <summary>
		/// Gets protocol Id
		/// </summary>
		public int ProtocolId
		{
			get { return protId; }
		}

	}
}
