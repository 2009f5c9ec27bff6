/*
 * Toast settings for outbound email, identical to the inbound email rules. Auto-answer comes from
 * the interaction's contextual EmailAutoAnswer option, or from the defaults when no contextual
 * options exist. The email accept and decline commands are used, and decline depends on the
 * default email task flag.
 */
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    class WorkItemToasterExtensionOutboundEmail : IWorkItemToasterExtension
    {
        public bool IsAutoAnswer(IInteraction interaction)
        {
            // Falls back to OpenMediaOptions.Default when contextual options cannot be created.
            OpenMediaOptions configOptions = OpenMediaOptions.CreateNewInstance(interaction.ContextualConfigManager);
            if (configOptions == null)
                configOptions = OpenMediaOptions.Default;

            return configOptions.EmailAutoAnswer;
        }

        public string AcceptNameCommand { get { return "ToasterInteractionEmailAccept"; } }
        public string DeclineNameCommand { get { return "ToasterInteractionEmailDecline"; } }
        /// <summary>
        /// Reads the default options only, unlike IsAutoAnswer.
        /// </summary>
        public bool CanUseDeclineCommand { get { return OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canDecline"]; } }
    }

}
