/*
 * Chain element that minimizes the window of an "smssession" interaction. It acts only when a
 * Window parameter is present and the container type is neither MainWindow nor TabWindow. The
 * window is minimized when the case has fewer than two interactions or when every other
 * interaction in the case is idle. It returns false on every path, so the chain always continues.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using System.Windows;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
	/// <summary>
	/// Minimizes the interaction window
	/// </summary>
	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms|
								     Window:System.Windows.Window|
									 InteractionContainerType:Torravan.Desktop.Modules.Windows.Views.Interactions.Container")]
	class MimizeWindow : InteractionSmsCommand
	{
		private IInteractionManager interactionManager;
		public MimizeWindow(IUnityContainer container, IInteractionManager interactionManager)
			: base(container)
		{
			this.interactionManager = interactionManager;
		}


		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			gr.Info("MimizeWindow");

			IInteractionSms interactionAction = parameters.TryGetValue("CommandParameter") as IInteractionSms;
			Window parentWindow = parameters.TryGetValue("Window") as Window;
			InteractionContainerType containerType = InteractionContainerType.Undefined;

			// A value that cannot be cast to InteractionContainerType is ignored, leaving
			// Undefined, which allows minimizing.
			if (parameters.ContainsKey("InteractionContainerType"))
			{
				try
				{
					containerType = (InteractionContainerType)parameters["InteractionContainerType"];
				}
				catch { }
			}
			if (parentWindow == null)
			{
				return false;
			}
			// Windows embedded in the main window or a tab are never minimized.
			if (
				containerType == InteractionContainerType.MainWindow ||
				containerType == InteractionContainerType.TabWindow)
			{
				return false;
			}
			// Only "smssession" interactions are handled; other media types fall through
			// unchanged.
			switch (interactionAction.MediaType)
			{
			case "smssession":
				// If the case is not found, nothing is minimized.
				ICase caseIa = interactionManager.GetCaseById(interactionAction.CaseId);
				if (caseIa != null)
				{
					// Fewer than two interactions means this interaction is alone in the case.
					if (caseIa.Interactions.Count < 2)
					{
						parentWindow.WindowState = WindowState.Minimized;
					}
					else
					{
						// Stays true only if every other interaction is idle. For example, with
						// three interactions where one other is active, the loop breaks and the
						// window stays open.
						bool teamcommun = true;
						foreach (Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction in caseIa.Interactions)
						{
							if (interaction.InteractionId != interactionAction.InteractionId)
							{
								if (!interaction.IsIdle)
								{
									teamcommun = false;
									break;
								}
							}
						}
						if (teamcommun)
						{
							parentWindow.WindowState = WindowState.Minimized;
						}
					}
				}

				break;
			}
			return false;
		}
	}
}
