/*
 * Abstract, serializable contract for the RequestWorkbinNotifications message, id 114, carrying a
 * WorkbinInfo, a ReasonInfo and an int NotifyPropertyChanges besides the common proxy client id
 * and extension. It has the same payload as RequestCancelWorkbinNotifications, id 115, plus
 * NotifyPropertyChanges. Create returns the concrete RequestWorkbinNotificationsData type.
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
	public abstract class RequestWorkbinNotifications : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants
		
		public const string MessageName = "RequestWorkbinNotifications";
		public const int    MessageId = 114;
		
		#endregion Constants
		
		/// <summary>
		/// Protected backing fields read by Endpoint and ProtocolId; they are null and zero by
		/// default.
		/// </summary>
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
		
		
		public abstract WorkbinInfo Workbin
		{
			
			get ;
			set ;
		}
		
		
		public abstract ReasonInfo Reason
		{
			
			get ;
			set ;
		}
		
		
		/// <summary>
		/// Typed as int; only the five-argument Create sets it, while the short and parameterless
		/// forms leave it to the data type.
		/// </summary>
		public abstract int NotifyPropertyChanges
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
		
		internal RequestWorkbinNotifications()
		{
		}
		
		#endregion Constructors
		#region Create methods
		
		public static RequestWorkbinNotifications Create()
		{
			return new RequestWorkbinNotificationsData();
		}
		
		public static RequestWorkbinNotifications Create(int proxyClientId, KeyValueCollection extension, WorkbinInfo workbin, ReasonInfo reason, int notifyPropertyChanges)
		{
			return new RequestWorkbinNotificationsData(proxyClientId, extension, workbin, reason, notifyPropertyChanges);
		}
		
		
		/// <summary>
		/// Same two-argument shape as the cancel request's short form; the returned type and its
		/// constants are what tell the two requests apart.
		/// </summary>
		public static RequestWorkbinNotifications Create(WorkbinInfo workbin, ReasonInfo reason)
		{
			return new RequestWorkbinNotificationsData(workbin, reason);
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
			// Uses true for both flags; the concrete type decides the text.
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
		/// Taken from the factory's static description when each instance's field initializers run.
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
			// Zero unless a derived type assigned protId, since this class does not write it.
			get { return protId; }
		}

		#endregion IProtocolDescriptionSupport Members
	}	// class RequestWorkbinNotifications
#pragma warning restore 1591
}

#pragma warning restore 1591
