/*
 * Abstract, serializable contract for the RequestPlaceInQueue message, id 105, carrying an
 * interaction id, a queue name, a Hold flag and a ReasonInfo, plus three property collections
 * marked obsolete. Every Create overload returns the concrete RequestPlaceInQueueData type. Two of
 * them are marked obsolete; they differ from the current full form only in taking the old property
 * collections or in lacking hold.
 */
using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

#pragma warning disable 1591

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
#pragma warning disable 1591

	[Serializable]
	public abstract class RequestPlaceInQueue : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants
		
		public const string MessageName = "RequestPlaceInQueue";
		public const int    MessageId = 105;
		
		#endregion Constants
		
		protected Endpoint    end_point;
		protected int         protId;

		#region Properties

		public abstract int ReferenceId
		{
			
			get ;
			set ;
		}
		
		
		public abstract int ProxyClientId
		{
			
			get ;
			set ;
		}
		
		
		public abstract KeyValueCollection Extension
		{
			
			get ;
			set ;
		}
		
		
		public abstract string InteractionId
		{
			
			get ;
			set ;
		}
		
		
		public abstract string Queue
		{
			
			get ;
			set ;
		}
		
		
		/// <summary>
		/// Marked obsolete without the error flag, so reading or writing it still compiles but
		/// raises a compiler warning; the same applies to ChangedProperties and DeletedProperties
		/// below.
		/// </summary>
		[System.Obsolete("Obsolete. Can be removed in future versions")]
		public abstract KeyValueCollection AddedProperties
		{
			
			get ;
			set ;
		}
		
		
		[System.Obsolete("Obsolete. Can be removed in future versions")]
		public abstract KeyValueCollection ChangedProperties
		{
			
			get ;
			set ;
		}
		
		
		[System.Obsolete("Obsolete. Can be removed in future versions")]
		public abstract KeyValueCollection DeletedProperties
		{
			
			get ;
			set ;
		}
		
		
		/// <summary>
		/// Only the current full Create overload carries Hold; the obsolete five-argument form and
		/// the short form do not take it, leaving it to the data type.
		/// </summary>
		public abstract bool Hold
		{
			
			get ;
			set ;
		}
		
		
		public abstract ReasonInfo Reason
		{
			
			get ;
			set ;
		}
		
		
		public abstract object this[string name]
		{
			get; 
			set; 
		}
		
		#endregion Properties
		
		#region Methods
		
		public abstract bool   Contains(string name); 
		
		public abstract string ToString(bool hide, bool truncate);
		
		#endregion Methods
		
		#region Constructors
		
		internal RequestPlaceInQueue()
		{
		}
		
		#endregion Constructors
		#region Create methods
		
		public static RequestPlaceInQueue Create()
		{
			return new RequestPlaceInQueueData();
		}
		/// <summary>
		/// Kept for the old property-collection payload; its Obsolete attribute is a warning, not
		/// an error, so existing callers still build.
		/// </summary>
		[System.Obsolete("use other create methods. (Obsolete since 8.0.0)")]		
		public static RequestPlaceInQueue Create(int proxyClientId, KeyValueCollection extension, string interactionId, string queue, KeyValueCollection addedProperties, KeyValueCollection changedProperties, KeyValueCollection deletedProperties, ReasonInfo reason)
		{
			return new RequestPlaceInQueueData(proxyClientId, extension, interactionId, queue, addedProperties, changedProperties, deletedProperties, reason);
		}
		/// <summary>
		/// Same as the current full form minus hold; overload resolution keeps them apart by
		/// argument count, five versus six.
		/// </summary>
		[System.Obsolete("use other create methods. (Obsolete since 8.0.1)")]		
		public static RequestPlaceInQueue Create(int proxyClientId, KeyValueCollection extension, string interactionId, string queue, ReasonInfo reason)
		{
			return new RequestPlaceInQueueData(proxyClientId, extension, interactionId, queue, reason);
		}
		
		public static RequestPlaceInQueue Create(int proxyClientId, KeyValueCollection extension, string interactionId, string queue, bool hold, ReasonInfo reason)
		{
			return new RequestPlaceInQueueData(proxyClientId, extension, interactionId, queue, hold, reason);
		}
		
		/// <summary>
		/// Short form for interaction id, queue and reason; proxy client id, extension and hold are
		/// left to the data type's three-argument constructor.
		/// </summary>
		public static RequestPlaceInQueue Create(string interactionId, string queue, ReasonInfo reason)
		{
			return new RequestPlaceInQueueData(interactionId, queue, reason);
		}
		#endregion Create methods
		#region IMessage Members
		
		public string Name
		{
			get { return MessageName; }
		}

		public int Id
		{
			get { return MessageId; }
		}

		public override string ToString()
		{
			return ToString(true, true);
		}
		/// <summary>
		/// Endpoint to that this message was sent or will be sent.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}		
		
		#endregion IMessage Members
		#region IProtocolDescriptionSupport Members
		
		/// <summary>
		/// Captured from the factory's static description when each instance is built.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
		
		/// <summary>
		/// Get the protocol description.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}
		
		/// <summary>
		/// Get the protocol Id.
		/// </summary>
		public int ProtocolId
		{
			get { return protId; }
		}

		#endregion IProtocolDescriptionSupport Members
	}	// class RequestPlaceInQueue
#pragma warning restore 1591
}

#pragma warning restore 1591
