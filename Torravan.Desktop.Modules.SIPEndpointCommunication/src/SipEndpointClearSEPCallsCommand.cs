using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
	/// <summary>
	/// class SipEndpointClearSEPCallsCommand
	/// </summary>
	internal class SipEndpointClearSEPCallsCommand : IElementOfCommand
	{
		#region Fields

		private readonly IUnityContainer container;

		private ILogger log;

		private readonly ISIPEndpointCommunication sipEndpointCommunication;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SipEndpointClearSEPCallsCommand"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		public SipEndpointClearSEPCallsCommand(IUnityContainer container)
		{
			this.container = container;

			// Create Log
			this.log = (ILogger)container.Resolve<ILogger>();
			this.log = this.log.CreateChildLogger("SipEndpointClearSEPCallsCommand");
			
			// Get SIP Endpoint communication
			this.sipEndpointCommunication = container.Resolve<ISIPEndpointCommunication>();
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
			try
			{
				// See if need to check remaining active calls
				var interactionCleanUp = parameters.TryGetValue<string, object>("InteractionCleanUp") as bool?;

				// Not an interaction clean up
				if (interactionCleanUp == null || !(bool)interactionCleanUp)
				{
					if (this.sipEndpointCommunication.RemainingSEPActiveCalls(false))
					{
						// Clear former SEP calls
						this.sipEndpointCommunication.ClearRemainingSEPActiveCalls();
					}

					// Clearing never cancels the chain; every path returns false.
					return false;
				}

				return false;
			}
			catch (Exception exception)
			{
				this.log.ErrorFormat("SipEndpointClearSEPCallsCommand Exception {0}", exception.Message);
				parameters.Add("Exception", exception.ToString());
			}

			return false;
		}

		#endregion Public Methods
	}
}
