using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.License;
using Torravan.Platform.Outbound.Protocols.OutboundServer;
using Torravan.Platform.Outbound.Protocols.OutboundServer.Events;
using Torravan.Platform.Outbound.Protocols.OutboundServer.Requests;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Processor;
using System;



namespace Torravan.Platform.Outbound.Protocols
{
	/// <summary>
	/// Extended protocol properties for outbound server protocol based on ClientChannel
	/// </summary>
    public interface IOutboundServerProtocolHandshakeOptions
    {
		/// <summary>
		/// Gets or sets the client name for registration
		/// </summary>
        string ClientName { get; set; }

		/// <summary>
		/// Gets or sets the client password for registration
		/// </summary>
        string ClientPassword { get; set; }

		/// <summary>
		/// Gets or sets the username for authorization
		/// </summary>

        string UserName { get; set; }

		/// <summary>
		/// Gets or sets the password for authorization
		/// </summary>
        string UserPassword { get; set; }
    }

	/// <summary>
	/// An extension of a ClientChannel with explicit support for a messaging interface of the outbound server protocol
	/// </summary>
    [ProtocolDescription("Outbound", "OutboundServer")]
    public sealed class OutboundServerProtocol : ClientChannel, IOutboundServerProtocolHandshakeOptions
    {
        #region Channel management

        /// <summary>
        /// This one factory is static and shared by every protocol instance. Each constructor call
        /// replaces its ProtocolData, so the latest instance's printer storage is the one in use.
        /// </summary>
        private static readonly OutboundServerInternalProtocolFactory cmFactory = new OutboundServerInternalProtocolFactory();

		/// <summary>
		/// A connection description for EPS
		/// </summary>
        public static readonly ProtocolDescription Description = OutboundServerProtocolFactory.protocolDescription;

        /// <summary>
        /// Gives the factory a key/value printer that masks the user and application password
        /// values whenever messages are printed.
        /// </summary>
        private class OSPrinterStorage : IPrinterStorage
        {
            private KeyValuePrinter printer;

            public KeyValuePrinter Printer
            {
                get { return printer; }
            }

            public void Dispose()
            {
                printer = null;
            }

            public OSPrinterStorage()
            {
                KeyValueCollection customHide = new KeyValueCollection();
                // The printer hides values for keys listed in this collection.
                // CMKEY_USERPASSWORD and CMKEY_APPPASSWORD are masked here.
                customHide[UserPasswordKey] = "hide";
                customHide[ApplicationPasswordKey] = "hide";

                printer = new KeyValuePrinter(null, customHide);
            }
        }

		/// <summary>
		/// Create an instance of a class.
		/// </summary>
		/// <param name="settings">An endpoint consists of a host name or address and a port number</param>
        public OutboundServerProtocol(Endpoint settings)
            : base(cmFactory, settings, new IntReferenceBuilder())
        {
            // This overwrites the storage on the shared static factory, not on this instance
            // alone.
            cmFactory.ProtocolData = new OSPrinterStorage();
            // RequestCompleteCampaign is added to the collection that is returned as the default
            // license restriction.
            restictions.Add(new TypicalSendMessageRestriction<RequestCompleteCampaign>());
        }

        #endregion // Channel management

        private const string ReferenceProperty = "ReferenceId";

		/// <summary>
        /// A protocol version that is used in registration message
		/// </summary>
        private const string ProtocolVersionValue = "cm protocol 5.2";

        #region Constants for registration handler

        /// <summary>
		/// A key of protocol version property for registration message
        /// </summary>
        private const string ProtocolVersionKey = "CMKEY_PROTOCOLVERSION";

        /// <summary>
		/// A key of an application name used at the time of registration
        /// </summary>
        private const string ApplicationNameKey = "CMKEY_APPNAME";

        /// <summary>
		/// A key of an application password used at the time of registration
        /// </summary>
        private const string ApplicationPasswordKey = "CMKEY_APPPASSWORD";

        /// <summary>
        /// A key of a <username> of OCS Client for authentication
        /// </summary>
        private const string UserNameKey = "CMKEY_USERNAME";

        /// <summary>
		/// A key of a <password> of OCS Client for authentication
        /// </summary>
        private const string UserPasswordKey = "CMKEY_USERPASSWORD";

        #endregion // Constants for registration handler

		/// <summary>
		/// A client name used at registration
		/// </summary>
		public string ClientName
		{
			get { return clientName; }
			set { clientName = value; }
		}

		/// <summary>
		/// A client password used at registration
		/// </summary>
        public string ClientPassword
        {
            get { return clientPassword; }
            set { clientPassword = value; }
        }

        /// <summary>
        /// A <username> for authentication
        /// </summary>
        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        /// <summary>
        /// A <password> for authentication.
        /// </summary>
        public string UserPassword
        {
            get { return m_userPassword; }
            set { m_userPassword = value; }
        }

        /// <summary>
		/// Default restrictions collection counts all messages, except of registration messages
        /// </summary>
        private readonly LicenseRestrictionCollection restictions = new LicenseRestrictionCollection();

        protected override ILicenseRestriction GetDefaultRestriction()
        {
            return restictions;
        }

        /// <summary>
        /// These fields start as empty strings rather than null. The null checks in
        /// GetRegistrationMessage therefore pass unless a caller sets null, and empty values are
        /// still sent.
        /// </summary>
        private String clientName = String.Empty;
        private String clientPassword = String.Empty;
        /// <summary>
        /// Neither of these fields is assigned anywhere in the code shown. They are only read as
        /// fallbacks when the client name or client password is null.
        /// </summary>
        private String applicationName = String.Empty;
        private String applicationPassword = String.Empty;

