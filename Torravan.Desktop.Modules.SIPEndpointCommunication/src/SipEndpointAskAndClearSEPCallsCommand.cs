using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
	/// <summary>
	/// class SipEndpointAskAndClearSEPCallsCommand
	/// </summary>
	internal class SipEndpointAskAndClearSEPCallsCommand : IElementOfCommand
	{
		#region Fields

		private readonly IUnityContainer container;

		private readonly ICommandManager commandManager;

		private ILogger log;

		private readonly ISIPEndpointCommunication sipEndpointCommunication;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SipEndpointAskAndClearSEPCallsCommand"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		/// <param name="commandManager">
		/// The commandManager.
		/// </param>
		public SipEndpointAskAndClearSEPCallsCommand(IUnityContainer container, ICommandManager commandManager)
		{
			this.container = container;
			this.commandManager = commandManager;

			// Create Log
			this.log = (ILogger)container.Resolve<ILogger>();
			this.log = this.log.CreateChildLogger("SipEndpointAskAndClearSEPCallsCommand");
			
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
				// See if incoming call
				var chainOfCommandName = parameters.TryGetValue<string, object>("ChainOfCommandName") as string;
				// For an answer-call chain the check includes the call being answered, so that
				// call is not treated as leftover.
				var checkCall = chainOfCommandName != null && chainOfCommandName.Contains("InteractionVoiceAnswerCall");

				// See if active calls
				if (this.sipEndpointCommunication.RemainingSEPActiveCalls(checkCall))
				{
					if (Application.Current != null)
					{
						// Ask to clear former SEP calls
						string message = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("SIPEndpoint.MessageBox.ClearSIPFormerActiveCalls", "String", "This operation will clear any former active call. Are you sure want to continue...?", typeof(string)) as string;

						// Defaults to Yes, so if no result is set the calls are cleared and the
						// operation goes on.
						IWMessageBoxResult result = IWMessageBoxResult.Yes;
						System.Windows.Application.Current.Dispatcher.Invoke(() => 
						{
							result = IWMessageBoxView.Show(this.container, this.container.Resolve<IViewManager>(), System.Windows.Application.Current.MainWindow, message, IWMessageBoxButtons.YesNo, MessageBoxIcon.None);
							IWMessageBoxView.DestroyBoxResult();
						});
						// Yes clears the former calls and continues; No cancels.
						if (result == IWMessageBoxResult.Yes)
						{
							// Clear former SEP calls
							this.sipEndpointCommunication.ClearRemainingSEPActiveCalls();
					
							// Do not cancel operation
							return false;
						}
					}

					// Cancel operation
					return true;
				} 
				
				// No need to clear SEP calls
				return false;
			}
			catch (Exception exception)
			{
				this.log.ErrorFormat("SipEndpointAskAndClearSEPCallsCommand Exception {0}", exception.Message);
				parameters.Add("Exception", exception.ToString());
			}

			// After an exception the operation is not cancelled.
			return false;
		}

		#endregion Public Methods
	}
}
