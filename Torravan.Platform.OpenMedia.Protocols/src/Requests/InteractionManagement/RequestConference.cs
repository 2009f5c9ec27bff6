/*
 * Abstract, serializable contract for the RequestConference message, id 111, carrying an
 * interaction id, agent id, place id and a VisibilityMode value. Outside code builds it only via
 * Create, which returns the concrete RequestConferenceData type. This class supplies the constant
 * Name and Id and the Endpoint and protocol accessors over protected fields.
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
	public abstract class RequestConference : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants
		
		public const string MessageName = "RequestConference";
		public const int    MessageId = 111;
		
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
		
		
		public abstract string AgentId
		{
			
			get ;
			set ;
		}
		
		
		public abstract string PlaceId
		{
			
			get ;
			set ;
		}
		
		
		public abstract VisibilityMode VisibilityMode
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
		
		/// <summary>
		/// Presence test by name, paired with the indexer; both are left to the concrete type.
		/// </summary>
		public abstract bool   Contains(string name); 
		
		public abstract string ToString(bool hide, bool truncate);
		
		#endregion Methods
		
		#region Constructors
		
		internal RequestConference()
		{
		}
		
		#endregion Constructors
		#region Create methods
		
		public static RequestConference Create()
		{
			return new RequestConferenceData();
		}
		
		/// <summary>
		/// Full form; agentId and placeId are adjacent string parameters, so passing them in the
		/// wrong order compiles without error.
		/// </summary>
		public static RequestConference Create(int proxyClientId, KeyValueCollection extension, string interactionId, string agentId, string placeId, VisibilityMode visibilityMode)
		{
			return new RequestConferenceData(proxyClientId, extension, interactionId, agentId, placeId, visibilityMode);
		}
		
		
				/// <summary>
				/// Supplies only the interaction id; agent, place and visibility are left to the
				/// data type's one-argument constructor.
				/// </summary>
				public static RequestConference Create(string interactionId)
		{
			return new RequestConferenceData(interactionId);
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

		/// <summary>
		/// Default text form calls ToString(true, true); what those flags do is decided by the
		/// concrete type.
		/// </summary>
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
			// Returns protId unchanged; since this class never writes it, the result is zero
			// unless a derived type assigned it.
			get { return protId; }
		}

		#endregion IProtocolDescriptionSupport Members
	}	// class RequestConference
#pragma warning restore 1591
}

#pragma warning restore 1591
