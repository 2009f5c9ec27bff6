/*
 * Asks the interaction manager to create an outbound preview interaction and hands back its id.
 * Execute builds a voice, outbound interaction type named OutboundRecordPreview and passes the
 * caller's whole parameter dictionary to CreateInteraction under MakeOutboundPreviewContext. It
 * then adds the new interaction's id to that same dictionary under CreatedInteraction and returns
 * false.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Microsoft.Practices.Unity;

using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Enterprise.Interaction;
using Microsoft.Practices.Composite.Events;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Desktop.Modules.Windows.Event;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// The empty parameters declaration means no CommandParameter is needed, though whatever the
    /// dictionary holds is forwarded.
    /// </summary>
    [ElementOfCommand(parameters = "")]
    class StartPreviewRecordOutboundCommand : OutboundCommand, IElementOfCommand
    {
        public StartPreviewRecordOutboundCommand(IUnityContainer container) 
            : base(container)
        {

        }

        public override string Name
        {
            get { return "StartPreviewRecordOutboundCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("StartPreviewRecordOutboundCommand");

            // Voice media (the type the pull preview extension answers) and an outbound direction. The fourth argument is the preview interaction
            // type name the manager uses to build the interaction.
            IInteractionType interactionType = new InteractionType(MediaContentType.Voice, MediaDirectionType.Out, true, "OutboundRecordPreview");

            Dictionary<string, object> extraParameters = new Dictionary<string, object>();
            // The caller's dictionary is stored by reference, not copied, so the manager sees the
            // caller's own entries and any change it makes is visible to the caller.
            extraParameters.Add("MakeOutboundPreviewContext", parameters);
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            IInteraction createdInteraction = interactionManager.CreateInteraction(interactionType, extraParameters);

            // Callers read the result from the dictionary under CreatedInteraction, since the
            // method itself only returns false.
            parameters.Add("CreatedInteraction", createdInteraction.InteractionId);

            return false;
        }
    }
}
