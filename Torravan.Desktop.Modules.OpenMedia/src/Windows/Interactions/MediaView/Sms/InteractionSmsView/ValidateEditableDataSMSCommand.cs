using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{

	/// <summary>
	/// Ask about editable data check
	/// </summary>
    class ValidateEditableDataSMSCommand : InteractionSmsCommand
	{
		/// <summary>
		/// Internal Logger
		/// </summary>
		protected Platform.Commons.Logging.ILogger log;
        protected ICaseDataHelper caseDataHelper;

		public ValidateEditableDataSMSCommand(IUnityContainer container)
            : base(container)
		{
            // The case data helper is resolved once, at construction.
            caseDataHelper = container.Resolve<ICaseDataHelper>();
			log = container.Resolve<Torravan.Platform.Commons.Logging.ILogger>();
			log = log.CreateChildLogger("ValidateEditableDataSMSCommand");
		}

		/// <summary>
		/// Execute the task
		/// </summary>
		/// <param name="parameters">A dictionary with parameters. Can be null.</param>
		/// <returns>True when no more command should run, false otherwise</returns>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("ValidateEditableDataSMSCommand");
            Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms interaction = parameters.TryGetValue<string, object>("CommandParameter") as Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms;
			// With a missing parameter or a media type other than sms or mms, the step returns
			// false and the chain proceeds.
			if (interaction != null)
			{
                if (interaction.MediaType == "sms" || interaction.MediaType == "mms")
				{
                    // The helper takes a list, so the single interaction is wrapped in one.
                    List<IInteraction> interactions = new List<IInteraction>();
                    interactions.Add(interaction);

                    // Check whether the interactions are closable without asking the user
                    if (caseDataHelper.AreInteractionsClosable(interactions))
						return false;

					// We need to ask. Prepare the variables to open the dialog once the confirmation is done
					parameters["DoNotDiscardEditableData"] = true;
					// Returning true stops the remaining steps of the chain.
					return true;
				}
			}
			return false;

		}
    }
}
