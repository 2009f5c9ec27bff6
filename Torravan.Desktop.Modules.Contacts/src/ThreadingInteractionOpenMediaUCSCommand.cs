/*
 * Command element that records a parent interaction id in the user data when threading of these
 * interactions is enabled in the contact options. It edits the shared parameters dictionary in
 * place, so later elements of the same command see the change.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using System.Collections.Generic;


namespace Torravan.Desktop.Modules.Contacts
{
	[ElementOfCommand(parameters = @"ParentInteractionId: System.String")]
	internal class ThreadingInteractionOpenMediaUCSCommand : InteractionUCSCommand
	{
		public ThreadingInteractionOpenMediaUCSCommand(IUnityContainer container, IContactHistoric contactHistory)
			: base(container, contactHistory)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("ThreadingInteractionOpenMediaUCSCommand");
			string parentInteractionID = parameters.TryGetValue("ParentInteractionId") as string;

			// if no threadId was found, exit the command
			if (string.IsNullOrEmpty(parentInteractionID))
				return false;

            // is the threading for UCS interactions enabled?
            if (!ContactsOptions.Default.ContactEnableThreadingUCSInteraction)
			{
				// With threading off, the parent id is removed from the parameters so later steps
				// do not act on it.
				parameters.Remove("ParentInteractionId");
				return false;
			}

			KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
			if (userData == null)
			{
				// A missing UserData entry, or one that is not a KeyValueCollection, is replaced
				// by a new empty collection stored back into the parameters.
				userData = new KeyValueCollection();
				parameters["UserData"] = userData;
			}

            // A parent id already present in the user data is kept rather than overwritten.
            if (!userData.ContainsKey("IW_ParentInteractionsUCS"))
            {
                userData["IW_ParentInteractionsUCS"] = parentInteractionID;
            }

            return false;
		}
	}
}
