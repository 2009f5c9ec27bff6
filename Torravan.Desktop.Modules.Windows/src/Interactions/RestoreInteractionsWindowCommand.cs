/*
 * Command-chain element that restores a minimized interactions window passed as CommandParameter
 * and then has the window save its position. It reads only CommandParameter; the Interaction and
 * Case parameters named in the attribute are not used. It always returns false.
 */
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
	[ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Windows.Interactions.IInteractionsWindow|\r\n"
						+ "\t\t\t\t\t\t\t\t\tInteraction: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction|\r\n"
						+ "\t\t\t\t\t\t\t\t\tCase: Torravan.Desktop.Modules.Core.Model.Interactions.ICase")]
	internal class RestoreInteractionsWindowCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;

		public RestoreInteractionsWindowCommand( IUnityContainer container )
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("RestoreInteractionsWindowCommand");
		}

		public virtual string Name { get; set; }

		public virtual bool Execute( IDictionary<string, object> parameters, IProgressUpdater progressUpdater )
		{
			log.Info("RestoreInteractionsWindowCommand");

            // Yields null when the key is missing or the value is not an IInteractionsWindow.
            IInteractionsWindow window = parameters.TryGetValue<string, object>("CommandParameter") as IInteractionsWindow;

            Window w = window as Window;
            // Only a minimized WPF Window is restored; windows in the normal or maximized state
            // keep their state.
            if (w != null && w.WindowState == WindowState.Minimized)
            {                
                WindowHelper.RestoreWindow(w);
            }

            // Runs after any restore, so the saved position reflects the restored window rather
            // than the minimized one.
            window.SaveWindowPosition();

			return false;
		}
	}
}
