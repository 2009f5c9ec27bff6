/*
 * Command-chain element that reads the view model, the interaction and an ArrayList of SMS
 * messages from the parameter dictionary. When debug logging is enabled it logs how many messages
 * were supplied. It changes neither the model nor the parameters, and it returns false on every
 * path, so the chain always continues.
 */
using System.Collections.Generic;
using System.Collections;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{

	/// <summary>
	/// Declares the parameter keys this element reads, with their expected types.
	/// </summary>
	[ElementOfCommand(parameters = @"ModelView:Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.ISmsViewModel|
					Interaction:Torravan.Desktop.Modules.Core.Model.Interactions.Interaction |
					SmsMessages: System.Collections.ArrayList (collection contains Torravan.Desktop.Modules.Contacts.Decoder.Sms.ISmsMessage")]
	class InteractionSmsGetHistoricMessage : InteractionSmsCommand
	{

		/// <summary>
		/// Overwritten on each Execute with the interaction from the latest call; null when that
		/// key is absent or has another type.
		/// </summary>
		IInteraction interaction;

		public InteractionSmsGetHistoricMessage(IUnityContainer container)
			: base(container)
		{

		}

		/// <summary>
		/// Execute the task
		/// </summary>
		/// <param name="parameters">A dictionary with parameters. Can be null.</param>
		/// <returns>True when no more command should run, false otherwise</returns>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			gr.Info("InteractionSmsGetHistoricMessage");
			ISmsViewModel model = parameters.TryGetValue("ModelView") as ISmsViewModel;
			interaction = parameters.TryGetValue("Interaction") as IInteraction;
			ArrayList smsMessages = parameters.TryGetValue("SmsMessages") as ArrayList;
			if (model == null)
			{
				// A missing or mistyped ModelView still returns false, so the chain continues
				// without logging.
				return false;
			}
			if (smsMessages != null)
			{
				if (gr.IsDebugEnabled)
				{
					gr.DebugFormat("InteractionSmsGetHistoricMessage Get {0} interaction UCS ", smsMessages.Count);
				}
			}
			// Reached whether or not messages were supplied.
			return false;
		}


	}
}
