using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Management.Protocols.SolutionControlServer;

namespace Torravan.Platform.Management.Protocols
{
	/// <summary>
	/// Represents the Solution Control Server protocol.
	/// </summary>
	[ProtocolDescription("Management", "SolutionControlServer")]
	public sealed class SolutionControlServerProtocol : ClientChannel, IDisposable, ISolutionControlServerProtocolHandshakeOptions
	{
		#region Private fields

		private ControlObjectType clientType = ControlObjectType.Application;
		private const int ConnectCode = 1234567;
		private int clientId;
		private string userName;
		private string clientName;

		#endregion
		#region Static fields


		/// <summary>
		/// One static factory is shared by every protocol instance and is handed to the base
		/// constructor of each channel.
		/// </summary>
		private static readonly SolutionControlServerInternalProtocolFactory factory = new SolutionControlServerInternalProtocolFactory();

		#endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionControlServerProtocol"/> class.
        /// </summary>
        public SolutionControlServerProtocol()
            : this(null)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionControlServerProtocol"/> class.
        /// </summary>
        /// <param name="endpoint">The endpoint of the Solution Control Server.</param>
        public SolutionControlServerProtocol(Endpoint endpoint)
            : base(factory, endpoint, new IntReferenceBuilder())
        {
            // Tags the connection context so code that reads "protocol-server-type" can tell this
            // channel serves the Solution Control Server.
            ConnectionContext.SetAttribute("protocol-server-type", "SCS");
        }

        #endregion

        /// <summary>
        /// Gets the protocol description.
        /// </summary>
        public static ProtocolDescription GetProtocolDescription()
        {
            return SolutionControlServerProtocolFactory.protocolDescription;
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the client id to send it to Server with registration request.
        /// </summary>
        /// <value>The client id.</value>
        public int ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }

        /// <summary>
        /// Gets or sets the name of the user to send it to Server with registration request.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the client to to send it to Server with registration request.
        /// </summary>
        /// <value>The name of the client.</value>
        public string ClientName
        {
            get { return clientName; }
            set { clientName = value; }
        }

        /// <summary>
        /// Gets or sets the type of the client.
        /// </summary>
        /// <value>The type of the client.</value>
        public ControlObjectType ClientType
        {
            get { return clientType; }
            set { clientType = value; }
        }

        #endregion

        /// <summary>
        /// Creates the reference.
        /// </summary>
        public int CreateReference()
        {
            // Narrows the built reference to int; this relies on the IntReferenceBuilder passed to
            // the base constructor producing int-sized values.
            return (int)ReferenceBuilder.CreateReference();
        }


        /// <summary>
        /// Called when [opened].
        /// </summary>
        protected override void OnOpened()
        {
            // The handshake step must be set before base.OnOpened runs, so registration is in
            // place when the base class starts the handshake.
            SetRegistrationStep(new SolutionControlServerProtocolHandshakeStep());

            base.OnOpened();
        }

        internal IMessage CreateRegistrationMessage()
        {
            // Sends whatever id, user, name and type are set at the moment of the handshake, so
            // set these properties before opening the channel.
            return Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.RequestRegisterClient.Create(clientId,
                SolutionControlServerProtocol.ConnectCode,
                clientType, userName, clientName);
        }

        /// <summary>
        /// Disposes this instance
        /// </summary>
        public override void Dispose()
        {
            // The flag makes a second Dispose call do nothing, so base.Dispose and
            // SuppressFinalize each run at most once.
            if (!disposing)
            {
                disposing = true;
                base.Dispose();
                GC.SuppressFinalize(this);
            }
        }

        private bool disposing = false;

        /// <summary>
        /// Handshake step that registers the client and turns an error event from the server into a
        /// RegistrationException.
        /// </summary>
        class SolutionControlServerProtocolHandshakeStep : ProtocolHandshakeStepBase
        {
            public override IProtocolHandshakeStep Initialize(ClientChannel channel)
            {
                // Stays null if the channel is some other ClientChannel type; later calls check
                // for that instead of throwing here.
                _channel = channel as SolutionControlServerProtocol;

                return base.Initialize(channel);
            }

            private SolutionControlServerProtocol _channel = null;
            protected override IMessage GetRegistarationMessage()
            {
                if (null == _channel)
                {
                    // With no channel there is nothing to register, so no message is produced.
                    return null;
                }
                return _channel.CreateRegistrationMessage();
            }

            public override IProtocolHandshakeStep HandleResponse(IMessage response)
            {
                if (null == _channel)
                {
                    throw new RegistrationException("Error registering. Client channel is not assigned.");
                }

                if (null != response)
                {
                    // A client-registered event ends the handshake; returning null means there is
                    // no further step.
                    if (response is Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventClientRegistered)
                    {
                        return null;
                    }

                    Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventError eventError
                        = response as Torravan.Platform.Management.Protocols.SolutionControlServer.Events.EventError;

                    if (null != eventError)
                    {
                        // The error code and description from the server are put into the
                        // exception message so the failure can be reported.
                        throw new RegistrationException("Error registering. Code: "
                            + eventError.ErrorCode + "; " + eventError.Description);
                    }
                }

                // Null responses and any other event types are passed to the base step to handle.
                return base.HandleResponse(response);
            }
        }
    }
}
