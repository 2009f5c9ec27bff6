/*
 * Shows a toaster window handed to a command step. Execute reads "CommandParameter" from the
 * parameter dictionary, and if the value is both an IToasterMessageWindow and a WPF Window, shows
 * it without giving it focus. Otherwise it logs an error that includes the id of the
 * "BroadcastMessage" entry. The attribute declares the parameter names the step expects, and
 * Execute returns false on both paths.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
	#region ElementOfCommandAttribute
	[ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Windows.Views.Toaster.IToasterWindow|
									BroadcastMessage: Torravan.Desktop.Modules.Core.Model.Broadcast.IBroadcastMessage")]
	#endregion
	internal class ShowMessageToasterWindowCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;

		public ShowMessageToasterWindowCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			// A child logger named after the command lets its log entries be told apart from other
			// components.
			log = log.CreateChildLogger("ShowMessageToasterWindowCommand");
		}

		public virtual String Name { get; set; }

		public virtual Boolean Execute(IDictionary<String, Object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("ShowMessageToasterWindowCommand");
			// Two casts in a row: the value must implement IToasterMessageWindow and also derive
			// from Window. If either fails, toasterWindow is null and control goes to the error
			// branch.
			var toaster = parameters.TryGetValue("CommandParameter") as IToasterMessageWindow;
			var toasterWindow = toaster as Window;
			if ( toasterWindow != null ) 
			{
				// With ShowActivated false, Show displays the window without activating it, so
				// keyboard focus stays where the user is working.
				toasterWindow.ShowActivated = false;
				toasterWindow.Show();
			}
			else
			{
				var message = parameters.TryGetValue("BroadcastMessage") as IBroadcastMessage;
				// The message is only used for logging. A missing or differently typed entry is
				// logged as the literal text null.
				log.ErrorFormat( "ShowMessageToasterWindowCommand, the toaster window is null (message={0})",
					( message != null ) ? message.Id : "null" );
			}
			return false;
		}
	}
}
