using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.IO;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// Calls strategy function
	///The interface is used to execute strategy function. Strategy need explicitly allow such interface by allowExecuteFunction option.
	/// </summary>
	[Serializable]
	internal abstract class RequestExecute : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The name of current message.
		/// </summary>
		public const string MessageName = "RequestExecute";


		/// <summary>
		/// Numeric id of current message type.
		/// </summary>
		public const int MessageId = 7;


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
		/// <example>ReferenceId is an optional Property of a RequestExecute  and is of int? type (Nullable int). The following example illustrates setting ReferenceId of a RequestExecute message:
		///RequestExecute message = RequestExecute.Create();
		///message.ReferenceId=1;
		/// 
		///This example illustrates retrieving a ReferenceId from a RequestExecute message:
		/// 
		///RequestExecute message = obtainRequestExecute();
		///int value = (int) message.ReferenceId;
		/// </example>
		public abstract int ReferenceId { get; set; }

		/// <summary>
		/// Function name and its params to calls. The params are optional depending on function
		/// </summary>
		/// <example>Envelope is a mandatory Property of a RequestExecute  and is of KeyValueCollection type (A KVList Value type (KeyValueCollection)). The following example illustrates setting Envelope of a RequestExecute message:
		///RequestExecute message = RequestExecute.Create();
		///KeyValueCollection value = new KeyValueCollection();///value.Add(&quot;string&quot;, 3);///message.Envelope=value;
		/// 
		///This example illustrates retrieving a Envelope from a RequestExecute message:
		/// 
		///RequestExecute message = obtainRequestExecute();
		///KeyValueCollection value = (KeyValueCollection)message.Envelope;
		/// </example>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Envelope { get; set; }
		#endregion
		/// <summary>
		/// Attribute access via square brackets as in thisevent[&quot;PropName&quot;].
		/// </summary>
		/// <example>
		/// RequestExecute can be accessed as a collection (by typed property name). 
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
		public static RequestExecute Create()
		{
			// An empty request leaves the mandatory Envelope unset.
			return new RequestExecuteData();
		} 
		/// <summary>
		/// Creates an instance of RequestExecute with the specified parameters.
		/// </summary>
		/// <returns>A new object instance.</returns>
		public static RequestExecute Create(
			Torravan.Platform.Commons.Collections.KeyValueCollection envelope)
		{
			// The envelope carries the function name and its optional parameters in one
			// collection.
			return new RequestExecuteData(envelope);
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
				// The numeric id 7 identifies function execution on the wire.
				return MessageId;
			}
		}


#pragma warning disable 1591
		#region Constructor

		/// <summary>
		/// Hides the constructor for a concrete message. Use factory instead.
		/// </summary>
		internal RequestExecute()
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
