/*
 * Creates a UCS interaction record for a contact through IContactHistoric and writes the new id
 * back into the caller's parameter dictionary under InteractionUCSId. For an idle interaction with
 * user data, the id is also stored in UserData under Contact.InteractionUCSId. Every path returns
 * false, including a caught exception.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Contacts
{
    [ElementOfCommand(parameters =
        @"ContactId: System.String|
								InteractionToCreate: IInteraction|
								InteractionUCSId: System.String, output parameter")]
    internal class CreateUCSInteraction : ContactCommand
    {
        public CreateUCSInteraction(IUnityContainer container, IAgent agent, IEventAggregator aggregator) : base(container, agent)
        {
	    }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            try
            {
                log.Info("CreateUCSInteraction");
                IInteraction interactionToCreate = null;
                string destinationContactId = null;

                object param = null;
                if (parameters.TryGetValue("ContactId", out param))
                {
                    destinationContactId = param as string;
                }

                if (parameters.TryGetValue("InteractionToCreate", out param))
                {
                    interactionToCreate = param as IInteraction;
                }

                // Both ContactId and an IInteraction are required; otherwise nothing is created or
                // written.
                if ((null != destinationContactId) && (null != interactionToCreate))
                {
                    IContactHistoric historic = container.Resolve<IContactHistoric>();

                    // The parent interaction id and start date are taken from the interaction
                    // being created.
                    var ret = historic.CreateInteractionUCS(interactionToCreate, interactionToCreate.ParentInteractionId, destinationContactId, interactionToCreate.StartDate);
                    // A null or empty id means nothing was created, so no output parameter is
                    // added.
                    if (!string.IsNullOrEmpty(ret))
                    {
                        log.Info("MergeThisInteraction succeed");
                        // Add throws when InteractionUCSId is already present; the catch logs it,
                        // the UserData update below is skipped, and the result is still false.
                        parameters.Add("InteractionUCSId", ret);

                        // The id goes into UserData only for idle interactions that carry user
                        // data.
                        if ((interactionToCreate.IsIdle) && (null != interactionToCreate.UserData))
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("CreateUCSInteraction , the interaction '{0}' is IsIdle, Update UserData for Notpad", interactionToCreate);
                            }
                            interactionToCreate.UserData["Contact.InteractionUCSId"] = ret;
                        }
                    }
                }
                
                return false;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("CreateUCSInteraction Exception {0}", ex.Message);
            }
            return false;
        }
    }
}
