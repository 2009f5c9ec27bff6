/*
 * Strips the UCS parent-interaction link from a voice interaction's UserData when UCS threading is
 * off in the contact options, editing the collection in place.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using System.Collections.Generic;


namespace Torravan.Desktop.Modules.Contacts
{
	[ElementOfCommand(parameters = @"UserData: System.String")]
	internal class ThreadingInteractionVoiceUCSCommand : InteractionUCSCommand
	{
		public ThreadingInteractionVoiceUCSCommand(IUnityContainer container, IContactHistoric contactHistory)
			: base(container,contactHistory)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
            log.Info("ThreadingInteractionVoiceUCSCommand");
			KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;

			// The parent link is stripped only when threading is off. A missing UserData or key
			// leaves everything as is.
			if (userData != null && userData.ContainsKey("IW_ParentInteractionsUCS") &&
				!ContactsOptions.Default.ContactEnableThreadingUCSInteraction)
			{
				// The collection object is edited in place, so the change reaches anything else
				// holding the same UserData without writing it back to parameters.
				userData.Remove("IW_ParentInteractionsUCS");
			}

			// Returns false on every path.
			return false;
		}
	}
}
