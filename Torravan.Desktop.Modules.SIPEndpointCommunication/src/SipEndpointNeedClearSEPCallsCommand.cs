using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
	/// <summary>
	/// class SipEndpointNeedClearSEPCallsCommand
	/// </summary>
	internal class SipEndpointNeedClearSEPCallsCommand : IElementOfCommand
	{
		#region Fields

		private ILogger log;

		private readonly ISIPEndpointCommunication sipEndpointCommunication;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SipEndpointNeedClearSEPCallsCommand"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		public SipEndpointNeedClearSEPCallsCommand(IUnityContainer container)
		{
			// Create Log
			this.log = (ILogger)container.Resolve<ILogger>();
			this.log = this.log.CreateChildLogger("SipEndpointNeedClearSEPCallsCommand");
			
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
				// A missing "CommandParameter" or one that is not an interaction throws here; the
				// catch then returns false and records "Exception".
				var interaction = parameters.TryGetValue<string, object>("CommandParameter") as IInteraction;

				// See if interaction is ringing
				var isRinging = interaction.EntrepriseInteractionCurrent.State == InteractionStateType.Ringing;

				// Find remaining SEP active calls
				var sepActiveCalls = this.sipEndpointCommunication.RemainingSEPActiveCalls(isRinging);

				// The result is written into "Result" as well as returned, so callers reading the
				// dictionary see the same value.
				parameters["Result"] = sepActiveCalls;

				// May need to clear SEP calls
				return sepActiveCalls;
			}
			catch (Exception exception)
			{
				this.log.ErrorFormat("SipEndpointNeedClearSEPCallsCommand Exception {0}", exception.Message);
				// Add throws if "Exception" already exists, and that throw escapes the method.
				parameters.Add("Exception", exception.ToString());
			}

			return false;
		}

		#endregion Public Methods
	}
}
