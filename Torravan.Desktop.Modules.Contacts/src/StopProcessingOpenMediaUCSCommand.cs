/*
 * Command element that, given an interaction id in CommandParameter, tells the contact history
 * service that the open-media interaction has stopped. It passes along the user data, the note pad
 * text and whether the server date applies for the given media type.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using System.Collections.Generic;


namespace Torravan.Desktop.Modules.Contacts
{
    [ElementOfCommand(parameters=@"CommandParameter: System.String (interactionId)|
				UserData: Torravan.Enterprise.Commons.Collections.KeyValueCollection|
				NotePad: System.String|
                MediaType: System.String")]
    internal class StopProcessingOpenMediaUCSCommand : InteractionUCSCommand
    {
        public StopProcessingOpenMediaUCSCommand(IUnityContainer container, IContactHistoric contactHistory)
            : base(container, contactHistory)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("StopProcessingOpenMediaUCSCommand");
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            // Without a string id nothing is reported to the history service.
            if (interactionId != null)
            {
                bool useServerDate = contactHistory.UseServerDate(parameters.TryGetValue("MediaType") as string);
                string note = parameters.TryGetValue("NotePad") as string;
                contactHistory.StoppedInteractionOpenMediaUCS(interactionId, 
					parameters.TryGetValue("UserData") as KeyValueCollection, useServerDate, note);
            }
            // False is returned whether or not the history was updated.
            return false;
        }
    }
}
