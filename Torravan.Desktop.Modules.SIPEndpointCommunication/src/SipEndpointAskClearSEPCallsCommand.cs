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
	/// class SipEndpointAskClearSEPCallsCommand
	/// </summary>
	internal class SipEndpointAskClearSEPCallsCommand : IElementOfCommand
	{
		#region Fields

		private readonly IUnityContainer container;

		private ILogger log;

		private readonly ISIPEndpointCommunication sipEndpointCommunication;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SipEndpointAskClearSEPCallsCommand"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		public SipEndpointAskClearSEPCallsCommand(IUnityContainer container)
		{
			this.container = container;

			// Create Log
			this.log = (ILogger)container.Resolve<ILogger>();
			this.log = this.log.CreateChildLogger("SipEndpointAskClearSEPCallsCommand");
			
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
				// See if active calls
				if (this.sipEndpointCommunication.RemainingSEPActiveCalls(false))
				{
					// Check for physical application close
					var chainOfCommandName = parameters.TryGetValue<string, object>("ChainOfCommandName") as string;

					// Application close skips the question and marks "AskClearSEPCalls" true, then
					// returns false so the chain continues.
					if (chainOfCommandName != null && chainOfCommandName.Contains("ApplicationClose"))
					{
						// No question need to be asked
						parameters["AskClearSEPCalls"] = true;
					}
					else if (Application.Current != null)
					{
						// Ask or not to clear SEP calls
						string message = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("SIPEndpoint.MessageBox.CloseSIPInteractionsWithActiveCall", "String", "This operation will clear any active call. Are you sure want to continue...?", typeof(string)) as string;

						// Defaults to Yes so that a dialog that never sets a result does not
						// cancel the operation.
						IWMessageBoxResult result = IWMessageBoxResult.Yes;
						System.Windows.Application.Current.Dispatcher.Invoke(() => 
						{
							result = IWMessageBoxView.Show(this.container, this.container.Resolve<IViewManager>(), System.Windows.Application.Current.MainWindow, message, IWMessageBoxButtons.YesNo, MessageBoxIcon.None);
							IWMessageBoxView.DestroyBoxResult();
						});
						// Returns true, which cancels the operation, only when the agent answers
						// No.
						return result == IWMessageBoxResult.No;
					}
				} 
				
				// No need to be asked to clear SEP calls
				return false;
			}
			catch (Exception exception)
			{
				this.log.ErrorFormat("SipEndpointAskClearSEPCallsCommand Exception {0}", exception.Message);
				parameters.Add("Exception", exception.ToString());
			}

			return false;
		}

		#endregion Public Methods
	}
}
