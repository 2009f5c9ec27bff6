/*
 * Defines the abstract registered event of the outbound server protocol, carrying only a reference
 * id and a dial mode. The static Create methods return an EventRegisteredData object, and the
 * generic members report the constant name and id along with protected endpoint, description and
 * protocol id fields.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Events
{
	using System;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
	using Torravan.Platform.Commons.Collections;

	/// <summary>
	/// The class is internal, so code outside this assembly cannot reach it despite its public
	/// constants and factories.
	/// </summary>
	[Serializable]
	internal abstract class EventRegistered : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Public constants

		public const string MessageName = "EventRegistered";
		public const int MessageId = 18;
		#endregion

		#region Protected members

		protected Endpoint end_point = null;
		protected int protId;
		#endregion

		#region Public properties

		public abstract int ReferenceId { set; get; }		
		public abstract DialMode DialMode { set; get; }		
		/// <summary>
		/// Name-keyed field access, implemented by the subclass.
		/// </summary>
		public abstract object this[string name] { set; get; }		
		#endregion

		#region Abstract methods
		
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);
		#endregion
	
		#region Protocol support

		protected ProtocolDescription protocolDescr = OutboundServerProtocolFactory.protocolDescription;

		internal EventRegistered() { }
	
		public static EventRegistered Create()
		{
			return new EventRegisteredData();
		}

		/// <summary>
		/// Only the dial mode is taken, and ReferenceId is set afterwards through its property.
		/// </summary>
		public static EventRegistered Create(DialMode dialMode)
		{
			return new EventRegisteredData(dialMode);
		}

		#endregion
	
		#region Generic part
	
		public string Name
		{
			get { return MessageName; } 
		}

		public int Id
		{
			get { return MessageId; }
		}

		/// <summary>
		/// Passes true for both hide and truncate to the abstract overload.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		/// <summary>
		/// Returns null unless a subclass assigns the field or overrides this virtual property.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}
	
		public int ProtocolId
		{
			get { return protId; }
		}
		#endregion
	} 
} 
