/*
 * Abstract, serializable contract for the RequestPlaceInWorkbin message, id 106, carrying an
 * interaction id, a Hold flag, a WorkbinInfo and a ReasonInfo, plus three property collections
 * marked obsolete. It parallels RequestPlaceInQueue, with a WorkbinInfo in place of the queue
 * name. Its Create overloads return the concrete RequestPlaceInWorkbinData type.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

#pragma warning disable 1591

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
#pragma warning disable 1591

	[Serializable]
	public abstract class RequestPlaceInWorkbin : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants
		
		public const string MessageName = "RequestPlaceInWorkbin";
		public const int    MessageId = 106;
		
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
		
		
		public abstract bool Hold
		{
			
			get ;
			set ;
		}
		
		
		public abstract WorkbinInfo Workbin
		{
			
			get ;
			set ;
		}
		
		
		/// <summary>
		/// Obsolete as a warning only; code using this or the two collections below still compiles,
		/// with a warning at each use.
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
		
		internal RequestPlaceInWorkbin()
		{
		}
		
		#endregion Constructors
		#region Create methods
		
		public static RequestPlaceInWorkbin Create()
		{
			return new RequestPlaceInWorkbinData();
		}
		/// <summary>
		/// Eight-argument form for the old payload with added, changed and deleted collections,
		/// retained behind a compiler warning.
		/// </summary>
		[System.Obsolete("use other create methods. (Obsolete since 8.0.0)")]		
		public static RequestPlaceInWorkbin Create(int proxyClientId, KeyValueCollection extension, string interactionId, WorkbinInfo workbin, KeyValueCollection addedProperties, KeyValueCollection changedProperties, KeyValueCollection deletedProperties, ReasonInfo reason)
		{
			return new RequestPlaceInWorkbinData(proxyClientId, extension, interactionId, workbin, addedProperties, changedProperties, deletedProperties, reason);
		}
		/// <summary>
		/// Differs from the current full form only by lacking hold; the argument counts, five and
		/// six, keep the overloads distinct.
		/// </summary>
		[System.Obsolete("use other create methods. (Obsolete since 8.0.1)")]		
		public static RequestPlaceInWorkbin Create(int proxyClientId, KeyValueCollection extension, string interactionId, WorkbinInfo workbin, ReasonInfo reason)
		{
			return new RequestPlaceInWorkbinData(proxyClientId, extension, interactionId, workbin, reason);
		}
		
		/// <summary>
		/// Unlike RequestPlaceInQueue, this factory takes hold before workbin rather than after the
		/// destination, so argument order differs between the two sibling factories.
		/// </summary>
		public static RequestPlaceInWorkbin Create(int proxyClientId, KeyValueCollection extension, string interactionId, bool hold, WorkbinInfo workbin, ReasonInfo reason)
		{
			return new RequestPlaceInWorkbinData(proxyClientId, extension, interactionId, hold, workbin, reason);
		}
		
		/// <summary>
		/// Three-argument short form; proxy client id, extension and hold are left to the data
		/// type's matching constructor.
		/// </summary>
		public static RequestPlaceInWorkbin Create(string interactionId, WorkbinInfo workbin, ReasonInfo reason)
		{
			return new RequestPlaceInWorkbinData(interactionId, workbin, reason);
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
			// Delegates with both flags true, so the concrete type alone decides what the default
			// text contains.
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
			// Returns protId, which this class declares but never writes, so the result is zero
			// unless a derived type set it.
			get { return protId; }
		}

		#endregion IProtocolDescriptionSupport Members
	}	// class RequestPlaceInWorkbin
#pragma warning restore 1591
}

#pragma warning restore 1591
