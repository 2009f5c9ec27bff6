/*
 * Closes the interaction behind a push preview record. Execute takes the IInteractionPushPreview
 * from CommandParameter and, when its interaction id is non-empty, resolves the interaction
 * manager and closes that interaction by id. A wrongly typed or missing parameter, or an empty id,
 * is skipped and returns false; an exception is logged and returns true.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Enterprise.Model.Interaction;

using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteractionPushPreview")]
    class ClosePushPreviewRecordCommand : OutboundCommand, IElementOfCommand
    {
        public ClosePushPreviewRecordCommand(IUnityContainer container) 
            : base(container)
        {

        }

        public override string Name
        {
            get { return "ClosePushPreviewRecordCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("ClosePushPreviewRecordCommand");

            try
            {
                // Retrieve IInteractionPush from parameters
                IInteractionPushPreview ixnPushPreview = parameters.TryGetValue("CommandParameter") as IInteractionPushPreview;
                // The id is checked before the manager is resolved, so nothing is resolved when
                // there is nothing to close.
                if (ixnPushPreview != null && !string.IsNullOrEmpty(ixnPushPreview.InteractionId))
                {

                    IInteractionManager ixnManager = container.Resolve<IInteractionManager>();
                    ixnManager.CloseInteraction(ixnPushPreview.InteractionId);

                }

               return false;
            }
            catch (Exception exc)
            {
                log.Error("ClosePushPreviewRecordCommand.Execute Exception.", exc);
                return true;
            }
        }
    }
}
