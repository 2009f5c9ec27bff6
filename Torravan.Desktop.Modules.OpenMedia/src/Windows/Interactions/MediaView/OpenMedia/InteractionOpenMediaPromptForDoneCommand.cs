/*
 * A command step that asks the user to confirm marking an open-media interaction as done, if the
 * options for that interaction enable the prompt for its media type. The dialog's owner is the
 * "ConfirmParentWindow" entry or, failing that, the application's main window. Answering No sets
 * Result false and returns true. Having no prompt, answering Yes, or hitting any exception sets
 * Result true and returns false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.OpenMedia
{
	[ElementOfCommand(parameters = @"Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia |
								   ConfirmParentWindow: System.Window.Window")]
	class InteractionOpenMediaPromptForDoneCommand : IElementOfCommand
	{
		/// <summary>
		/// Lets GetMainWindow pass itself to Dispatcher.Invoke when it is called off the UI thread.
		/// </summary>
		private delegate Window GetMainWindowDelagate();
		protected readonly IUnityContainer container;
		protected ILogger log;

		/// <summary>
		/// For a media type of "sms" this produces "Windows.sms.PromptForDone".
		/// </summary>
		private string ID_FORMAT = "Windows.{0}.PromptForDone";
		private string DEFAULT_ID = "Windows.Default.PromptForDone";

		public InteractionOpenMediaPromptForDoneCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger(@"PromptForDoneCommand");
		}

		private Window GetMainWindow()
		{
			if (Application.Current == null) return null;

			// MainWindow has to be read on the dispatcher's thread, so a call from another thread
			// re-invokes this method synchronously there at Send priority and returns its result.
			if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
			   return Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new GetMainWindowDelagate(GetMainWindow)) as Window;

			return Application.Current.MainWindow;
		}

		#region IElementOfCommand Members

		public virtual string Name { get; set; }
		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionOpenMediaPromptForDoneCommand");
			try
			{
				var confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;
				if (confirmParentWindow == null)
				{
					confirmParentWindow = GetMainWindow();
				}
				var interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
				if (interactionOpenMedia == null)
				{
					parameters["Result"] = true;
					return false;
				}

				var SMSOptions = OpenMediaOptions.GetContextualInstance(interactionOpenMedia);
				// This stays false when no prompt is shown, which lets the chain continue.
				bool result = false;
				string mediaType = interactionOpenMedia.MediaType;
				// With no window to own the dialog, no prompt is shown even when the option is on.
				if (confirmParentWindow != null && SMSOptions.OpenMediaPromptForDone(mediaType))
				{
					log.InfoFormat("InteractionOpenMediaPromptForDoneCommand for Interaction {0}", interactionOpenMedia);
					string message_id = string.Format(ID_FORMAT, mediaType);
					string message = LanguageDictionary.Current.TranslateFormat(message_id, "String", null);
					// A missing or empty translation for the media-specific id falls back to the
					// default message.
					if (string.IsNullOrEmpty(message))
					{
						message = LanguageDictionary.Current.TranslateFormat(DEFAULT_ID, "String");
					}
					IWMessageBoxResult iWMessageBoxResult = IWMessageBoxResult.Yes;
					// Invoke is synchronous, so result has been set by the dialog before it is
					// read below.
					confirmParentWindow.Dispatcher.Invoke(new Action(() =>
					{
						iWMessageBoxResult = IWMessageBoxView.Show(confirmParentWindow,
								   message,
								   IWMessageBoxButtons.YesNo,
							   MessageBoxIcon.Warning
							   );
						result = iWMessageBoxResult == IWMessageBoxResult.No;
						IWMessageBoxView.DestroyBoxResult();
					}));
				}
				if (log.IsDebugEnabled) log.DebugFormat("InteractionOpenMediaPromptForDoneCommand  PromptForDone:{0}, {1}", result, interactionOpenMedia);

				// The No answer leaves result true and blocks with Result false; Yes leaves it
				// false.
				if (result)
				{
					parameters["Result"] = false;
					return true;
				}
				else
				{
					parameters["Result"] = true;
					return false;
				}
			}
			catch (Exception ex)
			{
				// Errors never block completion: the step reports Result true as if the user had
				// confirmed.
				log.Error("An error occurs in InteractionOpenMediaPromptForDoneCommand. Don't care about this", ex);
				parameters["Result"] = true;
				return false;
			}
		}

		#endregion
	}
}
