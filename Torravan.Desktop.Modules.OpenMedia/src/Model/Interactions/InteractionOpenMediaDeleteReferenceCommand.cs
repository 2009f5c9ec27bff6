using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Command that deletes the reference to the Esdk Interaction
    /// </summary>
	[ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    public class InteractionOpenMediaDeleteReferenceCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionOpenMediaDeleteReferenceCommand" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public InteractionOpenMediaDeleteReferenceCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Execute method that the command manager executes.
        /// </summary>
        /// <param name="parameters">The parameters coming from the XAML string.</param>
        /// <param name="progressUpdater">Interface for progress updates.</param>
        /// <returns>
        /// boolean signifying continuing to process this command or not
        /// </returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // This removes the cached interaction so the next pull fetches a new one from the
            // server.
            log.Info("InteractionOpenMediaDeleteReferenceCommand");
            // Reaction state objects
            IInteractionOpenMedia iInteractionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia; ;
            // The parameter is used without a null check. A parameter that is missing or of
            // another type throws on the next line.
            log.InfoFormat("InteractionOpenMediaDeleteReferenceCommand Interaction:'{0}'",iInteractionOpenMedia);
            // Delete reference to have a new interaction on next pull...
            this.openMediaService.DeleteInteraction(iInteractionOpenMedia.EntrepriseInteractionCurrent as Enterprise.Model.Interaction.IOpenMediaInteraction);


            return false;
        } // end of Execute

    }

}
