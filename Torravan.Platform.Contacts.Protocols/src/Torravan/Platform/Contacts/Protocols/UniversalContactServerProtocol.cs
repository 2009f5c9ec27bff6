/*
 * Adapts Universal Contact Server messages to the ExternalService protocol underneath. On send, a
 * UCS request is marshaled by the factory into a key-value collection, reshaped by the custom
 * marshal manager, and wrapped in a Request3rdServer. The envelope carries the version, the client
 * name and type, the service looked up in the static services table, the method name and the
 * parameters. On receive, Event3rdServerResponse and Event3rdServerFault are turned back into UCS
 * events named from the echoed Method. The request reference is copied across so that replies can
 * be matched.
 */
using System.Collections;
using System;


using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Contacts.Protocols.Internal;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;

namespace Torravan.Platform.Contacts.Protocols
{
	/// <summary>
	/// Uses the same Contacts/ContactServer pair that the static Description holds.
	/// </summary>
	[ProtocolDescription("Contacts", "ContactServer")]
    public sealed class UniversalContactServerProtocol : ExternalServiceProtocol, IUniversalContactServerProtocolHandshakeOptions
    {
        /// <summary>
        /// Specifies to encode responses with UTF instead of ASCII encoding.
        /// </summary>
        public const string UseUtfForResponses = "UseUtfForResponses";

        /// <summary>
        /// Obsolete. Use 'UseUtfForResponses' constant instead.
        /// </summary>
        [Obsolete("Use 'UseUtfForResponses' constant instead.", true)]
        public const string MultibytesDefaultKey = UseUtfForResponses;

        /// <summary>
        /// Sent as the Version field of every request envelope.
        /// </summary>
        const string version = "1.0";

        /// <summary>
        /// Specifies to encode requests with UTF instead of ASCII encoding.
        /// </summary>
        public const string UseUtfForRequests = "UTF_STRING";

        /// <summary>
        /// Obsolete. Use 'UseUtfForRequests' constant instead.
        /// </summary>
        [Obsolete("Use 'UseUtfForRequests' constant instead.", true)]
        public const string UtfStringKey = UseUtfForRequests;

        /// <summary>
        /// These are the service names written to the envelope's Service field. The services table
        /// maps each method to one of them.
        /// </summary>
        const string OMContacts = "OMContacts";
        const string OMInteractions = "OMInteractions";
        const string OMResponse = "OMResponse";
        const string OMFieldCodes = "OMFieldCodes";
        const string SystemInformation = "SystemInformation";
        const string Index = "Index";
        const string EmailService = "Email";
        const string ResourceProperty = "ResourceProperty";

        public static readonly ProtocolDescription Description;
        ContactServerFactory ucsFactory = new ContactServerFactory();
        /// <summary>
        /// Stays true until ApplyConfiguration reads UseUtfForResponses. While it is true, every
        /// outgoing parameter collection gets "tkv.multibytes" set to "false".
        /// </summary>
        bool useUtfForResponses = true;
        /// <summary>
        /// Sent as AppName and AppType; a null value is sent as an empty string.
        /// </summary>
        private string clientName, appType;
        UcsCustomMarshalManager customMarshaling = new UcsCustomMarshalManager();

        /// <summary>
        /// Keyed by method name with the Request or Event prefix removed. A name missing from the
        /// table gives a null Service value in the envelope.
        /// </summary>
        static readonly Hashtable services = new Hashtable();

