/*
 * Closes the IM interaction passed as "CommandParameter" by resolving the interaction manager from
 * the container and closing the interaction by its id.
 */
namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMView
{
	using System.Collections.Generic;
	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Infrastructure.Commands;
	using Torravan.Desktop.Modules.Voice.Model.Interactions;
	using Torravan.Desktop.Modules.Core.Model.Interactions;
	using Microsoft.Practices.Unity;


	[ElementOfCommand(parameters =
		"CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionIM")]
	
	internal class CloseIMInteractionCommand : InteractionIMCommand
	{
		public CloseIMInteractionCommand(Microsoft.Practices.Unity.IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(
			IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("CloseIMInteractionCommand");
			var intIm = parameters.TryGetValue("CommandParameter") as IInteractionIM;
			// The manager is resolved from the container on every call rather than held in a
			// field.
			var iManager = container.Resolve<IInteractionManager>();
			iManager.CloseInteraction(intIm.InteractionId);
			// The result is false on every run, regardless of the close.
			return false;
		}
	}
}
