/*
 * A command step that stops the chain when an open-media interaction has a mandatory disposition
 * code with nothing selected. It reads the interaction from the "CommandParameter" entry and
 * writes its verdict to "Result". Only in the blocking case does it set Result false, publish an
 * event asking the disposition-code view for that interaction to expand, publish a warning alert
 * for the case, and return true. Every other path sets Result true and returns false.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.OpenMedia
{
	[ElementOfCommand(parameters = "Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
	class InteractionOpenMediaIsAvailbleDispositionCodeCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;

		public InteractionOpenMediaIsAvailbleDispositionCodeCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger(@"InteractionOpenMediaIsAvailbleDispositionCodeCommand");
		}

		#region IElementOfCommand Members

		public virtual string Name { get; set; }
		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionOpenMediaIsAvailbleDispositionCodeCommand");
			// The as cast yields null when the value is absent or of another type, and that case
			// is handled below.
			IInteractionOpenMedia interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;

			// With no interaction there is nothing to check, so it passes exactly like a satisfied
			// check.
			if (interactionOpenMedia == null)
			{
				parameters["Result"] = true;
				return false;
			}
			// An interaction with no disposition code object is treated as satisfied.
			if (interactionOpenMedia.DispositionCode != null)
			{
				Boolean mandatory = interactionOpenMedia.DispositionCode.IsMandatory;
				// Example: IsMandatory true and SelectedDispositionCodeValue null gives Result
				// false, two events, and a return of true; a selected value or a non-mandatory
				// code falls through to Result true.
				if (mandatory && interactionOpenMedia.DispositionCode.SelectedDispositionCodeValue == null)
				{
					//Warn the user the Disposition Code is mandatory
					parameters["Result"] = false;
					container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().
						GetEvent<DispositionCodeEvent>().
						Publish(new DispositionCodeAlert()
							{
								ExpandView = true,
								InteractionId = interactionOpenMedia.InteractionId
							});
					container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().
						GetEvent<AlertEvent>().
						Publish(
							new AlertWarning(interactionOpenMedia.CaseId)
							{
								Id = "Warning.DispositionCode.IsMandatory",
								Target = "Text",
								Parameters = new object[] { interactionOpenMedia.DispositionCode.Label }
							});
					return true;
				}
			}
			parameters["Result"] = true;
			return false;
		}

		#endregion
	}
}
