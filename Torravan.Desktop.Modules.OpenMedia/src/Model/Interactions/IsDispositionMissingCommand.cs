/*
 * Decides whether an open-media interaction may be stopped given its disposition code, and steers
 * the command chain from the answer: returning true stops the chain, false lets it continue. With
 * no interaction in the parameters the chain simply continues. When a mandatory disposition is
 * missing, a localized warning is built. If that warning is recorded as a failure in a
 * multiple-selection context, the chain stops. Otherwise the message is stored under
 * DispositionMissingErrorMessage for later commands and the chain goes on. When nothing is
 * missing, that key holds NO_ERROR.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Core.Utils.Context;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Check if disposition is missing.
    /// </summary>
    [ElementOfCommand(parameters = "EsdkOpenMediaInteraction: Selrebex.Enterprise.Model.Interaction.IOpenMediaInteraction")]
    class IsDispositionMissingCommand : InteractionOpenMediaCommand
    {
        public IsDispositionMissingCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("IsDispositionMissingCommand");

            // The interaction is read only from EsdkOpenMediaInteraction; a missing key or a value
            // of another type gives null.
            var eOpenMediaInteraction = parameters.TryGetValue("EsdkOpenMediaInteraction") as IOpenMediaInteraction;
            if (eOpenMediaInteraction == null)
            {
                log.Debug("[.OpenMedia.] IsDispositionMissingCommand no EsdkOpenMediaInteraction in command parameter !");
                return false;
            }
            string dispositionDisplayName = null;
            // The check reads configuration through the resolved IObjectContainer and hands back
            // the name to show through the out parameter.
            if(InteractionOpenMedia.IsDispositionCodeMissingToStopInteraction(container.Resolve<IObjectContainer>(), eOpenMediaInteraction, out dispositionDisplayName))
            {
                if (string.IsNullOrEmpty(dispositionDisplayName))
                {
                    // An empty display name falls back to the translated header of the disposition
                    // code view, with Disposition as the default text, so the warning still names
                    // the field.
                    dispositionDisplayName = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.DispositionCodeView.Header", "String", "Disposition", typeof(string)) as string;
                }
                var errorMessage = LanguageDictionary.Current.TranslateFormat("Warning.DispositionCode.IsMandatory", "Text", dispositionDisplayName);
                // The call returns true when it records the failure, which the log text ties to a
                // multiple selection; the chain then stops here so MarkDone is not reached.
                if (MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailureOnlyIfMultipleSelection(container, parameters, errorMessage))
                {
                    // MarkDone will not be called
                    log.Debug("[.OpenMedia.] IsDispositionMissingCommand... Disposition is mandatory and missing, MultipleInteractionContext has been updated so it is a MultipleSelection... do nothing more!");
                    return true; // break here!
                }
                else
                {
                    // Go on with the command/chain
                    log.Debug("[.OpenMedia.] IsDispositionMissingCommand... Disposition is mandatory and missing, MultipleInteractionContext has not been updated so it is a SingleSelection... go on with the chain of command!");
                    // In a single selection nothing is recorded in a shared context; the message
                    // travels on in the parameters for a later command to act on.
                    parameters["DispositionMissingErrorMessage"] = errorMessage;
                    return false;
                }
            }
            // Go on with the command/chain
            parameters["DispositionMissingErrorMessage"] = "NO_ERROR";
            // The NO_ERROR marker lets later commands tell an interaction that passed this check
            // from one where the key was never set.
            log.Debug("[.OpenMedia.] IsDispositionMissingCommand... Disposition is not mandatory or not missing go on with chain of command... to pull interaction and MarkDone it");
            return false;
        }
    }
}
