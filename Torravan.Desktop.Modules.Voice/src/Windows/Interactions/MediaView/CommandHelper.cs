// file:  VoIP/PSDK/VoiceMediaView/SourceCode/CommandHelper.cs
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView
{
    /// <summary>
    /// Runs the checks and post-call steps of voice interaction commands, and passes their outcomes
    /// back through the shared commandParameters dictionary.
    /// </summary>
    class CommandHelper : ICommandHelper
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        protected IVoiceService voiceService;

        public CommandHelper(IUnityContainer container, ILogger log, IEnterpriseServiceProvider enterpriseServiceProvider)
        {
            this.container = container;
            this.log = log.CreateChildLogger("CommandHelper");
            // The voice service is resolved once, under the name "voiceService", and reused for
            // every call qualification request.
            voiceService = enterpriseServiceProvider.Resolve<IVoiceService>("voiceService");
        }

        /// <summary>
        /// Blocks only when a disposition code exists, is mandatory, can still be edited on idle
        /// and has no selected value; every other case, including no disposition code at all,
        /// passes.
        /// </summary>
        public bool ValidateDispositionCode(IInteraction interaction, IDictionary<string, object> commandParameters)
        {
            var eventRegistry = container.Resolve<IEventAggregator>();

            if (interaction.DispositionCode != null && interaction.DispositionCode.IsMandatory
                && ! interaction.DispositionCode.IsReadOnlyOnIdle && interaction.DispositionCode.SelectedDispositionCodeValue == null)
            {
                // Launch event ExpandDispositionCodeView
                eventRegistry.GetEvent<DispositionCodeEvent>().Publish(
                    new DispositionCodeAlert {ExpandView = true, InteractionId = interaction.InteractionId});

                // Show a toaster
                eventRegistry.GetEvent<AlertEvent>().Publish(
                    new AlertWarning(interaction.CaseId) { Id = "Warning.DispositionCode.IsMandatory", Target = "Text", 
                                                         Parameters = new object[] { interaction.DispositionCode.Label } });

                // The outcome is also written under "Result" so that callers holding only the
                // parameter dictionary can read it.
                commandParameters["Result"] = false;
                return false;
            }
            commandParameters["Result"] = true;
            return true;
        }

        /// <summary>
        /// Sends at most one call qualification request per call: the disposition path if its
        /// conditions hold, otherwise a plain attached-data request.
        /// </summary>
        public void PostCallCommitAttachedData(IInteraction interaction, IDictionary<string, object> commandParameters)
        {
            bool sendUserEvent = false;
            Torravan.Enterprise.Model.Interaction.IInteraction esdkInteraction = interaction.EntrepriseInteractionCurrent;
            IDevice esdkDevice = null;
            if (esdkInteraction != null)
            {
                // Only the first device is used; with no devices this stays null, and neither
                // request can be sent.
                esdkDevice = esdkInteraction.Devices.FirstOrDefault();
            }
            // The disposition path needs a selected value, UseConnectionId, and both the
            // enterprise interaction and its device.
            if (interaction.DispositionCode != null && interaction.DispositionCode.SelectedDispositionCodeValue != null && interaction.DispositionCode.UseConnectionId && esdkInteraction != null && esdkDevice != null)
            {
                // add the disposition code in CallQualification
                KeyValueCollection userEventCustomized = new KeyValueCollection();
                // The payload maps the code key to the selected value's name and UserEventKey to
                // the connection id.
                userEventCustomized.Add(interaction.DispositionCode.CodeKeyName, interaction.DispositionCode.SelectedDispositionCodeValue.Name );
                userEventCustomized.Add(DispositionCodeUserEvent.UserEventKey, esdkInteraction.Id);

                WindowsOptions windowsOptions = WindowsOptions.CreateNewInstance(interaction.ContextualConfigManager);
                // Attached data is merged in when the disposition code asks for it or when case
                // data stays editable on idle.
                if (interaction.DispositionCode.UseAttachedData ||
                    !windowsOptions.InteractionCaseDataIsReadOnlyOnIdle)
                {
                    KeyValueCollection interCollProc = interaction.GetAllAttachedData();
                    if (interCollProc != null && interCollProc.ContainsKey(interaction.DispositionCode.CodeKeyName))
                    {
                        // The code key is removed from the attached data before merging, so that
                        // the payload does not get a second entry beside the selected value.
                        interCollProc.Remove(interaction.DispositionCode.CodeKeyName);
                    }
                    userEventCustomized.Add(interCollProc);
                }

                sendUserEvent = true;
                // Starts the request with no callback and no state, so its completion and any
                // failure are not observed here.
                voiceService.BeginSetCallQualification(interaction.Media.Channel, esdkDevice, esdkInteraction.Id, userEventCustomized, null, null);
                // The selected value's name is exposed to later steps of the command through the
                // parameter dictionary.
                commandParameters["DispositionCodeValue"] = interaction.DispositionCode.SelectedDispositionCodeValue.Name;

                log.InfoFormat("Send UserEvent ConnectionId:'{0}' Key:'{1}' Value:'{2}'", esdkInteraction.Id, interaction.DispositionCode.CodeKeyName, interaction.DispositionCode.SelectedDispositionCodeValue.Name);
            }
            // Send the UserEvent nevertheless
            if (sendUserEvent == false)
            {
                // Fallback path: attached data is sent only when case data is editable on idle;
                // otherwise nothing is sent and nothing is logged.
                if (esdkInteraction != null && esdkDevice != null)
                {
                    WindowsOptions windowsOptions = WindowsOptions.CreateNewInstance(interaction.ContextualConfigManager);
                    if (!windowsOptions.InteractionCaseDataIsReadOnlyOnIdle)
                    {
                        KeyValueCollection allAttachedData = interaction.GetAllAttachedData();
                        voiceService.BeginSetCallQualification(interaction.Media.Channel, esdkDevice,
                            esdkInteraction.Id, allAttachedData, null, null);

                        log.InfoFormat("Send UserEvent ConnectionId:'{0}' on device {1}", esdkInteraction.Id,
                        esdkDevice.Name);
                    }
                }
                else
                {
                    // Reports which input was missing: "==" means that object was null.
                    log.ErrorFormat("UserEvent not sent; esdkInteraction {0} null; esdkDevice {1} null", esdkInteraction == null ? "==" : "!=", esdkDevice == null ? "==" : "!=");
                }
            }
        }

        /// <summary>
        /// Handles only interactions of the given type, and all of them share one commandParameters
        /// dictionary, so the last interaction that sends a disposition code sets
        /// "DispositionCodeValue".
        /// </summary>
        public void PostCallCommitAttachedData(IInteractionsBundle bundle, IDictionary<string, object> commandParameters, string interactionType)
        {
            foreach(IInteraction interaction in bundle.Interactions)
            {
                if (interaction.Type == interactionType)
                {
                    PostCallCommitAttachedData(interaction, commandParameters);
                }
            }
        }
    }
}
