using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// Request unregisters the client from the server Unregistering client
	///The client may be used by an application to release resources which are associated with the specified client. It may need to renew the ID by the server.
	/// </summary>
	[Serializable]
	internal abstract class RequestUnregisterClient : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The name of current message.
		/// </summary>
		public const string MessageName = "RequestUnregisterClient";


		/// <summary>
		/// Numeric id of current message type.
		/// </summary>
		public const int MessageId = 2;


		/// <summary>
		/// Set only through the subclass or the channel, since the Endpoint getter is read-only
		/// here.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;


		/// <summary>
		/// Attribute access via square brackets as in thisevent[&quot;PropName&quot;].
		/// </summary>
		/// <example>
		/// RequestUnregisterClient can be accessed as a collection (by typed property name). 
		/// </example>
		public abstract object  this[string name] { get; set; }

		/// <summary>
		/// Checks if property exists
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <returns>if property exists in the collection returns true, otherwise it returns false.</returns>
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
		public static RequestUnregisterClient Create()
		{
			// This request has no properties, so the empty form is the only factory.
			return new RequestUnregisterClientData();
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
				// The numeric id 2 identifies unregistration on the wire and must not clash with
				// the other request ids.
				return MessageId;
			}
		}


#pragma warning disable 1591
		#region Constructor

		/// <summary>
		/// Hides the constructor for a concrete message. Use factory instead.
		/// </summary>
		internal RequestUnregisterClient()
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
