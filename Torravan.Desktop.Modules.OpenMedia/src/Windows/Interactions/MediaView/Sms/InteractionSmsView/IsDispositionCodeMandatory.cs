/*
 * Chain element that blocks completion of an sms or mms interaction while its disposition code is
 * mandatory but has no selected value. In that case it publishes an event asking the disposition
 * view for that interaction to expand, and it raises a warning alert on the case that carries the
 * code's label. It then sets IsDispositionCodeMandatory to true and returns true to stop the
 * chain. Other media types, and codes that are optional, absent or already chosen, return false so
 * the chain continues.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using System.Windows;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Infrastructure.Events;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms")]
	class IsDispositionCodeMandatory : InteractionSmsCommand
    {
        public IsDispositionCodeMandatory(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            gr.Info("IsDispositionCodeMandatory");
            IInteractionSms interactionSms = parameters.TryGetValue("CommandParameter") as IInteractionSms;
            // Only "sms" and "mms" are checked; any other media type skips to the final return.
            switch (interactionSms.MediaType)
            {
                case "sms":
                case "mms":
                    // All three conditions must hold. For example, a mandatory code with a
                    // selected value lets the chain continue.
                    if (interactionSms.DispositionCode != null && interactionSms.DispositionCode.IsMandatory && interactionSms.DispositionCode.SelectedDispositionCodeValue == null)
                    {
                        container.Resolve<IEventAggregator>().GetEvent<DispositionCodeEvent>().Publish(new DispositionCodeAlert { ExpandView = true, InteractionId = interactionSms.InteractionId });
                        container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(interactionSms.CaseId) { Id = "Warning.DispositionCode.IsMandatory", Target = "Text", Parameters = new object[] { interactionSms.DispositionCode.Label } });
                        parameters["IsDispositionCodeMandatory"] = true;
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
}
