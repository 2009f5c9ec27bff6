/*
 * Adds the logged-in agent's identity to the user data of an outbound email interaction. It takes
 * the email from "CommandParameter" and stops if either the email or its current enterprise
 * interaction is missing. Otherwise it fills the "UserData" collection, creating one when none is
 * passed in. Reviewer keys are added when the email is to be QA reviewed, and original-agent keys
 * when it is not. The collection is then stored back into the parameters. The method returns false
 * after that write and true on the missing-input and exception paths.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    using Infrastructure;

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionOutboundEmail")]
    class AddQAReviewDataEmailCommand : InteractionEmailCommand
    {
        public AddQAReviewDataEmailCommand(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("AddQAReviewDataEmailCommand");

            // A missing key and a value of another type both yield null here, because of the `as`
            // cast.
            var parameter = parameters.TryGetValue("CommandParameter") as IInteractionOutboundEmail;
            if (parameter == null || parameter.EntrepriseEmailInteractionCurrent == null)
            {
                log.Error("AddQAReviewDataEmailCommand EntrepriseEmailInteractionCurrent is null");
                // This exit returns true and leaves the parameter dictionary unchanged, so no
                // "UserData" entry is created.
                return true;
            }


            // This is read before the try block, so a caller-supplied collection is the one that
            // gets extended in place.
            KeyValueCollection kvCollection = parameters.TryGetValue("UserData") as KeyValueCollection;
            try
            {
                if (kvCollection == null)
                {
                    kvCollection = new KeyValueCollection();
                }

                // This single check picks one of the two mutually exclusive key sets; an email
                // never gets both.
                if (parameter.IsToBeQAReviewed())
                {
                    // The three reviewer keys all come from the same configured person: employee
                    // id, user name and database id.
                    kvCollection.Add("QAReviewerEmployeeId", Agent.ConfPerson.EmployeeID);
                    kvCollection.Add("QAReviewerUserName", Agent.ConfPerson.UserName);
                    kvCollection.Add("ReviewerId", Agent.ConfPerson.DBID);
                }
                else
                {
                    // The same EmployeeID value is stored twice, under a prefixed key and an
                    // unprefixed key.
                    kvCollection.Add("IW_OriginalAgentEmployeeId", Agent.ConfPerson.EmployeeID);
                    kvCollection.Add("OriginalAgentEmployeeId", Agent.ConfPerson.EmployeeID);
                    kvCollection.Add("OriginalAgentUserName", Agent.ConfPerson.UserName);
                }

                // The write-back matters when the collection was created above. When the caller
                // passed one in, this key already refers to the same object.
                parameters["UserData"] = kvCollection;
                return false;

            }
            catch (Exception exc)
            {
                // Any exception from the additions ends up here, possibly after some keys were
                // already added. The method then returns true without storing a newly created
                // collection.
                log.Error("AddQAReviewDataEmailCommand , Exception " + parameter, exc);
                return true;
            }
        }
    }
}
