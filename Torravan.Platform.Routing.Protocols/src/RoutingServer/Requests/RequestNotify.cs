using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.IO;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// Stops notification on occurred events. Using 
	///&lt;a href=&quot;RequestNotify.htm&quot; class=&quot;xref&quot;&gt;RequestNotify&lt;/a&gt; request 
	///without defined ReferenceID stops all emails notifications.
	///Client may stop individual notifications by using 
	///&lt;a href=&quot;RequestNotify.htm&quot; class=&quot;xref&quot;&gt;RequestNotify&lt;/a&gt; request 
	///with ReferenceID. 
	/// </summary>
	[Serializable]
	public abstract class RequestNotify : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The name of current message.
		/// </summary>
		public const string MessageName = "RequestNotify";


		/// <summary>
		/// Numeric id of current message type.
		/// </summary>
		public const int MessageId = 5;


		/// <summary>
		/// Filled in by the channel after sending; not part of the encoded request.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;

		#region Properties
		/// <summary>
		/// Identifies the corresponding notification.
		/// </summary>
		/// <example>ReferenceId is an optional Property of a RequestNotify  and is of int? type (Nullable int). The following example illustrates setting ReferenceId of a RequestNotify message:
		///RequestNotify message = RequestNotify.Create();
		///message.ReferenceId=1;
		/// 
		///This example illustrates retrieving a ReferenceId from a RequestNotify message:
		/// 
		///RequestNotify message = obtainRequestNotify();
		///int value = (int) message.ReferenceId;
		/// </example>
		public abstract int ReferenceId { get; set; }
		#endregion
		/// <summary>
		/// Attribute access via square brackets as in thisevent[&quot;PropName&quot;].
		/// </summary>
		/// <example>
		/// RequestNotify can be accessed as a collection (by typed property name). 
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
		public static RequestNotify Create()
		{
			// The only factory; leaving ReferenceId unset is what the summary describes as
			// stopping all notifications.
			return new RequestNotifyData();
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
				// The numeric id 5 identifies notification requests on the wire.
				return MessageId;
			}
		}


#pragma warning disable 1591
		#region Constructor
		/// <summary>
		/// Hides the constructor for a concrete message. Use factory instead.
		/// </summary>
		internal RequestNotify()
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
