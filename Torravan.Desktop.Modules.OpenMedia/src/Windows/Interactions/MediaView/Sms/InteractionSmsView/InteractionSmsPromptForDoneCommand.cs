/*
 * Chain element that asks the user to confirm finishing an SMS interaction when the
 * SmsPromptForDone option is on for that interaction. It reports the outcome twice. The Result
 * parameter is false and Execute returns true, stopping the chain, only when the user answers No.
 * Every other path, including a missing interaction, a disabled option, no parent window or an
 * exception, sets Result to true and returns false so later elements run. The dialog owner comes
 * from ConfirmParentWindow or, failing that, the application's main window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
	/// <summary>
	/// Asking for Done if the SmsPromptForDone option is set
	/// </summary>
	[ElementOfCommand(parameters = @"Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia |
								   ConfirmParentWindow: System.Window.Window")]
	class InteractionSmsPromptForDoneCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;
		/// <summary>
		/// Filled with "sms" to give "Windows.sms.PromptForDone"; DEFAULT_ID is the fallback when
		/// that key has no text.
		/// </summary>
		string ID_FORMAT = "Windows.{0}.PromptForDone";
		string DEFAULT_ID = "Windows.Default.PromptForDone";

		public InteractionSmsPromptForDoneCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("PromptForDoneCommand");
		}

		/// <summary>
		/// Returns the main window from any thread. Off the UI thread it re-invokes itself
		/// synchronously through the dispatcher at Send priority, so MainWindow is always read on
		/// the UI thread.
		/// </summary>
		private Window GetMainWindow()
		{
			if (System.Windows.Application.Current == null)
			{
				// can be in some unit testings
				return null;
			}
			if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				delegate_GetMainWindow del = new delegate_GetMainWindow(GetMainWindow);
				Window resMainWindow = System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, del) as Window;
				return resMainWindow;
			}
			else
				return System.Windows.Application.Current.MainWindow;
		}

		delegate Window delegate_GetMainWindow();

		public virtual string Name { get; set; }

		/// <summary>
		/// Execute the task
		/// </summary>
		/// <param name="parameters">A dictionary with parameters. Can be null.</param>
		/// <returns>True if no more command should run.</returns>
		public virtual bool Execute(IDictionary<string,object> parameters,IProgressUpdater progressUpdater)
		{
			log.Info("InteractionSmsPromptForDoneCommand");
			try
			{
				Window confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;	
				if (confirmParentWindow == null)
				{
					confirmParentWindow = GetMainWindow();
				}
				Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia interaction = parameters.TryGetValue("CommandParameter") as Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia;
				if (interaction == null)
				{
					// No interaction counts as approval.
					parameters["Result"] = true;
					return false;
				}
				// Options are resolved for this specific interaction, so SmsPromptForDone can
				// differ between interactions.
				OpenMediaOptions from = OpenMediaOptions.GetContextualInstance(interaction);
				bool cancel = false;
				// The prompt appears only when both an owner window exists and the option is set;
				// otherwise cancel stays false. The object cast makes this a plain reference null
				// check.
				if ((object)confirmParentWindow != null && from.SmsPromptForDone)
				{
					log.InfoFormat("InteractionSmsPromptForDoneCommand for Interaction {0}", interaction);
					string tmp = string.Format(ID_FORMAT, "sms");
					string message = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat(tmp, "String", (object[])null);
					if (string.IsNullOrEmpty(message))
					{
					message = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat(DEFAULT_ID, "String");
					}
					// Defaults to Yes, so if the dialog is skipped the interaction is treated as
					// approved.
					IWMessageBoxResult result = IWMessageBoxResult.Yes;
					// Invoke is synchronous, so cancel is already set by the time the code below
					// reads it.
					confirmParentWindow.Dispatcher.Invoke(new Action(() =>
					{
						result = IWMessageBoxView.Show(confirmParentWindow, message, IWMessageBoxButtons.YesNo, MessageBoxIcon.None);
						cancel = result == IWMessageBoxResult.No;
						IWMessageBoxView.DestroyBoxResult();
					}));
				}
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("InteractionSmsPromptForDoneCommand  PromptForDone:{0}, {1}", cancel, interaction);
				}
				if (cancel)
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
			catch (Exception inner)
			{
				// Errors are logged and treated as approval, so a failing prompt never blocks
				// completion.
				log.Error("An error occurs in InteractionSmsPromptForDoneCommand. Don't care about this", inner);
				parameters["Result"] = true;
				return false;
			}
		}
	}
}