        static UniversalContactServerProtocol()
        {
            Description = new ProtocolDescription("Contacts", "ContactServer");

            services["ContactListGet"] = OMContacts;
            services["ContactListGetNextPage"] = OMContacts;
            services["ContactListRelease"] = OMContacts;
            services["GetContacts"] = OMContacts;
            services["Insert"] = OMContacts;
            services["Delete"] = OMContacts;
            services["RemoveAllAttributes"] = OMContacts;
            services["MergeContacts"] = OMContacts;
            services["GetAttributes"] = OMContacts;
            services["UpdateAttributes"] = OMContacts;
            // "Error" maps to OMContacts; ToEsp then sends it with an empty method name.
            services["Error"] = OMContacts;
            services["UnMergeContacts"] = OMContacts;
            services["MergeListGet"] = OMContacts;
            services["MergeListGetNextPage"] = OMContacts;
            services["MergeListRelease"] = OMContacts;
            services["GetMergeDetail"] = OMContacts;
            services["GetInteractionsForContact"] = OMInteractions;
            services["InsertInteraction"] = OMInteractions;
            services["UpdateInteraction"] = OMInteractions;
            services["DeleteInteraction"] = OMInteractions;
            services["SetInteractionStatus"] = OMInteractions;
            services["GetInteractionContent"] = OMInteractions;
            services["GetInteractionsWithStatus"] = OMInteractions;
            services["CheckForUpdates"] = OMResponse;
            services["GetAllCategories"] = OMResponse;
            services["GetDocument"] = OMInteractions;
            services["AddDocument"] = OMInteractions;
            services["RemoveDocument"] = OMInteractions;
            services["UpdateDocument"] = OMInteractions;
            services["RenderFieldCodes"] = OMFieldCodes;
            services["ValidateFieldCodes"] = OMFieldCodes;
            services["FindOrCreatePhoneCall"] = OMInteractions;
            services["AssignInteractionToContact"] = OMInteractions;
            services["StopInteraction"] = OMInteractions;
            services["IdentifyContact"] = OMContacts;
            services["GetAgentStdRespFavorites"] = OMResponse;
            services["AddAgentStdRespFavorite"] = OMResponse;
            services["DeleteAgentStdRespFavorite"] = OMResponse;
            services["GetVersion"] = SystemInformation;
            services["InteractionListGet"] = OMInteractions;
            services["InteractionListGetNextPage"] = OMInteractions;
            services["InteractionListRelease"] = OMInteractions;
            services["CountInteractions"] = OMInteractions;
            services["Search"] = Index;
            services["GetIndexProperties"] = Index;
            services["BoostDocument"] = Index;
            services["GetRootCategories"] = OMResponse;
            services["GetCategory"] = OMResponse;
            services["GetStandardResponse"] = OMResponse;
            services["AddStdRespUsage"] = OMResponse;
            services["GetSystemSettings"] = SystemInformation;
            services["SetProperties"] = ResourceProperty;
            services["GetProperties"] = ResourceProperty;
            services["DeleteProperties"] = ResourceProperty;
            services["AddStandardResponse"] = OMResponse;
            services["UpdateStandardResponse"] = OMResponse;
            services["DeleteStandardResponse"] = OMResponse;
            services["GetServerTime"] = SystemInformation;
            services["Refresh"] = Index;
        }

        public UniversalContactServerProtocol(Endpoint settings)
            : base(settings)
        {
        }

        [Obsolete("Obsolete. Use ProtocolDescription property.")]
        public static ProtocolDescription GetProtocolDescription()
        {
            // Returns the same static Description as the ProtocolDescription property.
            return Description;
        }

        public override void Send(IMessage message)
        {
            // Only AbstractMessage instances are wrapped. Anything else, including null, goes to
            // the base Send unchanged.
            if ((message != null) && (message is Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessage))
            {
                
                IMessage ergo = ToEsp(message);

                IReferenceable referenceable = (IReferenceable) message;
                object reference = referenceable.RetrieveReference();
                // A message without a reference gets a new one, written back so that the caller's
                // message and the envelope share it. ProcessEvent later copies the reply's
                // reference onto the converted event.
                if (reference == null)
                {
                    reference = ReferenceBuilder.CreateReference();
                    referenceable.UpdateReference(reference);
                }

                ((IReferenceable) ergo).UpdateReference(reference);
                base.Send(ergo);


                ((IEndpointSupport)message).Endpoint = this.Endpoint;
                ((IUpdatableProtocolId)message).SetProtocolId(ProtocolId);
            }
            else base.Send(message);
        }

        internal IMessage ProcessEvent(IMessage msg)
        {
            // Null messages and messages with Id 0 skip conversion and are returned as received.
            if ((msg != null) && (msg.Id != 0))
            {
                object reference = ((IReferenceable)msg).RetrieveReference();
                try
                {
                    IMessage ucsMessage = FromEsp(msg);
                    ((IReferenceable)ucsMessage).UpdateReference(reference);
                    return ucsMessage;
                }
                catch (Exception e)
                {
                    // A conversion failure is logged, not rethrown, and the original ESP message
                    // goes on to the base handler. Only at debug level does the log include the
                    // message text.
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Error("Can not parse message:" + msg, e);
                    }
                    else
                    {
                        Logger.Error("Can not parse message", e);
                    }
                }
            }
            return msg;
        }

        protected override void OnReceived(object message)
        {
            // A received object that is not an IMessage becomes null here, and ProcessEvent passes
            // null through to the base handler.
            IMessage eventObj = ProcessEvent(message as IMessage);
            base.OnReceived(eventObj);
        }

		protected override void ApplyConfiguration()
		{
			// Creates an empty configuration when none exists, so that the option reads and writes
			// below have something to work on.
			if (Configuration == null)
			{
				Endpoint.SetConfiguration(new PropertyConfiguration());
			}
			// An absent UseUtfForRequests option is set to true before the base call applies the
			// configuration. An explicit true or false is left as it is.
			string useUtfForRequestsValue = Configuration.GetOption(UseUtfForRequests);
			if (useUtfForRequestsValue == null)
			{
				Configuration.SetBoolean(UseUtfForRequests, true);
			}
			base.ApplyConfiguration();
			// Read after the base call, and defaults to true when the option is missing.
			useUtfForResponses = Configuration.GetBoolean(UseUtfForResponses, true);
		}


        public override ProtocolDescription ProtocolDescription
        {
            get { return Description; }
        }

