/*
 * Decides whether a push preview interaction may be closed and reports the answer in
 * parameters["Result"]. For a push preview with a bundle id, a bundle holding more than two
 * interactions sets Result to true and returns false. Otherwise Result is set to false, a warning
 * alert goes to the case's section, and true is returned. Without a push preview or bundle id,
 * nothing is written and false is returned; exceptions are logged and return true.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    class PossibleToClosePushPreviewCommand : OutboundCommand
    {
        public PossibleToClosePushPreviewCommand(IUnityContainer container) 
            : base(container)
        {
        }

        public override string Name
        {
            get { return "PossibleToClosePushPreviewCommand"; }
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("PossibleToClosePushPreviewCommand.Execute");

            try
            {
                IInteractionPushPreview ixnPushPreview = parameters.TryGetValue("CommandParameter") as IInteractionPushPreview;
                if (ixnPushPreview != null 
                    && !string.IsNullOrEmpty(ixnPushPreview.BundleId))
                {
                    IInteractionManager ixnManager = container.Resolve<IInteractionManager>();
                    IInteractionsBundle bundle = ixnManager.GetBundleById(ixnPushPreview.BundleId);
                    // Example: a bundle of 3 interactions passes, while 2 interactions, a null
                    // list or a bundle id the manager does not know all lead to the warning.
                    if ((bundle != null)
                        && (bundle.Interactions != null)
                        && (bundle.Interactions.Count > 2)) // Ixn Push tre + Other contact involved in the same case
                    {
                        parameters["Result"] = true;

                        return false;
                    }

                    parameters["Result"] = false;

                    IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                    // The alert goes to the section named by the preview's CaseId, with Warning
                    // severity and an empty parameter array.
                    eventAggregator.GetEvent<AlertEvent>().Publish( new Alert()
                                {
                                    Section = ixnPushPreview.CaseId,
                                    Severity = SeverityType.Warning,
                                    Id = "Outbound.PreviewOutbound.TreatmentBeforeClose",
                                    Target = "Text",
                                    Parameters = new object[] { }
                                });
                    return true;
                }
                
                return false;
            }
            catch (Exception exc)
            {
                log.Error("PossibleToClosePushPreviewCommand.Execute Exception.", exc);
                return true;
            }
        }
    }
}
