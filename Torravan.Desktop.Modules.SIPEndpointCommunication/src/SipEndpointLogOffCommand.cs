using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
	/// <summary>
	/// class SipEndpointLogOffCommand
	/// </summary>
	internal class SipEndpointLogOffCommand : IElementOfCommand
	{
		#region Fields

		private readonly IUnityContainer container;

		private ILogger log;

		private readonly ISIPEndpointCommunication sipEndpointCommunication;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SipEndpointLogOffCommand"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		public SipEndpointLogOffCommand(IUnityContainer container)
		{
			this.container = container;

			// Create Log
			this.log = (ILogger)container.Resolve<ILogger>();
			this.log = this.log.CreateChildLogger("SipEndpointLogOffCommand");

			// Get SIP Endpoint communication
			this.sipEndpointCommunication = container.Resolve<ISIPEndpointCommunication>();

			this.Name = "SipEndpointLogOffCommand";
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
			// Get parameters
			this.log.Info("SipEndpointLogOffCommand - Execute");
			// Media is read before the try, so a null parameters dictionary throws out of Execute
			// instead of being logged.
			var media = parameters.TryGetValue<string, object>("Media") as IMediaVoice;

			try
			{
				if (media != null && media.IsSIPMedia)
				{
					// See if a SipEndpoint is allowed
					if (SIPEndpointOptions.Default.DisposeOnLogOff && CoreOptions.Default.Task["InteractionWorkspace.SIP.UseSIPEndpoint"])
					{
						// Unbind device
						var configurationService = this.container.Resolve<IEnterpriseServiceProvider>();
						var channelService = configurationService.Resolve<IChannelService>("channelService");
						channelService.UnbindDevice(media.Device, media.Channel);

						// Stop SIPEndpoint
						this.sipEndpointCommunication.StopSIPEndpoint(media);
					}
				}
			}
			catch (System.Exception ex)
			{
				this.log.Error("Exception in Execute method from SipEndpointLogOffCommand", ex);
			}

			// Always false, whether or not the endpoint was stopped.
			return false;
		}
		#endregion Public Methods
	}
}
