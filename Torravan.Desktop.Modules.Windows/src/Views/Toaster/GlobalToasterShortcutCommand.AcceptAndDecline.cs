/*
 * Two commands act on the most recently added toaster: each takes the last presenter in the
 * inherited toaster controller's list, checks whether its content view implements
 * IToasterAcceptAndDecline, and then calls Accept or Decline on it. CanExecute and Execute repeat
 * the same lookup. The command is enabled only when, at the moment of the call, the newest
 * toaster's content can be accepted or declined.
 */
using System.Linq;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
	internal class GlobalAcceptToasterShortcutCommand : GlobalToasterShortcutCommand
	{
		public GlobalAcceptToasterShortcutCommand(IUnityContainer container)
			: base(container)
		{ }

		public override bool CanExecute(object parameter)
		{
			log.Debug("CanExecute");

			// Only the last presenter counts. LastOrDefault yields null on an empty list, which
			// makes the command unavailable.
			var toaster = toasterController.ToasterPresenterList.LastOrDefault();
			if (toaster != null)
			{
				// The as-cast gives null for content without accept/decline support, and that also
				// disables the command.
				var toasterAcceptAndDecline = toaster.GetContentView() as IToasterAcceptAndDecline;
				if (toasterAcceptAndDecline != null)
				{
					return true;
				}
			}
			return false;
		}

		public override void Execute(object parameter)
		{
			log.Debug("Execute");

			// The lookup is repeated instead of relying on an earlier CanExecute, because the list
			// may have changed in between. If nothing qualifies, the call does nothing.
			var toaster = toasterController.ToasterPresenterList.LastOrDefault();
			if (toaster != null)
			{
				var toasterAcceptAndDecline = toaster.GetContentView() as IToasterAcceptAndDecline;
				if (toasterAcceptAndDecline != null)
				{
					toasterAcceptAndDecline.Accept();
				}
			}
		}
	}
	internal class GlobalDeclineToasterShortcutCommand : GlobalToasterShortcutCommand
	{
		public GlobalDeclineToasterShortcutCommand(IUnityContainer container)
			: base(container)
		{ }

		public override bool CanExecute(object parameter)
		{
			log.Debug("CanExecute");

			var toaster = toasterController.ToasterPresenterList.LastOrDefault();
			if (toaster != null)
			{
				var toasterAcceptAndDecline = toaster.GetContentView() as IToasterAcceptAndDecline;
				if (toasterAcceptAndDecline != null)
				{
					return true;
				}
			}
			return false;
		}

		public override void Execute(object parameter)
		{
			log.Debug("Execute");

			// Same lookup as the accept command; only the final call differs.
			var toaster = toasterController.ToasterPresenterList.LastOrDefault();
			if (toaster != null)
			{
				var toasterAcceptAndDecline = toaster.GetContentView() as IToasterAcceptAndDecline;
				if (toasterAcceptAndDecline != null)
				{
					toasterAcceptAndDecline.Decline();
				}
			}
		}
	}
}
