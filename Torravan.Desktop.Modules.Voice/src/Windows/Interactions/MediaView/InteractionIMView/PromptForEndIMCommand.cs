/*
 * Asks the user to confirm ending an IM conversation when the interaction's voice options request
 * it, then stores the answer under "PromptForEnd" in the parameters and returns it. The dialog's
 * parent is "ConfirmParentWindow" if supplied, otherwise the application's main window. The dialog
 * runs through the parent window's Dispatcher.Invoke, so the call blocks until the user answers.
 * The contextual voice options are removed after every run, whether or not a prompt appeared.
 */
namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMView
{
	using System.Collections.Generic;
	using System.Windows;
	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Infrastructure.Commands;
	using Torravan.Desktop.Modules.Core.Model.Interactions;
	using Torravan.Platform.Commons.Logging;
	using Tomers.WPF.Localization;
	using Torravan.Desktop.Modules.Windows.IWMessageBox;
	using System.Windows.Threading;
    using Microsoft.Practices.Unity;

	[ElementOfCommand(parameters =
		"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction |\r\n" +
		"\t\t\t\t\t\t\t\t   ConfirmParentWindow: System.Window.Window")]
	internal class PromptForEndIMCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;

		public PromptForEndIMCommand(Microsoft.Practices.Unity.IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			// The child logger replaces the resolved root logger.
			log = log.CreateChildLogger("PromptForEndIMCommand");
		}

		public virtual string Name { get; set; }

		private Window GetMainWindow()
		{
			if (Application.Current == null)
			{
				return null;
			}

			// Off the UI thread, this method calls itself again through the dispatcher at Send
			// priority, so MainWindow is read only on the UI thread.
			if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
			{
				return Application.Current.Dispatcher.Invoke(
						DispatcherPriority.Send, new GetMainWindowDelagate(GetMainWindow)) as Window;
			}

			return Application.Current.MainWindow;
		}

		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("PromptForEndIMCommand");
			var confirmParentWindow =
				parameters.TryGetValue("ConfirmParentWindow") as Window ?? GetMainWindow();
			
			var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

			// Stays false when no prompt is configured, so ending goes ahead without asking.
			var promptForEnd = false;

			var voiceOptions = VoiceOptions.GetContextualInstance(interaction);

			if (voiceOptions.IMPromptForEnd)
			{
				var message = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture)
					.Translate(
						"Windows.IMView.PromptForEnd",
						"String",
						"Are you sure you want to end this conversation ?",
						typeof(string)) as string;

				IWMessageBoxResult result = IWMessageBoxResult.Yes;
				confirmParentWindow.Dispatcher.Invoke(() =>
				{
					result = IWMessageBoxView.Show(
						confirmParentWindow,
						message,
						IWMessageBoxButtons.YesNo,
						MessageBoxIcon.None);
					// True only when the user answers No, meaning the user chose not to end.
					promptForEnd = (result == IWMessageBoxResult.No);
					IWMessageBoxView.DestroyBoxResult();
				});
			}

			VoiceOptions.RemoveContextualInstance(interaction);
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("PromptForEndIMCommand  PromptForEnd:{0}, {1}", promptForEnd, interaction);
			}
			// Written back into the caller's dictionary so code after this command can read the
			// choice.
			parameters["PromptForEnd"] = promptForEnd;
			return promptForEnd;
		}

		private delegate Window GetMainWindowDelagate();
	}
}
