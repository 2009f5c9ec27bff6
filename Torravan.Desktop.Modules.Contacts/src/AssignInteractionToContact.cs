/*
 * Merges a UCS interaction into another contact by building an interaction handling response and
 * passing it to the contact handling service. Four strings are read from the caller's parameter
 * dictionary, and only the three ids are required. On failure, when an alert section name was
 * given, an error text is written back into the same dictionary under
 * AssignInteractionToContactError and an AlertError is published through the event aggregator. The
 * return value is inverted: false means the assignment succeeded, and true covers missing ids, a
 * failed call or a caught exception.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Requests;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// AssignInteractionToContactError is the only output: it is added to the caller's dictionary
    /// and only on the failure path with an alert section name.
    /// </summary>
    [ElementOfCommand(parameters =
            @"DestinationContactId: System.String|
								ContactIdBeforeMerge: System.String|
								UCSInteractionId: System.String|
								AlertSectionName: System.String|
								AssignInteractionToContactError: System.String, output parameter")]
    internal class AssignInteractionToContact : ContactCommand
    {
        private readonly IContactHandling contactHandling;
        private readonly IEventAggregator aggregator;

        public AssignInteractionToContact(IUnityContainer container, IContactHandling contactHandling, IAgent agent, IEventAggregator aggregator) : base(container, agent)
        {
            this.contactHandling = contactHandling;
            this.aggregator = aggregator;
	    }

        /// <summary>
        /// Returns the negation of the handling call's result, so a caller sees false only after a
        /// successful assignment.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            try
            {
                log.Info("AssignInteractionToContact");

                // Each value stays null when its key is absent or holds something other than a
                // string, because the casts below use as.
                string destinationContactId = null;
                string contactIdBeforeMerge = null;
                string interactionUCSId = null;
                string alertSectionName = null;

                object param = null;
	            if (parameters.TryGetValue("DestinationContactId", out param))
	            {
	                destinationContactId = param as string;
	            }

                if (parameters.TryGetValue("ContactIdBeforeMerge", out param))
                {
                    contactIdBeforeMerge = param as string;
                }

	            if (parameters.TryGetValue("UCSInteractionId", out param))
	            {
	                interactionUCSId = param as string;
	            }

	            if (parameters.TryGetValue("AlertSectionName", out param))
	            {
	                alertSectionName = param as string;
	            }

                bool bResult = false;

                // AlertSectionName is optional and does not gate the request; if any of the three
                // ids is missing, bResult stays false and the method returns true without
                // contacting the service.
                if ((destinationContactId != null) && (contactIdBeforeMerge != null) && (interactionUCSId != null) )
                {
                    // Both the response and its interaction come from the container; only the
                    // interaction's Id is set, and the request type is stored as both the type and
                    // its source.
                    IInteractionHandlingResponse response = container.Resolve<IInteractionHandlingResponse>();
                    response.interaction = container.Resolve<IIWInteraction>();
                    response.interaction.Id = interactionUCSId;
                    response.ucsRequestType = RequestType.MergeThisInteraction;
                    response.ucsRequestTypeSource = RequestType.MergeThisInteraction;

                    var fromContactId         = contactIdBeforeMerge;
                    var toContactId           = destinationContactId;
                    var historicInteractionId = interactionUCSId;

                    // Nested history entry recording the move from the pre-merge contact to the
                    // destination; it travels inside the data source under the HistoricMessage
                    // key.
                    var headerHistoricMessage = new Dictionary<string, object> 
                        { 
                            {"HistoricMessage", RequestType.MergeThisInteraction },
                            {"FromContactId",   fromContactId},
                            {"ToContactId",     toContactId},
                            {"InteractionId",   historicInteractionId },
                        };

                    var dataSource = new Dictionary<string, object>
                        { 
                            {"ActionMessage", RequestType.MergeThisInteraction },
                            {"InteractionIdToUpdate", historicInteractionId },
                            {"HistoricMessage", headerHistoricMessage },
                            {"EndHistoricMessage", true},
                        };

                    response.DataSource = dataSource;

                    bResult = contactHandling.AssignInteractionToContact(destinationContactId, interactionUCSId, response);
                    if (!bResult)
                    {
                        log.Info("MergeThisInteraction failed");

                        // Without an alert section name nothing is written back and no alert is
                        // shown, although the method still returns true.
                        if (!string.IsNullOrEmpty(alertSectionName))
                        {
                            if (string.IsNullOrEmpty(response.ErrorMessage))
                            {
                                // Add throws if the key is already present. The catch below then
                                // logs it, and the method returns true.
                                parameters.Add("AssignInteractionToContactError", "AssignInteractionToContact failed");
                                AlertEvent alerts = aggregator.GetEvent<AlertEvent>();
                                alerts.Publish(new AlertError(alertSectionName) { Id = "Contacts.ContactHistoryView.FailContactRequest", Target = "Text", Parameters = new[] { response.ErrorMessage } });
                            }
                            else
                            {
                                // The service's own error text is both the output parameter and
                                // the alert's sole parameter, and it selects the alert id with a
                                // description.
                                parameters.Add("AssignInteractionToContactError", response.ErrorMessage);
                                AlertEvent alerts = aggregator.GetEvent<AlertEvent>();
                                alerts.Publish(new AlertError(alertSectionName) { Id ="Contacts.ContactHistoryView.FailContactRequestDescription", Target = "Text", Parameters = new[] { response.ErrorMessage } });
                            }
                        }
                    }
                }
                
                // Inverted result: true when the call failed or was never made.
                return !bResult;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("AssignInteractionToContact Exception {0}", ex.Message);
            }
            // Reached only after an exception has been logged.
            return true;
        }
    }
}
