/*
 * Reschedules the outbound record of an interaction as one step in a chain of commands, using the
 * parameters dictionary as state between runs. It does nothing when cleanup or do-not-call is
 * flagged, when there is no chain record, or when a rescheduled record is already stored. After an
 * earlier error it returns false if that error was a timeout and true otherwise. When there is no
 * earlier error, it asks the reschedule toolbar view model in the interaction's UserData to
 * reschedule, on the UI dispatcher. A failure sets the error flags, and a success stores the
 * record so that later runs return early.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundReschedule.Toolbar;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteraction")]
	internal class RescheduleOutboundRecordCommand : OutboundCommand
	{
		public RescheduleOutboundRecordCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
            log.Info("RescheduleOutboundRecordCommand");
			// The as bool? cast gives null for a missing or non-bool entry, so only an explicit
			// true skips the command.
			bool? bparam = parameters.TryGetValue("InteractionCleanUp") as bool?;
			if (bparam.HasValue && bparam == true)
			{
				log.Debug("RescheduleOutboundRecordCommand : InteractionCleanUp set, so do nothing");
				return false;
			}
			bparam = parameters.TryGetValue("DoNotCall") as bool?;
			if (bparam.HasValue && bparam == true)
			{
				log.Debug("RescheduleOutboundRecordCommand : DoNotCall = true... Do not set call result!");
				return false;
			}
        
            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            if (interaction == null || !interaction.HasOutboundChainRecord)
                return false;

            // C79-953 : Add logs and retrieve rescheduledRecord if record already rescheduled and nothing changed in the agent screen
            IRecord rescheduledRecord = null;

            // A stored record means an earlier run already rescheduled it, so this run returns
            // false and the record is not rescheduled again.
            if (parameters.ContainsKey("RescheduledRecord"))
            {
                rescheduledRecord = parameters.TryGetValue("RescheduledRecord") as IRecord;
                if (rescheduledRecord != null)
                {
                    log.Debug("[.Outbound.Reschedule.] RescheduleOutboundRecordCommand : cmd param contains rescheduledRecord " + rescheduledRecord.RecordHandle + "... record already rescheduled !");
                    return false;
                }
            }

            // C79-953 : Check of RescheduleRecordError & RescheduledRecordTimeout

            bool? br = null;
            // These flags are set further down by a failed run. They only matter if the same
            // dictionary is passed to Execute again.
            if (parameters.ContainsKey("RescheduledRecordError"))
            {
                br =  parameters.TryGetValue("RescheduledRecordError") as bool?;
                if (br.HasValue && br == true)
	            {
                    log.Debug("[.Outbound.Reschedule.] RescheduleOutboundRecordCommand : cmd param contains RescheduledRecordError " + br + "... record already rescheduled (Error!)");
                    
                    var bto = parameters.TryGetValue("RescheduledRecordTimeout") as bool?;
                    if (bto.HasValue && bto.Value)
                    {
                        // A previous attempt had timed out... do not retry in the same Execute
                        log.Debug("[.Outbound.Reschedule.] RescheduleOutboundRecordCommand : record rescheduled action has timed out... do not apply Reschedule this time...");
                        return false;
                    }

                    // A non-timeout error breaks the chain on every run that sees the flag without
                    // the timeout flag.
                    return true;
	            }
            }

			if (!(interaction.UserData is IDictionary<string, object>))
			{
				log.Debug("RescheduleOutboundRecordCommand : interaction.UserData is null");
				// If UserData is not a dictionary, the toolbar view model cannot be looked up, so
				// the chain is broken.
				return true;
			}

			// The default is OK. With no Application.Current or no view model, control reaches the
			// end with rescheduledRecord still null and returns false, so nothing is rescheduled.
			RescheduleResult rescheduleResult = RescheduleResult.RescheduleOK;
			if (Application.Current != null)
			{
				// Invoke blocks until the view model call finishes, so rescheduleResult and the
				// out record are assigned before the checks below.
				Application.Current.Dispatcher.Invoke((Action)(() =>
				{
                    var rescheduleVM = ((IDictionary<string, object>)interaction.UserData).TryGetValue("RescheduleToolbarViewModel") 
                                        as Torravan.Desktop.Modules.Outbound.Windows.OutboundReschedule.Toolbar.RescheduleToolbarViewModel;
					if (rescheduleVM != null)
					{
						rescheduleResult = rescheduleVM.RescheduleRecordWithResult(out rescheduledRecord);
					}
					else
						log.Debug("RescheduleOutboundRecordCommand : RescheduleToolbarViewModel is null");
				}));
			}

            // C79-953 : If Reschedule ERROR and especially bad timeout (Open Media servers timeout or pickup error...)
            if (rescheduleResult != RescheduleResult.RescheduleOK)
            {
                parameters["RescheduledRecordError"] = true;

                // On a timeout both flags are set and the chain continues. A later run with the
                // same dictionary then returns false at the timeout check without trying again.
                if (rescheduleResult == RescheduleResult.RescheduleTimeout)
                {
                    parameters["RescheduledRecordTimeout"] = true;
                    return false;
                }

                return true;
            }

			if (rescheduledRecord != null)
			{
				log.Debug("[.Outbound.Reschedule.] RescheduleOutboundRecordCommand[" + interaction.ToString() + "] : Add RescheduledRecord to chainCommand parameters");
				// Storing the record makes a repeated Execute return early at the
				// RescheduledRecord check.
				parameters["RescheduledRecord"] = rescheduledRecord;
			}
            
            return false;   // return false to continue the chain of command (true => break the chain of command execute...)

		}
	}
}
