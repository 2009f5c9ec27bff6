using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	/// <version>8.1.0</version>
	[Serializable]
	abstract public class RequestApplyTreatment : AbstractMessageBase,
		IMessage,
		// do not remove used to ensure protocol is available
		IProtocolDescriptionSupport
	// do not remove used to ensure protocol is available
	{
		#region Public constants
		/// <summary>
		/// RequestApplyTreatment name ('RequestApplyTreatment').
		/// </summary>
		public const String MessageName = "RequestApplyTreatment";

		/// <summary>
		/// RequestApplyTreatment ID (113).
		/// </summary>
		public const int MessageId = 0x0071;

		#endregion

		#region Protected data
		/// <summary>
		/// Endpoint
		/// </summary>
		protected Endpoint end_point = null;

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int protId;

		#endregion

		#region Public properties

		/// <summary>
		/// Get or Set property for ReferenceID.
		/// </summary>
		abstract public int ReferenceID { get; set; }

		/// <summary>
		/// Get or Set property for ThisDN.
		/// </summary>
		abstract public String ThisDN { get; set; }

		/// <summary>
		/// Get or Set property for ConnID.
		/// </summary>
		abstract public ConnectionId ConnID { get; set; }

		/// <summary>
		/// Get or Set property for TreatmentType.
		/// </summary>
		abstract public TreatmentType TreatmentType { get; set; }

		/// <summary>
		/// Get or Set property for TreatmentParameters.
		/// </summary>
		abstract public KeyValueCollection TreatmentParameters { get; set; }

		/// <summary>
		/// Get or Set property for Extensions.
		/// </summary>
		abstract public KeyValueCollection Extensions { get; set; }

		/// <summary>
		/// Get or Set property for Reasons.
		/// </summary>
		abstract public KeyValueCollection Reasons { get; set; }

		/// <summary>
		/// Indexed accessor access to all message properties.
		/// </summary>
		abstract public object this[string name] { get; set; }

		#endregion
		
		#region Public methods

		/// <summary>
		/// Determine if a message property is present in this message.
		/// </summary>
		/// <param name="name">Name of the message property.</param>
		/// <returns>true if found, false otherwise.</returns>
		abstract public bool Contains(string name);

		/// <summary>
		/// Gets message content as formatted string.
		/// </summary>
		/// <param name="hide">Hide sensitive values.</param>
		/// <param name="truncate">Truncate long values.</param>
		/// <returns>The content of this message.</returns>
		abstract public String ToString(bool hide, bool truncate);

		#endregion
		
		#region Public methodsToString methodsCreate methods

		///<summary>
		/// Protocol Description
		///</summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		///<summary>
		/// Constructor 
		///</summary>
		internal RequestApplyTreatment()
		{
		}


		/// <summary>
		/// Factory method to create a new instance of <c>RequestApplyTreatment</c> message.
		/// </summary>
		/// <return>The constructed message with all parameters left empty. </return>
		static public RequestApplyTreatment Create()
		{
			// Returns the concrete RequestApplyTreatmentData, with ThisDN, ConnID and
			// TreatmentType all unset.
			return new RequestApplyTreatmentData();
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with data.
		/// </summary>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="connID">ConnID</param>
		/// <param name="treatmentType">TreatmentType</param>
		/// <param name="treatmentParameters">TreatmentParameters</param>
		/// <param name="extensions">Extensions</param>
		/// <param name="reasons">Reasons</param>
		/// <return>The constructed message.</return>
		static public RequestApplyTreatment Create(String thisDN, ConnectionId connID, TreatmentType treatmentType, KeyValueCollection treatmentParameters, KeyValueCollection extensions, KeyValueCollection reasons)
		{
			// The parameter order here puts extensions before reasons, unlike most other requests.
			// Swapping the two arguments is not caught by the compiler, because both are
			// KeyValueCollection.
			return new RequestApplyTreatmentData(thisDN, connID, treatmentType, treatmentParameters, extensions, reasons);
		}

		/// <summary>
		/// Factory method to create a new message instance and fills it with mandatory parameters.
		/// </summary>
		/// <param name="thisDN">ThisDN</param>
		/// <param name="connID">ConnID</param>
		/// <param name="treatmentType">TreatmentType</param>
		/// <return>The constructed message.</return>
		static public RequestApplyTreatment Create(String thisDN, ConnectionId connID, TreatmentType treatmentType)
		{
			// Fills ThisDN, ConnID and TreatmentType. TreatmentParameters, Extensions and Reasons
			// remain unset.
			return new RequestApplyTreatmentData(thisDN, connID, treatmentType);
		}
	
		/// <summary>
		/// Name of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public String Name
		{
			// Returns the constant name, which is independent of the instance.
			get{ return MessageName; }
		}

		/// <summary>
		/// Id of this message.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public int	Id
		{
			// Returns MessageId, which is 0x0071, or 113 in decimal.
			get{ return MessageId; }
		}

		/// <summary>
		/// Gets message content as formatted string.
		/// </summary>
		/// <returns>The complete content of this message.</returns>
		public override String ToString()
		{
			// Uses hide=true and truncate=true by default, so output masks sensitive values and
			// shortens long ones.
			return ToString(true, true);
		}

		#endregion

		#region Public methods to implement interface IMessage

		/// <summary>
		/// Endpoint is a custom notion that helps to identify where do they come from and where they go.<br/>
		/// Upon receipt of any message, this field should be populated with the endpoint that identifies the source.<br/>
		/// Before sending any event, this field should be populated with the endpoint(s) that represent the destinations.
		/// If the destination is not assigned, the message is an <c>event</c>.
		/// If the destination is assigned, the message is a <c>request</c>.
		/// </summary>
		/// <value>This is a read-only property.</value>
		public virtual Endpoint Endpoint
		{
			// Returns end_point, which is null unless a subclass sets it.
			get{ return end_point; }
		}

		///<summary>
		/// Retrieves the protocol description.
		///</summary>
		///<value>Protocol Description</value>
		public ProtocolDescription ProtocolDescription
		{
			// Returns the protocol description shared from TServerProtocolFactory.
			get { return protocolDescr; }
		}

		///<summary>
		/// Retrieves the protocol ID.
		///</summary>
		///<value>Protocol Id</value>
		public int ProtocolId
		{
			// protId is never assigned here, so this returns 0 unless a subclass sets it.
			get { return protId; }
		}
		#endregion

	} // RequestApplyTreatment

} // Torravan.Platform.Voice.Protocols.TServer.Requests.Party
