using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.IO;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// Loads a strategy or (re)loads a strategy.
	///		If a server is asked to (re)create a strategy, it will first destroy the old one. The reference id param is applicable to this message.
	///Strategy loading process may fail if a network resource is unavailable or the script published on the server is invalid.
	///The server may deny the request as a duplicated one, if a request to load at the same tServer and RP is already in progress.
	///If request is rejected by the server for certain reasons, the server may supply additional diagnostic information in attributes
	///  attrReason for attached data area.
	///In a hot-standby configuration, each newly created strategy join its TServer and server subtending TServer. Once joined, the strategy receives all events from a connected TServer.
	/// </summary>
	[Serializable]
	public abstract class RequestLoadStrategy : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The name of current message.
		/// </summary>
		public const string MessageName = "RequestLoadStrategy";


		/// <summary>
		/// Numeric id of current message type.
		/// </summary>
		public const int MessageId = 3;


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
		/// <example>ReferenceId is an optional Property of a RequestLoadStrategy  and is of int? type (Nullable int). The following example illustrates setting ReferenceId of a RequestLoadStrategy message:
		///RequestLoadStrategy message = RequestLoadStrategy.Create();
		///message.ReferenceId=1;
		/// 
		///This example illustrates retrieving a ReferenceId from a RequestLoadStrategy message:
		/// 
		///RequestLoadStrategy message = obtainRequestLoadStrategy();
		///int value = (int) message.ReferenceId;
		/// </example>
		public abstract int ReferenceId { get; set; }

		/// <summary>
		/// The switch to load.
		/// </summary>
		/// <example>TServer is a mandatory Property of a RequestLoadStrategy  and is of string type (string by default). The following example illustrates setting TServer of a RequestLoadStrategy message:
		///RequestLoadStrategy message = RequestLoadStrategy.Create();
		///message.TServer="8005557215";
		/// 
		///This example illustrates retrieving a TServer from a RequestLoadStrategy message:
		/// 
		///RequestLoadStrategy message = obtainRequestLoadStrategy();
		///string value = (string)message.TServer;
		/// </example>
		public abstract string TServer { get; set; }

		/// <summary>
		/// Routing point dn to load the strategy at.
		/// </summary>
		/// <example>RoutingPoint is a mandatory Property of a RequestLoadStrategy  and is of string type (string by default). The following example illustrates setting RoutingPoint of a RequestLoadStrategy message:
		///RequestLoadStrategy message = RequestLoadStrategy.Create();
		///message.RoutingPoint="8005557215";
		/// 
		///This example illustrates retrieving a RoutingPoint from a RequestLoadStrategy message:
		/// 
		///RequestLoadStrategy message = obtainRequestLoadStrategy();
		///string value = (string)message.RoutingPoint;
		/// </example>
		public abstract string RoutingPoint { get; set; }

		/// <summary>
		/// Application map name or services name. Usually name of xml file with script.
		/// </summary>
		/// <example>Path is an optional Property of a RequestLoadStrategy  and is of string type (string by default). The following example illustrates setting Path of a RequestLoadStrategy message:
		///RequestLoadStrategy message = RequestLoadStrategy.Create();
		///message.Path="8005557215";
		/// 
		///This example illustrates retrieving a Path from a RequestLoadStrategy message:
		/// 
		///RequestLoadStrategy message = obtainRequestLoadStrategy();
		///string value = (string)message.Path;
		/// </example>
		public abstract string Path { get; set; }

		/// <summary>
		/// Name of the script object in the path map. If empty then script with name "Main" will loaded
		/// </summary>
		/// <example>Strategy is an optional Property of a RequestLoadStrategy  and is of string type (string by default). The following example illustrates setting Strategy of a RequestLoadStrategy message:
		///RequestLoadStrategy message = RequestLoadStrategy.Create();
		///message.Strategy="8005557215";
		/// 
		///This example illustrates retrieving a Strategy from a RequestLoadStrategy message:
		/// 
		///RequestLoadStrategy message = obtainRequestLoadStrategy();
		///string value = (string)message.Strategy;
		/// </example>
		public abstract string Strategy { get; set; }
		#endregion
		/// <summary>
		/// Attribute access via square brackets as in thisevent[&quot;PropName&quot;].
		/// </summary>
		/// <example>
		/// RequestLoadStrategy can be accessed as a collection (by typed property name). 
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
		public static RequestLoadStrategy Create()
		{
			// An empty request leaves TServer and RoutingPoint unset, and both are mandatory
			// before sending.
			return new RequestLoadStrategyData();
		} 
		/// <summary>
		/// Creates an instance of RequestLoadStrategy with the specified parameters.
		/// </summary>
		/// <returns>A new object instance.</returns>
		public static RequestLoadStrategy Create(
			string tServer,
			string routingPoint,
			string path,
			string strategy)
		{
			// ReferenceId is not part of this overload and must be set separately when it is
			// needed.
			return new RequestLoadStrategyData(tServer,routingPoint,path,strategy);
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
				// The numeric id 3 identifies strategy loading on the wire.
				return MessageId;
			}
		}


#pragma warning disable 1591
		#region Constructor
		/// <summary>
		/// Hides the constructor for a concrete message. Use factory instead.
		/// </summary>
		internal RequestLoadStrategy()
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
