/*
 * Asks the agent to confirm ending a chat when the interaction's contextual options enable that
 * prompt. Execute picks an owner window, shows a localized Yes/No box on that window's UI thread,
 * stores the outcome in the shared parameters under "PromptForEnd" and returns it.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;
using IWMessageBox = Torravan.Desktop.Modules.Windows.IWMessageBox;

namespace Torravan.Desktop.Modules.OpenMedia.Interactions.Chat
{

	[ElementOfCommand(
		parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction |
								   ConfirmParentWindow: System.Window.Window")]
	class PromptForEndChatCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;
		public PromptForEndChatCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("PromptForEndChatCommand");
		}

		public virtual string Name { get; set; }
		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("PromptForEndChatCommand");
			try
			{
				Window confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;
				if (null == confirmParentWindow)
					confirmParentWindow = System.Windows.Application.Current.MainWindow;

				IInteraction commandParameter = parameters.TryGetValue("CommandParameter") as IInteraction;
				var AppOptions = OpenMediaOptions.GetContextualInstance(commandParameter);
				bool promptForEnd = false;
				// With the prompt option off, no dialog appears and promptForEnd stays false.
				if (AppOptions.ChatPromptForEnd)
				{
					IWMessageBox.IWMessageBoxResult result = IWMessageBox.IWMessageBoxResult.Yes;
					// The question text is looked up for the current culture, with the English
					// sentence as the default.
					string msg2 = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture).Translate("Windows.ChatView.PromptForEnd", "String", "Are you sure you want to end this conversation ?", typeof(string)) as string;
					// Invoke runs synchronously on the window's dispatcher, so promptForEnd is set
					// before the debug log and the dictionary write read it.
					confirmParentWindow.Dispatcher.Invoke(new Action(() =>
					{
						result = IWMessageBox.IWMessageBoxView.Show(confirmParentWindow, msg2, IWMessageBox.IWMessageBoxButtons.YesNo, IWMessageBox.MessageBoxIcon.Question);
						// promptForEnd becomes true only when the agent answers No; a Yes answer
						// keeps it false.
						promptForEnd = result == IWMessageBox.IWMessageBoxResult.No;
						IWMessageBox.IWMessageBoxView.DestroyBoxResult();
					}));
				}
				if (log.IsDebugEnabled) log.DebugFormat("PromptForEndChatCommand  PromptForEnd:{0}, {1}", promptForEnd, commandParameter);
				parameters["PromptForEnd"] = promptForEnd;
				return promptForEnd;
			}
			catch
			{
				// Any exception is logged and the command returns false without writing
				// PromptForEnd into the parameters.
				log.Error("An error occurs in PromptForEndChatCommand. Don't care about this");
				return false;
			}
		}
	}
}
