/*
 * Abstract, serializable contract for the RequestPull message, id 108, carrying a view id, a
 * pull-parameter collection, a count, a tenant id, an initial in-focus flag, an int IgnoreHold
 * value and a ReasonInfo. Its Create overloads return the concrete RequestPullData type. The
 * members implemented here only expose the constants and protected fields.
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
	public abstract class RequestPull : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants
		
		public const string MessageName = "RequestPull";
		public const int    MessageId = 108;
		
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
		
		
		public abstract string ViewId
		{
			
			get ;
			set ;
		}
		
		
		public abstract KeyValueCollection PullParameters
		{
			
			get ;
			set ;
		}
		
		
		public abstract int Count
		{
			
			get ;
			set ;
		}
		
		
		public abstract int TenantId
		{
			
			get ;
			set ;
		}
		
		
		public abstract bool InitialInFocusState
		{
			
			get ;
			set ;
		}
		
		
		/// <summary>
		/// Typed as int rather than bool, unlike InitialInFocusState; only the current full Create
		/// overload sets it, and the other forms leave it to the data type.
		/// </summary>
		public abstract int IgnoreHold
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
		
		internal RequestPull()
		{
		}
		
		#endregion Constructors
		#region Create methods
		
		public static RequestPull Create()
		{
			return new RequestPullData();
		}
		/// <summary>
		/// Obsolete form lacking ignoreHold; its attribute raises a compiler warning, not an error.
		/// </summary>
		[System.Obsolete("use other create methods")]
		public static RequestPull Create(int proxyClientId, KeyValueCollection extension, string viewId, KeyValueCollection pullParameters, int count, int tenantId, bool initialInFocusState, ReasonInfo reason)
		{
			return new RequestPullData(proxyClientId, extension, viewId, pullParameters, count, tenantId, initialInFocusState, reason);
		}
		
		/// <summary>
		/// Short form with view id and reason only; count, tenant id and the other values are left
		/// to the data type's two-argument constructor.
		/// </summary>
		public static RequestPull Create(string viewId, ReasonInfo reason)
		{
			return new RequestPullData(viewId, reason);
		}
		
		/// <summary>
		/// Current full form: the obsolete one with ignoreHold added before reason. count and
		/// tenantId are adjacent int arguments, so swapping them compiles without error.
		/// </summary>
		public static RequestPull Create(int proxyClientId, KeyValueCollection extension, string viewId, KeyValueCollection pullParameters, int count, int tenantId, bool initialInFocusState, int ignoreHold, ReasonInfo reason)
		{
			return new RequestPullData(proxyClientId, extension, viewId, pullParameters, count, tenantId, initialInFocusState, ignoreHold, reason);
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
		/// Set per instance from the factory's static value as the object is constructed.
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
			// Reads protId, which nothing in this class assigns, so the result is zero unless a
			// derived type stored a value.
			get { return protId; }
		}

		#endregion IProtocolDescriptionSupport Members
	}	// class RequestPull
#pragma warning restore 1591
}

#pragma warning restore 1591
