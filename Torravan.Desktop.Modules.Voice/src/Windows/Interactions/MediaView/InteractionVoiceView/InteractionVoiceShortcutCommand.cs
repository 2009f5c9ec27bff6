/*
 * Two global shortcut commands that act on the first voice interaction, in the interaction
 * manager's order, that can take the action. CanExecute and Execute each scan
 * interactionManager.Interactions on their own. Execute then looks up a named command chain
 * through the command manager and hands it to Utils.ExecuteAsynchronousCommand with the chosen
 * interaction under "CommandParameter". The answer command looks for a call that can be answered.
 * The release command looks for a call that can be released or reconnected and picks the chain to
 * match.
 */
#region Using

using System;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.Windows.Input;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;

#endregion Using

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceView
{
	/// <summary>
	/// Enabled while any voice interaction can answer a call.
	/// </summary>
	internal class GlobalAnswerCallShortcutCommand : ICommand
	{
		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly IInteractionManager interactionManager;
		private readonly ICommandManager commandManager;

		/// <summary>
		/// All dependencies arrive through the constructor, and the stored logger is a child named
		/// after the command.
		/// </summary>
		public GlobalAnswerCallShortcutCommand(IUnityContainer container,
			ILogger log,
			IInteractionManager interactionManager,
			ICommandManager commandManager)
		{
			this.container = container;
			this.log = log;

			this.log = log.CreateChildLogger("GlobalAnswerCallShortcutCommand");

			this.interactionManager = interactionManager;
			this.commandManager = commandManager;
		}
	
		public bool CanExecute(object parameter)
		{
			log.Info("CanExecute");

			IInteractionVoice interactionVoice = null;
			// Stops at the first voice interaction that can answer, so with several such calls
			// only the earliest in the manager's list counts.
			foreach (IInteraction item in interactionManager.Interactions)
			{
				var currentInteractionVoice = item as IInteractionVoice;
				if (currentInteractionVoice != null)
				{
					if (currentInteractionVoice.IsItPossibleToAnswerCall)
					{
						interactionVoice = currentInteractionVoice;
						break;
					}
				}
			}

			return (interactionVoice != null);
		}

		public event EventHandler CanExecuteChanged;

		public void Execute(object parameter)
		{
			log.Info("Execute");

			// The scan is repeated here rather than reusing CanExecute, so Execute acts on the
			// state at the time of the call and does nothing if no call can be answered any more.
			IInteractionVoice interactionVoice = null;
			foreach (IInteraction item in interactionManager.Interactions)
			{
				var currentInteractionVoice = item as IInteractionVoice;
				if (currentInteractionVoice != null)
				{
					if (currentInteractionVoice.IsItPossibleToAnswerCall)
					{
						interactionVoice = currentInteractionVoice;
						break;
					}
				}
			}

			if (interactionVoice != null)
			{
				IChainOfCommand answerCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceAnswerCall");
				// The chain named "InteractionVoiceAnswerCall" receives the chosen interaction as
				// its only parameter.
				Utils.ExecuteAsynchronousCommand(answerCallCommand,
					new Dictionary<string, object> {{"CommandParameter", interactionVoice}});
			}
		}
	}

	internal class GlobalReleaseCallShortcutCommand : ICommand
	{
		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly IInteractionManager interactionManager;
		private readonly ICommandManager commandManager;

		public GlobalReleaseCallShortcutCommand(IUnityContainer container,
			ILogger log,
			IInteractionManager interactionManager,
			ICommandManager commandManager)
		{
			this.container = container;
			this.log = log;

			this.log = log.CreateChildLogger("GlobalReleaseCallShortcutCommand");

			this.interactionManager = interactionManager;
			this.commandManager = commandManager;
		}

		public bool CanExecute(object parameter)
		{
			log.Info("CanExecute");

			IInteractionVoice interactionVoice = null;
			foreach (IInteraction item in interactionManager.Interactions)
			{
				var currentInteractionVoice = item as IInteractionVoice;
				if (currentInteractionVoice != null)
				{
					// An interaction qualifies if it can be either released or reconnected.
					if (currentInteractionVoice.IsItPossibleToReleaseCall || currentInteractionVoice.IsItPossibleToReconnect)
					{
						interactionVoice = currentInteractionVoice;
						break;
					}
				}
			}

			return (interactionVoice != null);
		}

		public event EventHandler CanExecuteChanged;

		public void Execute(object parameter)
		{
			log.Info("Execute");

			IInteractionVoice interactionVoice = null;
			foreach (IInteraction item in interactionManager.Interactions)
			{
				var currentInteractionVoice = item as IInteractionVoice;
				if (currentInteractionVoice != null)
				{
					if (currentInteractionVoice.IsItPossibleToReleaseCall || currentInteractionVoice.IsItPossibleToReconnect)
					{
						interactionVoice = currentInteractionVoice;
						break;
					}
				}
			}

			if (interactionVoice != null)
			{
				IChainOfCommand releaseCommand = null;
				// Release takes precedence for the chosen interaction, and reconnect is used only
				// when release is not possible. If the first match can only reconnect while a
				// later one could be released, the first is reconnected and the later one is left
				// alone.
				if (interactionVoice.IsItPossibleToReleaseCall)
				{
					releaseCommand = commandManager.GetChainOfCommandByName("InteractionVoiceReleaseCall");
				}
				else if (interactionVoice.IsItPossibleToReconnect)
				{
					releaseCommand = commandManager.GetChainOfCommandByName("InteractionVoiceReconnectCall");
				}
				// Nothing runs when the lookup returned no chain.
				if (releaseCommand != null)
				{
					Utils.ExecuteAsynchronousCommand(releaseCommand,
						new Dictionary<string, object> {{"CommandParameter", interactionVoice}});
				}
			}
		}
	}
}
