/*
 * Maps email messages onto the generic external-service protocol. Send wraps each AbstractMessage
 * with ToEsp into a Request3rdServer whose Request holds Version, AppName, AppType, Service,
 * Method and Parameters. Incoming messages go through ProcessEvent and FromEsp, which rebuild a
 * typed message from an Event3rdServerResponse or Event3rdServerFault. Parameters pass through
 * EspEmailCustomMarshalManager in both directions, so attachments are reshaped for the wire. The
 * message reference is carried between the original and converted messages, and
 * EspEmailAsyncRequestResult sends replies through the same ProcessEvent path.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.EspEmail.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.OpenMedia.Protocols.ExternalService;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;
using Torravan.Platform.Commons.Threading;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// EspEmailProtocol description.
	/// </summary>
	[ProtocolDescription( "WebMedia", "EspEmail" )]
	public sealed class EspEmailProtocol : ExternalServiceProtocol , IEspEmailProtocolHandshakeOptions
	{
		/// <summary>
		/// Sent in every request as "Version".
		/// </summary>
		private const string version = "1.0";
		private const string EmailService = "Email";

		/// <summary>
		/// A <see cref="ProtocolDescription"/> for this channel or protocol.
		/// </summary>
		public static readonly ProtocolDescription Description =
			new ProtocolDescription( "WebMedia", "EspEmail" );

		/// <summary>
		/// An empty or null name leaves "AppName" out of the request.
		/// </summary>
		private String clientName = "";
		/// <summary>
		/// Sent as "AppType" unless set to null.
		/// </summary>
		private String clientType = "E-Mail Server Java";


		private EspEmailFactory eeFactory=new EspEmailFactory();

		private EspEmailCustomMarshalManager customMarshaling=new EspEmailCustomMarshalManager();


		/// <summary>
		/// Maps a message name with its Request/Event prefix removed to the "Service" value. Names
		/// not listed here give a null Service.
		/// </summary>
		private static readonly Hashtable services; 
		static EspEmailProtocol()
		{
			services = new Hashtable();
			services["CreateWebEmailIn"] = EmailService;
		}



		/// <summary>
		/// Initializes a new protocol with specified endpoint.
		/// </summary>
		/// <param name="settings"> The value of settings.</param>
		public EspEmailProtocol(Endpoint settings):base(settings)
		{
		}

		/// <summary>
		/// Obtains description for the current channel's protocol
		/// </summary>
		/// <returns>Protocoldescription</returns>
		[ System.Obsolete( "Obsolete. Use ProtocolDescription property." ) ]
		public static ProtocolDescription GetProtocolDescription() { return Description; }

		/// <summary>
		/// Obtains current protocol description.
		/// </summary>
		override public ProtocolDescription ProtocolDescription {get {return Description;}}

		/// <summary>
		/// Sends 'message' to the server.
		/// </summary>
		override public void Send(IMessage message)
		{
			// Only AbstractMessage instances are converted. Everything else goes to the base
			// protocol as it is.
			if( message != null && message is AbstractMessage )
			{
				IMessage espmessage = ToEsp(message);
				
				// Referenceable interface is necessary
				IReferenceable inRefeferenceable=(IReferenceable)message;
				// If the caller gave no reference, one is made and stored back on the original, so
				// the caller and the wrapped request share it for matching replies.
				object reference=inRefeferenceable.RetrieveReference();
				if(reference==null)
				{
					reference=ReferenceBuilder.CreateReference();

					inRefeferenceable.UpdateReference(reference);

				}
				((IReferenceable)espmessage).UpdateReference(reference);

				// Endpoint and protocol id are set on the original after sending, as well as on
				// the wrapped copy inside ToEsp.
				base.Send(espmessage);
				((IEndpointSupport)message).Endpoint = Endpoint;
				((IUpdatableProtocolId)message).SetProtocolId( ProtocolId );
			}
			else
			{
				base.Send(message);
			}
		}


		#region Events

		internal IMessage ProcessEvent(IMessage msg)
		{
			// Null messages and messages with Id 0 are returned unchanged.
			if (msg != null && msg.Id != 0)
			{
				//retrieve reference first
				object reference=((IReferenceable)msg).RetrieveReference();
				// If conversion fails, the error is logged (with the message text only when debug
				// is on) and the raw message is returned instead.
				try
				{
					IMessage res=FromEsp(msg);
					
					//update reference
					((IReferenceable)res).UpdateReference(reference);
					return res;

				}
				catch(Exception e)
				{
					if(Logger.IsDebugEnabled)
					{
						Logger.Error("Can not parse message:"+msg,e);
					} else 
					{
						Logger.Error("Can not parse message",e);
					}
				}
			}
			return msg;
		}


		protected override void OnReceived( object message )
		{
			IMessage m=ProcessEvent(message as IMessage);
			base.OnReceived(m);
		}


		#endregion


		#region util

		internal IMessage FromEsp(IMessage esp)
		{
			String avayaMessageName = "";
			KeyValueCollection parameters = null;
			// Example: a response whose Request has Method "CreateWebEmailIn" is rebuilt as
			// "EventCreateWebEmailIn". A fault gives "EventCreateWebEmailInError", or "EventError"
			// if the factory knows no such message.
			if( esp is Event3rdServerResponse )
			{
				parameters = ((Event3rdServerResponse)esp).Request;
				avayaMessageName = "Event" + parameters.GetAsString("Method");
			}
			else if( esp is Event3rdServerFault )
			{
				parameters = ((Event3rdServerFault)esp).Request;
				avayaMessageName = "Event" + parameters.GetAsString("Method");
				avayaMessageName += "Error";
				if(EspEmailFactory.Create(avayaMessageName)==null)
				{
					avayaMessageName="EventError";
				}
			}
			// Only the "Parameters" sub-collection holds message fields. The other request keys
			// are envelope data.
			KeyValueCollection adjustedParameters = parameters.GetAsKeyValueCollection("Parameters");

			KeyValueCollection au=ExtToInt(adjustedParameters);

			IMessage avaya=(IMessage)eeFactory.Unmarshal( avayaMessageName, au);

			if( avaya is IEndpointSupport )
			{
				((IEndpointSupport)avaya).Endpoint = Endpoint;
			}
			if( avaya is IUpdatableProtocolId )
			{
				((IUpdatableProtocolId)avaya).SetProtocolId( ProtocolId );
			}
            
			return avaya;
		}

		internal IMessage ToEsp(IMessage msg)
		{
			if( msg is IEndpointSupport )
			{
				((IEndpointSupport)msg).Endpoint = Endpoint;
			}
			if( msg is IUpdatableProtocolId )
			{
				((IUpdatableProtocolId)msg).SetProtocolId( ProtocolId );
			}
            

			Request3rdServer esp = Request3rdServer.Create();

			KeyValueCollection requestData = new KeyValueCollection();
			requestData[ "Version" ] = version;





			if(clientName != null && clientName.Length>0)
			{
				requestData[ "AppName" ] = clientName;
			}
			

			if(clientType!=null)
			{
				requestData[ "AppType" ] = clientType;
			}


			// Example: "RequestCreateWebEmailIn" starts with "Request", so offset 7 leaves
			// "CreateWebEmailIn", giving Service "Email" and Method "CreateWebEmailIn". A name
			// starting with neither prefix is kept whole.
			string messageName=msg.Name;
			int pos=messageName.IndexOf("Request");
			int offset=0;
			if(pos==0)
			{
				offset="Request".Length;
			}
			else
			{
				pos=messageName.IndexOf("Event");
				if(pos==0)
				{
					offset="Event".Length;
				}
			}
			messageName=messageName.Substring(offset);

			requestData[ "Service" ] = services[messageName];

			// Cuts the name at the first "Error", so "CreateWebEmailInError" is sent as Method
			// "CreateWebEmailIn". The service lookup above uses the name before this cut.
			pos=messageName.IndexOf("Error");
			if(pos!=-1)
			{
				messageName=messageName.Substring(0,pos);
			}
			requestData[ "Method" ] = messageName;



			// The factory's flat form is reshaped by the custom marshalers before it becomes
			// "Parameters".
			KeyValueCollection marshedToAvayaParameters =  eeFactory.Marshal(msg);

			KeyValueCollection externalPresentation=IntToExt(marshedToAvayaParameters);



			requestData[ "Parameters" ] = externalPresentation;

			esp.Request = requestData;






			return esp;
		}




		private KeyValueCollection ExtToInt(KeyValueCollection ext)
		{
			return customMarshaling.UnMarshal(ext);
		}


		private KeyValueCollection IntToExt(KeyValueCollection intern)
		{
			return customMarshaling.Marshal(intern);
		}



		#endregion
		public string ClientName
		{
			get {return clientName;}
			set {clientName=value;}
		}

		public string ClientApplicationType
		{
			get {return clientType;}
			set {clientType=value;}
		}
	}






	public class EspEmailAsyncRequestResult : AsyncRequestResult
	{
		private EspEmailProtocol protocol;
		/// <summary>
		/// The protocol argument must be an EspEmailProtocol; the cast fails otherwise.
		/// </summary>
		internal EspEmailAsyncRequestResult(IProtocol protocol, MessageCorrelator correlator,
			IAsyncInvoker defaultInvoker, IMessage message, AsyncCallback asyncCallback, object state, TimeSpan timeout)
			: base(protocol, correlator, defaultInvoker, message, asyncCallback, state, timeout)
		{
			this.protocol=(EspEmailProtocol)protocol;
		}

		/// <summary>
		/// Sends correlated replies through the same conversion as unsolicited events.
		/// </summary>
		protected override IMessage CustomMessageProcess( IMessage message )
		{
			return protocol.ProcessEvent(message );
		}
	}
}
