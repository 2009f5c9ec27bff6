/*
 * Closes the interaction behind a pull preview record. Execute takes the IInteractionPullPreview
 * from CommandParameter and, when it has a non-empty interaction id, asks the interaction manager
 * to close that interaction. A missing parameter or an empty id is not an error and still returns
 * false, while any exception from resolving the manager or closing is logged and makes the result
 * true.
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

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteractionPullPreview")]
    class ClosePullPreviewRecordCommand : OutboundCommand, IElementOfCommand
    {
        #region Constructors
        public ClosePullPreviewRecordCommand(IUnityContainer container) 
            : base(container)
        {

        }
        #endregion

        #region Properties
        public override string Name
        {
            get { return "ClosePullPreviewRecordCommand"; }
        }
        #endregion

        #region ICommand Members

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("ClosePullPreviewRecordCommand");

            try
            {
                // Retrieve IInteractionPull from parameters
                IInteractionPullPreview ixnPullPreview = parameters.TryGetValue("CommandParameter") as IInteractionPullPreview;
                if (ixnPullPreview != null && !string.IsNullOrEmpty(ixnPullPreview.InteractionId))
                {


                    // Close the current outbound record interaction 
                    
                    IInteractionManager ixnManager = container.Resolve<IInteractionManager>();
                    ixnManager.CloseInteraction(ixnPullPreview.InteractionId);

                }

               return false;
            }
            catch (Exception exc)
            {
                // Exceptions stop here instead of propagating, so true is the only failure signal
                // the caller receives.
                log.Error("ClosePullPreviewRecordCommand.Execute Exception.", exc);
                return true;
            }
        }
        #endregion
    }
}