        // CME 4.0 (and CM 8.x) protocol: Add <username> / <password> of OCS client
        private String m_userName = String.Empty;
        private String m_userPassword = String.Empty;

        /// <summary>
        /// Get new reference ID.
        /// ReferenceID is unique per connection and helps to correlate request and responses
        /// </summary>
        /// <returns>return unique reference id</returns>
        public int CreateReference()
        {
            // The reference builder passed to the base class is an IntReferenceBuilder, so the
            // value is cast to Int32 here.
            return (Int32)ReferenceBuilder.CreateReference();
        }

        #region Client registration handler

        /// <summary>
        /// Builds the registration message once per handler and decides from each reply whether
        /// registration has finished. A new handler is created every time the channel opens.
        /// </summary>
        class OSRegHandler : IRegistrationHandler
        {
            OutboundServerProtocol protocol;
            ILogger log;

            public void Dispose()
            {
                protocol = null;
                log = null;
            }

            public OSRegHandler(OutboundServerProtocol protocol)
            {
                this.protocol = protocol;
                log = protocol.Logger;
            }

            bool registrationSent = false;

            /// <summary>
            /// Returns null on every call after the first. A reopened channel gets a fresh handler
            /// from OnOpened, which allows registration to be sent again.
            /// </summary>
            public IMessage GetRegistrationMessage()
            {
				// was registration sent?
                if (registrationSent)
                {
                    return null;
                }

                // custom properties can be transferred at registration with RequestRegisterClient messages.

                KeyValueCollection customParams = new KeyValueCollection();
                // CME 4.0 protocol: Replace "cm server protocol 5.x" with "cm protocol 5.2"

                customParams.Add(ProtocolVersionKey, ProtocolVersionValue);

                // The client name takes precedence. The application name is used only when the
                // client name is null, and an empty client name still wins.
                if (protocol.clientName != null)
                {
                    customParams.Add(ApplicationNameKey, protocol.clientName);
                }
                else if (protocol.applicationName != null)
                {
                    customParams.Add(ApplicationNameKey, protocol.applicationName);
                }

                if (protocol.clientPassword != null)
                {
                    customParams.Add(ApplicationPasswordKey, protocol.clientPassword);
                }
                else if (protocol.applicationPassword != null)
                {
                    customParams.Add(ApplicationPasswordKey, protocol.applicationPassword);
                }

                // CME 4.0 protocol: Implementation of OCS client authorization using [username] and [password]
                if (protocol.m_userName != null)
                {
                    customParams.Add(UserNameKey, protocol.m_userName);
                }

                // When set to a non-null value, the user password goes into the request properties
                // under the key that OSPrinterStorage masks.
                if (protocol.m_userPassword != null)
                {
                    customParams.Add(UserPasswordKey, protocol.m_userPassword);
                }

                // Sent a message that requests registration
                registrationSent = true;

                // Allocate the correct format for the registration message
                return RequestRegisterClient.Create(ProtocolVersionValue, customParams);
            }

            /// <summary>
            /// EventRegistered alone does not complete registration. Only EventCampaignStatus, the
            /// reply to the status request sent from SubmitRegistrationMessage, sets regComplete.
            /// </summary>
            public bool HandleResponse(IMessage response)
            {
                // Provide right answer for expected response
                if (response is EventRegistered)
                {
                    return true;
                }
                else if (response is EventCampaignStatus)
                {
                    regComplete = true;
                    return true; // registration completed!
                }
                else if (response is EventError)
                {
                    EventError error = (EventError)response;
                    throw new RegistrationException("Error registering. Code: " + error.ErrorCode + "; " + error.ErrorMessage);
                }
                else
                {
                    if (log.IsWarnEnabled)
                    {
                        log.Warn("Unexpected message registering client: " + response);
                    }

                    // A null response means no reply arrived. It is reported as a
                    // ProtocolException instead of a RegistrationException.
                    if (response == null)
                    {
                        throw new ProtocolException("No answer on registration message (closed channel?)");
                    }
                    else
                    {
                        // unexpected reply - throw it up.
                        throw new RegistrationException("Unexpected message registering client: " + response.Name);
                    }
                }
            }

            bool regComplete = false;

            public bool IsRegistrationComplete
            {
                get { return regComplete; }
            }
        }

        protected override void OnOpened()
        {
            // The handler must be in place before base.OnOpened runs, since that is where
            // registration is expected to start.
            RegistrationHandler = new OSRegHandler(this);
            base.OnOpened();
        }

        /// <summary>
        /// Sends the registration request directly, then passes a RequestGetCampaignStatus to the
        /// base, whose EventCampaignStatus reply confirms registration.
        /// </summary>
        protected override IMessage SubmitRegistrationMessage(IMessage regMessage)
        {
            IMessage responseMsg = null;
            if (regMessage != null)
            {
                // Helps to confirm client registration
                int referenceValue = (Int32) ReferenceBuilder.CreateReference();

                if (regMessage is IReferenceable)
                {
                    // Update the reference identifier for n consistency
                    ((IReferenceable)regMessage).UpdateReference(referenceValue);
                }

                // Send a registration message
                DoSend(regMessage);

                // This command allows you to check the registration status.
                RequestGetCampaignStatus getCampaignStatus = RequestGetCampaignStatus.Create();
                // CampaignId and GroupId are both -1 here, because this request exists only to
                // confirm registration.
                getCampaignStatus.CampaignId = -1;
                getCampaignStatus.GroupId = -1;
                getCampaignStatus.ReferenceId = referenceValue;
                responseMsg = getCampaignStatus;
            }

            // When regMessage is null (registration already sent), the base is called with null
            // instead of a status request.
            return base.SubmitRegistrationMessage(responseMsg);
        }

        #endregion Client registration handler
    }
}
