/*
 * Forwards an open-media interaction's id and its attached data to the contact history, which
 * updates the UCS record; the command itself keeps no state and changes no parameters.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using System.Collections.Generic;


namespace Torravan.Desktop.Modules.Contacts
{
    [ElementOfCommand(parameters = @"CommandParameter: System.String (interactionId)|
                                     OpenMediaInteractionAttachedData: Torravan.Enterprise.Commons.Collections.KeyValueCollection")]
    internal class UpdateOpenMediaUCSCommand : InteractionUCSCommand
    {
        public UpdateOpenMediaUCSCommand(IUnityContainer container, IContactHistoric contactHistory)
            : base(container, contactHistory)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("UpdateOpenMediaUCSCommand");
            // A CommandParameter that is not a string, or is absent, casts to null and skips the
            // update; an empty string still passes the check.
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            // Only the interaction id is required; missing attached data is passed on as null.
            if (interactionId != null)
            {
                contactHistory.UpdateInteractionOpenMediaUCS(interactionId, 
					parameters.TryGetValue("OpenMediaInteractionAttachedData") as KeyValueCollection);
            }

            // Returns false whether or not the update ran.
            return false;
        }
    }
}
