using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
	/// <summary>
	/// class SipEndpointLogOnCommand
	/// </summary>
	internal class SipEndpointLogOnCommand : IElementOfCommand
	{
		#region Fields

		protected readonly IUnityContainer container;

		protected ILogger log;

		private readonly ISIPEndpointCommunication sipEndpointCommunication;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SipEndpointLogOnCommand"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		public SipEndpointLogOnCommand(IUnityContainer container)
		{
			this.container = container;

			// Create Log
			this.log = (ILogger)container.Resolve<ILogger>();
			// Each command logs under its own child logger named after the class.
			this.log = this.log.CreateChildLogger("SipEndpointLogOnCommand");

			// Get SIP Endpoint communication
			this.sipEndpointCommunication = container.Resolve<ISIPEndpointCommunication>();

			// Command name
			this.Name = "SipEndpointLogOnCommand" ;
		}
		#endregion Constructors and Destructors

		#region Public Properties

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Executes the specified parameters.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="progressUpdater">The progress updater.</param>
		public bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			// Execute returns true only when StartSIPEndpoint reports success, and only if the
			// endpoint was marked as started at log-on and both options allow it.
			this.log.Info("SipEndpointLogOnCommand - Execute");

			// Any exception is logged and swallowed, so a failed start returns false rather than
			// breaking the log-on chain.
			try
			{
				// See if a media Voice on SIP
				var media = parameters.TryGetValue<string, object>("Media") as IMediaVoice;

				// Only voice media flagged as SIP are handled; a missing or non-voice "Media"
				// entry falls through to false without touching the endpoint.
				if (media != null && media.IsSIPMedia)
				{
					// See if a SipEndpoint is allowed
					if (SIPEndpointOptions.Default.DisposeOnLogOff && CoreOptions.Default.Task["InteractionWorkspace.SIP.UseSIPEndpoint"] && this.sipEndpointCommunication.SipEndpointStartedAtLogon)
					{
						// Start SIPEndpoint
						return this.sipEndpointCommunication.StartSIPEndpoint(media);
					}
				}
			}
			catch (System.Exception ex)
			{
				this.log.Error("Exception in Execute method from SipEndpointLogOnCommand", ex);
			}

			// May be started after connection on SIP server channel
			return false;
		}
		#endregion Public Methods
	}
}
