/*
 * Abstract, serializable contract for the RequestChangeProperties message, id 103, whose payload
 * is an interaction id, added, changed and deleted property collections, and a queue name. Create
 * returns the concrete RequestChangePropertiesData type, which implements the abstract members.
 * Name and Id come from the constants here, while Endpoint and ProtocolId read protected fields
 * that derived types may fill.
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
	public abstract class RequestChangeProperties : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants
		
		public const string MessageName = "RequestChangeProperties";
		public const int    MessageId = 103;
		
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
		
		
		public abstract KeyValueCollection AddedProperties
		{
			
			get ;
			set ;
		}
		
		
		public abstract KeyValueCollection ChangedProperties
		{
			
			get ;
			set ;
		}
		
		
		public abstract KeyValueCollection DeletedProperties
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
		/// Name-keyed access to the message's values, implemented by the concrete type; Contains
		/// below is the matching presence check.
		/// </summary>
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
		
		internal RequestChangeProperties()
		{
		}
		
		#endregion Constructors
		#region Create methods
		
		public static RequestChangeProperties Create()
		{
			return new RequestChangePropertiesData();
		}
		
		/// <summary>
		/// Full form: the three property collections are passed as separate arguments in added,
		/// changed, deleted order. Because they share a type, swapping two of them compiles without
		/// error.
		/// </summary>
		public static RequestChangeProperties Create(int proxyClientId, KeyValueCollection extension, string interactionId, KeyValueCollection addedProperties, KeyValueCollection changedProperties, KeyValueCollection deletedProperties, string queue)
		{
			return new RequestChangePropertiesData(proxyClientId, extension, interactionId, addedProperties, changedProperties, deletedProperties, queue);
		}
		
		/// <summary>
		/// Only the interaction id is supplied; every other value is left to the one-argument
		/// constructor of the data type.
		/// </summary>
		public static RequestChangeProperties Create(string interactionId)
		{
			return new RequestChangePropertiesData(interactionId);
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
			// Read-only here; returns whatever a derived type stored in end_point, and null
			// otherwise.
			get { return end_point; }
		}		
		
		#endregion IMessage Members
		#region IProtocolDescriptionSupport Members
		
		/// <summary>
		/// Each instance copies the factory's static description when its field initializers run,
		/// so reassigning that static later does not affect messages already built.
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
	}	// class RequestChangeProperties
#pragma warning restore 1591
}

#pragma warning restore 1591
