/*
 * A chain-of-command step that writes attached data onto a desktop interaction only if the
 * enterprise service still knows the underlying interaction. Execute takes the interaction and the
 * data from the parameters dictionary and picks the open-media or voice service by the type of the
 * current enterprise interaction. It then queries that service by Id. It returns false after the
 * data is set and true whenever nothing was done: a missing interaction, one no longer found, or
 * an exception.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction |\r\n\t\t\t\t\t\t\t\t\t AttachedData: Torravan.Enterprise.Commons.Collections.KeyValueCollection")]
    class InteractionSetAttachedDataWithDelayCommand : IElementOfCommand
    {
        /// <summary>
        /// Kept so that Execute resolves the agent, and through it the enterprise services, on
        /// every call rather than at construction.
        /// </summary>
        protected readonly IUnityContainer container;
        protected ILogger log;

        public InteractionSetAttachedDataWithDelayCommand(IUnityContainer container)
        {
            this.container = container;
            // The logger is resolved once and narrowed to a child logger named after this command.
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("InteractionSetAttachedDataWithDelayCommand");
        }

        #region IElementOfCommand Members

        public bool Execute(System.Collections.Generic.IDictionary<string, object> parameters,
                                   IProgressUpdater progressUpdater)
        {
            log.Info("InteracationSetAttachedDataWithDelayCommand");
            // Missing or wrongly typed parameters become null through the as casts; a null
            // AttachedData is still passed on to SetAttachedData.
            IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            KeyValueCollection attachedData = parameters.TryGetValue("AttachedData") as KeyValueCollection;

            if (interaction == null)
            {
                // Pretend as if the requested has successfully been done
                return true;
            }

            try
            {
                if (interaction.EntrepriseInteractionCurrent == null)
                {
                    log.WarnFormat("The interaction {0} is perhaps deleted now, ESDK interaction is null", interaction.InteractionId);
                    return true;
                }

                Enterprise.Model.Interaction.IInteraction[] entInteractions = null;
                // Open-media interactions go to the service registered as openmediaService; every
                // other kind goes to voiceService.
                if (interaction.EntrepriseInteractionCurrent is IOpenMediaInteraction)
                {
                    var service = container.Resolve<Agents.IAgent>().EntrepriseService.Resolve<IOpenMediaService>("openmediaService");
                    entInteractions = service.GetInteractions(interaction.EntrepriseInteractionCurrent.Id);
                }
                else
                {
                    var service = container.Resolve<Agents.IAgent>().EntrepriseService.Resolve<IVoiceService>("voiceService");
                    entInteractions = service.GetInteractions(interaction.EntrepriseInteractionCurrent.Id);
                }

                // A null or empty array is treated as the interaction being gone; a result of
                // length 1, for example, leads to SetAttachedData and a false return.
                if (entInteractions != null && entInteractions.Length > 0)
                {
                    interaction.SetAttachedData(attachedData);
                    return false; // to indicate that this needed to be re-executed later on
                }
                else
                {
                    log.WarnFormat("The interaction {0} is perhaps deleted now", interaction.ToString());
                    return true; // to indicate that this command has been executed, although the UserData will not be set
                }
            }
            catch (System.Exception ex)
            {
                // interaction cannot be null here, because the null case returned before the try.
                log.Error("InteracationSetAttachedDataWithDelayCommand  Interaction:" + interaction.ToString() + ", Exception", ex);
                return true; // Return 'True' even if it says that there was an error
            }
        }

        public string Name { get; set; }

        #endregion
    }
}
