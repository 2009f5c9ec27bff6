/*
 * Shows an interaction toaster window handed to a command step. Execute takes "CommandParameter",
 * and if it is both an IToasterWindow and a WPF Window, shows it without activation. Otherwise it
 * logs an error naming the case id and interaction id found in the parameters. Execute returns
 * false whether or not a window was shown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
	#region ElementOfCommandAttribute
	[ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Windows.Views.Toaster.IToasterWindow|
									Interaction: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
	#endregion
	internal class ShowToasterWindowCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;

		public ShowToasterWindowCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("ShowToasterWindowCommand");
		}

		public virtual String Name { get; set; }

		public virtual Boolean Execute(IDictionary<String, Object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("ShowToasterWindowCommand");
			var toaster = parameters.TryGetValue("CommandParameter") as IToasterWindow;
			// Both casts must succeed: a value that implements IToasterWindow but is not a Window
			// still ends in the error branch.
			var toasterWindow = toaster as Window;
			if ( toasterWindow != null ) 
			{
				// Setting ShowActivated to false before Show keeps focus on the user's current
				// window while the toaster appears.
				toasterWindow.ShowActivated = false;
				toasterWindow.Show();
			}
			else
			{
				// The Case and Interaction entries are read only to enrich the log. Each is cast
				// with as, so a missing or differently typed entry appears as the text null.
				var case_interaction = parameters.TryGetValue("Case") as ICase;
				var media_interaction = parameters.TryGetValue("Interaction") as IInteraction;
				log.ErrorFormat( "ShowMessageToasterWindowCommand, the toaster window is null (case={0}; interaction={1})",
					( case_interaction != null ) ? case_interaction.CaseId : "null",
					( media_interaction != null ) ? media_interaction.InteractionId : "null" );
			}
			return false;
		}
	}
}
