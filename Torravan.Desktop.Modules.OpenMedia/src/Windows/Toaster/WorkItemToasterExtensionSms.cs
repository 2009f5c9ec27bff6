/*
 * Toast settings for SMS interactions. Auto-answer comes from the contextual SmsAutoAnswer option,
 * with a fallback to the defaults, and the SMS accept and decline commands are used. Whether
 * decline is offered is read from the default options' SMS task flag.
 */
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    class WorkItemToasterExtensionSms : IWorkItemToasterExtension
    {
        public bool IsAutoAnswer(IInteraction interaction)
        {
            // Built from the interaction's own configuration manager, with the defaults used when
            // none can be created.
            OpenMediaOptions configOptions = OpenMediaOptions.CreateNewInstance(interaction.ContextualConfigManager);
            if (configOptions == null)
                configOptions = OpenMediaOptions.Default;

            return configOptions.SmsAutoAnswer;
        }

        public string AcceptNameCommand { get { return "InteractionSmsAccept"; } }
        public string DeclineNameCommand { get { return "InteractionSmsDecline"; } }
        /// <summary>
        /// Reads the default options only, not the contextual instance used above.
        /// </summary>
        public bool CanUseDeclineCommand { get { return OpenMediaOptions.Default.Task["InteractionWorkspace.SMS.canDeclineSMS"]; } }
    }

}
