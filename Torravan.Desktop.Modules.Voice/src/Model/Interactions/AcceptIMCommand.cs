using System.Collections.Generic;

using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;


namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	/// <summary>
	/// Accept a call
	/// </summary>
	[ElementOfCommand(
		parameters=@"CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionIM")]
	class AcceptIMCommand : InteractionIMCommand
	{
		public AcceptIMCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters,
			IProgressUpdater progress)
		{
			log.Info("AcceptIMCommand");
			IInteractionIM interaction = parameters.TryGetValue("CommandParameter") as IInteractionIM;
			// A missing or wrongly typed parameter is ignored without error.
			if (interaction == null)
			{
				return false;
			}

			// IW_AcceptWho is attached only while the interaction is not idle. IsAccepted is set
			// on every path that reaches it.
			if (!interaction.IsIdle) // To avoid duplicate entries for clicking Accept button several times. GSXXX-16003   
			{
				if (interaction.Owner.FormattedObject != null)
				{
					interaction.SetAttachedData("IW_AcceptWho", interaction.Owner.FormattedObject.FormattedString); // This value will be translated in grid by display.
				}
				else
				{
					interaction.SetAttachedData("IW_AcceptWho", interaction.Owner.Name); // This value will be translated in grid by display.
				}
			}

			interaction.IsAccepted = true;

			return false;
		}
	}
}