        public string ClientName
        {
            get
            {
                return clientName;
            }
            set
            {
                clientName = value;
            }
        }

        public string ClientApplicationType
        {
            get
            {
                return appType;
            }
            set
            {
                appType = value;
            }
        }

        /// <summary>
        /// Converts message received from ESP channel to UCS protocol message.
        /// </summary>
        /// <param name="esp"></param>
        /// <returns></returns>
        internal IMessage FromEsp(IMessage esp)
        {
            string serviceName = "";
            KeyValueCollection kv = null;
            // If esp is neither a response nor a fault, kv stays null and reading Parameters below
            // throws. ProcessEvent catches that.
            if (esp is Event3rdServerResponse)
            {
                kv = ((Event3rdServerResponse)esp).Request;
                // For a response whose echoed Method is "Insert", the event name becomes
                // "EventInsert".
                serviceName = "Event" + kv.GetAsString("Method");
            }
            else if (esp is Event3rdServerFault)
            {
                kv = ((Event3rdServerFault)esp).Request;
                // For a fault the name gains an Error suffix, for example "EventInsertError". If
                // the factory cannot create a message of that name, the generic "EventError" is
                // used instead.
                serviceName = "Event" + kv.GetAsString("Method");
                serviceName = serviceName + "Error";
                if (ContactServerFactory.Create(serviceName) == null)
                    serviceName = "EventError";
            }

            KeyValueCollection kvp = kv.GetAsKeyValueCollection("Parameters");
            // These two replies carry one object's fields directly in Parameters. They are wrapped
            // under a single StandardResponse or Category key so that the marshal manager sees one
            // nested value.
            if (serviceName == "EventGetStandardResponse")
            {
                KeyValueCollection std = new KeyValueCollection();
                std.Add("StandardResponse", kvp);
                kvp = std;
            }
            else if (serviceName == "EventGetCategory")
            {
                KeyValueCollection category = new KeyValueCollection();
                category.Add("Category", kvp);
                kvp = category;
            }
            KeyValueCollection internCollection = ExtToInt(kvp);
            IMessage ucs = (IMessage) ucsFactory.Unmarshal(serviceName, internCollection);
            if (ucs is IEndpointSupport)
                ((IEndpointSupport)ucs).Endpoint = this.Endpoint;
            if (ucs is IUpdatableProtocolId)
                ((IUpdatableProtocolId)ucs).SetProtocolId(ProtocolId);

            return ucs;
        }

        /// <summary>
        /// Converts UCS protocol message to ESP channel message.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal IMessage ToEsp(IMessage msg)
        {
            // The endpoint and protocol id are stamped on the request before it is marshaled.
            if (msg is IEndpointSupport)
                ((IEndpointSupport)msg).Endpoint = this.Endpoint;
            if (msg is IUpdatableProtocolId)
                ((IUpdatableProtocolId)msg).SetProtocolId(ProtocolId);

            Request3rdServer ergo = Request3rdServer.Create();

            KeyValueCollection service = new KeyValueCollection();

            service["Version"] = version;
            service["AppName"] = clientName ?? "";
            service["AppType"] = appType ?? "";

            string rName = msg.Name;
            // Only a leading prefix is stripped: "RequestInsert" becomes "Insert" and "EventError"
            // becomes "Error". A name with neither prefix at position 0 is kept whole.
            int idx = rName.IndexOf("Request");
            int plen = 0;
            if (idx == 0)
                plen = "Request".Length;
            else
            {
                idx = rName.IndexOf("Event");
                if (idx == 0)
                    plen = "Event".Length;
            }
            rName = rName.Substring(plen);

            // adding Service name based on request type
            service["Service"] = services[rName];
            // The service was looked up with the full name, so a name such as "InsertError" is its
            // own key. The method keeps only the text before the first "Error", so "Error" gives
            // an empty method.
            idx = rName.IndexOf("Error");
            if (idx != -1)
                rName = rName.Substring(0, idx);

            // adding Method name based on request type
            service["Method"] = rName;

            // The factory first turns the message into the internal collection, and the registered
            // marshalers then convert that collection to the ESP layout.
            KeyValueCollection internCollection = ucsFactory.Marshal(msg);
            KeyValueCollection kvc = IntToExt(internCollection);
            
            if (useUtfForResponses)
                kvc["tkv.multibytes"] = "false";
            
            service["Parameters"] = kvc;

            ergo.Request = service;
            
            return ergo;
        }

        #region Custom marshaling

        KeyValueCollection ExtToInt(KeyValueCollection ext)
        {
            // Incoming direction: runs the unmarshalers registered in UcsCustomMarshalManager over
            // the ESP parameters.
            return customMarshaling.UnMarshal(ext);
        }

        KeyValueCollection IntToExt(KeyValueCollection intern)
        {
            // Outgoing direction: runs the registered marshalers over the factory's collection.
            return customMarshaling.Marshal(intern);
        }        
        #endregion
    }
}
