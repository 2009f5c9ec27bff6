using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using System.IO;

namespace Torravan.Platform.Routing.Protocols.RoutingServer
{
	/// <summary>
	/// General purpose key-value context/event. Keys can have different types
	/// </summary>
	[Serializable]
	public abstract class OperationContext : AbstractMessageBase, IComplexClass
	{
		/// <summary>
		/// The name of the current message.
		/// </summary>
		public const string MessageName = "OperationContext";


		#region properties
		/// <summary>
		/// Type of the call.
		/// </summary>
		/// <example>CallType is an optional property of a OperationContext  and is of CallType? type (Nullable CallType). The following example illustrates setting CallType of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///message.CallType=7;
		/// 
		///This example illustrates retrieving a CallType from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///CallType value = (CallType)message.CallType;
		/// </example> 
		public abstract CallType CallType { get; set; }

		/// <summary>
		/// The routing queue that the call is being processed. for CallThisQueue.
		/// </summary>
		/// <example>ThisQueue is an optional property of a OperationContext  and is of string? type (Nullable string). The following example illustrates setting ThisQueue of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///message.ThisQueue="8005557215";
		/// 
		///This example illustrates retrieving a ThisQueue from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///string value = (string)message.ThisQueue;
		/// </example> 
		public abstract string ThisQueue { get; set; }

		/// <summary>
		/// The location that the call is coming from.
		/// The sme as CED by default in routing strategy and Media server Reporting
		/// </summary>
		/// <example>ThisLocation is an optional property of a OperationContext  and is of string? type (Nullable string). The following example illustrates setting ThisLocation of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///message.ThisLocation="8005557215";
		/// 
		///This example illustrates retrieving a ThisLocation from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///string value = (string)message.ThisLocation;
		/// </example> 
		public abstract string ThisLocation { get; set; }

		/// <summary>
		/// Other directory number
		/// </summary>
		/// <example>OtherDN is an optional property of a OperationContext  and is of string? type (Nullable string). The following example illustrates setting OtherDN of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///message.OtherDN="John Doe";
		/// 
		///This example illustrates retrieving a OtherDN from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///string value = (string)message.OtherDN;
		/// </example> 
		public abstract string OtherDN { get; set; }

		/// <summary>
		/// ANI telephony attribute
		/// </summary>
		/// <example>ANI is an optional property of a OperationContext  and is of string? type (Nullable string). The following example illustrates setting ANI of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///message.ANI="8005557215";
		/// 
		///This example illustrates retrieving a ANI from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///string value = (string)message.ANI;
		/// </example> 
		public abstract string ANI { get; set; }

		/// <summary>
		/// DNIS telephony attribute
		/// </summary>
		/// <example>DNIS is an optional property of a OperationContext  and is of string? type (Nullable string). The following example illustrates setting DNIS of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///message.DNIS="8005557215";
		/// 
		///This example illustrates retrieving a DNIS from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///string value = (string)message.DNIS;
		/// </example> 
		public abstract string DNIS { get; set; }

		/// <summary>
		/// CED telephony attribute
		/// </summary>
		public abstract string CED { get; set; }

		/// <summary>
		/// The Media type
		/// </summary>
		/// <example>MediaType is an optional property of a OperationContext  and is of string? type (Nullable string). The following example illustrates setting MediaType of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///message.MediaType="8005557215";
		/// 
		///This example illustrates retrieving a MediaType from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///string value = (string)message.MediaType;
		/// </example> 
		public abstract string MediaType { get; set; }

		/// <summary>
		/// User data pairs
		/// </summary>
		/// <example>UserData is an optional property of a OperationContext  and is of KeyValueCollection? type (A KVList Value type (Nullable KeyValueCollection)). The following example illustrates setting UserData of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///KeyValueCollection value = new KeyValueCollection();///value.Add(&quot;string&quot;, 3);///message.UserData=value;
		/// 
		///This example illustrates retrieving a UserData from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///KeyValueCollection value = (KeyValueCollection)message.UserData;
		/// </example> 
		public abstract KeyValueCollection UserData { get; set; }

		/// <summary>
		/// Key-value pairs extensions area
		/// </summary>
		/// <example>Extensions is an optional property of a OperationContext  and is of KeyValueCollection? type (A KVList Value type (Nullable KeyValueCollection)). The following example illustrates setting Extensions of a OperationContext message:
		///OperationContext message = OperationContext.Create();
		///KeyValueCollection value = new KeyValueCollection();///value.Add(&quot;string&quot;, 3);///message.Extensions=value;
		/// 
		///This example illustrates retrieving a Extensions from a OperationContext message:
		/// 
		///OperationContext message = obtainOperationContext();
		///KeyValueCollection value = (KeyValueCollection)message.Extensions;
		/// </example> 
		public abstract KeyValueCollection Extensions { get; set; }
		#endregion
		/// <summary>
		/// Attribute access via square brackets as in ctx[&quot;PropName&quot;].
		/// </summary>
		/// <example>
		/// Call Context can be accessed as a collection (by typed property name). 
		/// </example> 
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Checks if property exists
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <returns>if property exists in the collection returns true, otherwise it returns false. </returns>
		public abstract bool Contains(string name);

		#region static constructors
		/// <summary>
		/// Creates an empty message (with no mandatory parameters).
		/// </summary>
		/// <returns>A new object instance.</returns>
		public static OperationContext Create()
		{
			// Gives a context with no properties set; the codecs fill only what is present in the
			// input.
			return new OperationContextData();
		} 
		/// <summary>
		/// Creates an instance of OperationContext with the specified parameters.
		/// </summary>
		/// <returns>A new object instance.</returns>
		public static OperationContext Create(
			CallType callType,
			string thisQueue,
			string thisLocation,
			string otherDN,
			string aNI,
			string dNIS,
			string cED,
			string mediaType,
			Torravan.Platform.Commons.Collections.KeyValueCollection userData,
			Torravan.Platform.Commons.Collections.KeyValueCollection extensions)
		{
			// Arguments are in the order callType, thisQueue, thisLocation, otherDN, ANI, DNIS,
			// CED, mediaType, userData, extensions, which differs from the codec's key order, so
			// take care when passing them by position.
			return new OperationContextData(callType,thisQueue,thisLocation,otherDN,aNI,dNIS,cED,mediaType,userData,extensions);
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
		/// Gets the string representation of this instance.
		/// </summary>
		/// <returns>The message string representation.</returns>
		public override string ToString()
		{
			// By default personal info is hidden and large values are truncated, so ToString
			// output is suitable for logs.
			return ToString(true, true);
		}

		/// <summary>
		/// The message string representation.
		/// </summary>
		/// <param name="hide">Hide personal info or not in the log.</param>
		/// <param name="truncate">convert to xml or cut lob.</param>
		/// <returns>The string representation.</returns>
		public abstract string ToString(bool hide, bool truncate);


		#region Constructor
		/// <summary>
		/// Hides the constructor for a concrete message. Use the factory instead.
		/// </summary>
		internal OperationContext()
		{
		}
		#endregion
	}
}
