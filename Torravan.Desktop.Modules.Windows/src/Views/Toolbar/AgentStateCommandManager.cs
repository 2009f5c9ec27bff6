/*
 * Builds the agent-state menu items for the toolbar and answers whether a named state command may
 * run. GetAgentStateCommand releases and empties the items from the previous call. Then, only if
 * some media extension reports a task enabled in the options, it walks the configured command list
 * and calls one builder per recognized name. Each builder resolves an item from the Unity
 * container, fills it in and appends it to the one shared collection, which is returned by every
 * call. CanExecuteAgentStateCommand uses the same media check and configured list, and for reason
 * commands it also checks the agent's not-ready action codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;



using System.Collections.ObjectModel;






using System.Linq;



using System.Runtime.CompilerServices;



using System.Windows;



using System.Windows.Controls;



using System.Windows.Data;



using System.Windows.Input;



using Torravan.Desktop.Modules.Core.Model.Agents;

using Torravan.Desktop.WPFCommon;

using Torravan.Desktop.WPFCommon.Controls;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

using Torravan.Platform.Commons.Logging;



using Microsoft.Practices.Unity;



using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar

{
	internal class AgentStateCommandManager : IAgentStateCommandManager

	{

		/// <summary>
		/// Passed to WindowsOptions.Default.AgentStateCommandMenu whenever the menu is read. The
		/// array that call returns sets which builders run and in what order, so the order here
		/// matters only when that array is used as it stands.
		/// </summary>
		private static readonly string[] defaultCommands = new string[] { StateMenuCommand.ReadyCommand, StateMenuCommand.NotReadyCommand, StateMenuCommand.NotReadyReasonCommand, StateMenuCommand.AfterCallWorkCommand, StateMenuCommand.DndCommand, StateMenuCommand.LogOnCommand, StateMenuCommand.LogOffCommand };

        /// <summary>
        /// Lower-cased names used only as a membership set by CanExecuteAgentStateCommand. The
        /// command is lower-cased with ToLowerInvariant before Contains, so "READY" and "Ready"
        /// match alike. Its order differs from defaultCommands and has no effect.
        /// </summary>
        private static readonly string[] AgentStateCommand = new string[] { StateMenuCommand.ReadyCommand.ToLowerInvariant(), StateMenuCommand.NotReadyCommand.ToLowerInvariant(), StateMenuCommand.DndCommand.ToLowerInvariant(), StateMenuCommand.AfterCallWorkCommand.ToLowerInvariant(), StateMenuCommand.NotReadyReasonCommand.ToLowerInvariant(), StateMenuCommand.LogOnCommand.ToLowerInvariant(), StateMenuCommand.LogOffCommand.ToLowerInvariant() };

        /// <summary>
        /// Null until the first GetAgentStateCommand call. After that the same instance is cleared
        /// and refilled, so a caller that kept the returned list sees each rebuild.
        /// </summary>
        protected ObservableCollection<IAgentStateCommandItem> agentStateCommand;



		private readonly IAgent agent;

		private readonly IUnityContainer container;

		private readonly Torravan.Platform.Commons.Logging.ILogger log;
		public AgentStateCommandManager(IAgent agent, IUnityContainer container, Torravan.Platform.Commons.Logging.ILogger log)
		{

			this.agent = agent;



			this.container = container;
			// Messages from this class go through a child logger named after it, so they can be
			// told apart from the parent logger's output.
			this.log = log.CreateChildLogger("AgentStateCommandManager");
			if (this.log.IsDebugEnabled)

			{

				this.log.Debug("AgentStateCommandManager()");

			}

		}



		/// <summary>
		/// The notReadyCommand argument serves both the plain not-ready item and every not-ready
		/// reason item. Names in the configured list that match no known command are skipped
		/// without a message. A name listed twice yields two items. Do not disturb and after call
		/// work are added only when the agent reports that capability. When the media check fails,
		/// the caller gets the emptied collection back.
		/// </summary>
		public IList<IAgentStateCommandItem> GetAgentStateCommand(ICommand readyCommand, ICommand notReadyCommand, ICommand afterCallWorkCommand, ICommand dndCommand, ICommand logOnCommand, ICommand logOffCommand)

		{

			if (agentStateCommand != null)

			{

				foreach (var item in agentStateCommand)

				{

					// Items from the previous build are released before Clear, because Clear alone
					// would drop them without calling Release.
					item.Release();

				}

				agentStateCommand.Clear();

			}

			else

			{

				agentStateCommand = new ObservableCollection<IAgentStateCommandItem>();

			}



			if (this.AreInformationMediaStatusAvailable())

			{

				// The list is read again on every call, so a change to the options shows up on the
				// next rebuild.
				string[] commands = WindowsOptions.Default.AgentStateCommandMenu(defaultCommands);

				foreach (string command in commands)

				{

					if (StateMenuCommand.ReadyCommand.Equals(command, StringComparison.OrdinalIgnoreCase))

					{

						this.GetReadyCommand(readyCommand);

					}

					else if (StateMenuCommand.NotReadyCommand.Equals(command, StringComparison.OrdinalIgnoreCase))

					{

						this.GetNotReadyCommand(notReadyCommand);

					}

					else if (StateMenuCommand.DndCommand.Equals(command, StringComparison.OrdinalIgnoreCase))

					{

						if (this.agent.IsItCapableDnd)

						{

							this.GetDndCommand(dndCommand);

						}

					}

					else if (StateMenuCommand.AfterCallWorkCommand.Equals(command, StringComparison.OrdinalIgnoreCase))

					{

						if (this.agent.IsItCapableAfterCallWork)

						{

							this.GetAfterCallWorkCommand(afterCallWorkCommand);

						}

					}

					else if (StateMenuCommand.NotReadyReasonCommand.Equals(command, StringComparison.OrdinalIgnoreCase))

					{

						// Reason items are told apart by their ActionCode, not by their command,
						// since they all share notReadyCommand.
						this.GetActionCodeCommand(notReadyCommand);

					}

					else if (StateMenuCommand.LogOnCommand.Equals(command, StringComparison.OrdinalIgnoreCase))

					{

						this.GetLogOnCommand(logOnCommand);

					}

					else if (StateMenuCommand.LogOffCommand.Equals(command, StringComparison.OrdinalIgnoreCase))

					{

						this.GetLogOffCommand(logOffCommand);

					}

				}

			}

			else if (log.IsDebugEnabled)

			{

				// Only the option name is logged, as a hint to why the menu stayed empty.
				log.DebugFormat("Ignore Option:'{0}'", WindowsOptions.AgentStatusEnabledActionsGlobal);

			}



			return this.agentStateCommand;

		}



		/// <summary>
		/// Returns false for a null or empty command, a name outside the known set, no enabled
		/// media task, or a name absent from the configured menu. For example, "ready" with a
		/// configured entry "Ready" returns true. A not-ready reason returns true only if
		/// actionCode is allowed. The agent's do-not-disturb and after-call-work capability flags
		/// are not read here.
		/// </summary>
		public bool CanExecuteAgentStateCommand(string command, string actionCode)

		{

			if (string.IsNullOrEmpty(command))

			{

				return false;

			}



			if (!AgentStateCommand.Contains(command.ToLowerInvariant()))

			{

				return false;

			}



			if (!this.AreInformationMediaStatusAvailable())

			{

				return false;

			}



			string[] commands = WindowsOptions.Default.AgentStateCommandMenu(defaultCommands);

			foreach (string c in commands)

			{

				if (c.Equals(command, StringComparison.OrdinalIgnoreCase))

				{

					// Reached only after the configured entry matched, so the reason check applies
					// only when reasons are on the menu.
					if(StateMenuCommand.NotReadyReasonCommand.Equals(command, StringComparison.InvariantCultureIgnoreCase))

					{

						return CanExecuteActionCodeCommand(actionCode);

					}



					return true;

				}

			}



			return false;

		}



		/// <summary>
		/// Maps each of the agent's not-ready action codes by Name. The allowed names come from
		/// StateCommandMenuActionCode, or from all of the agent's code names when that option is
		/// null or empty. Returns true if any allowed name resolves to a code whose Code equals
		/// actionCode. Example: option empty, agent codes Break="10" and Lunch="20": "20" gives
		/// true and "30" gives false. Two codes with the same Name make Hashtable.Add throw.
		/// </summary>
		private bool CanExecuteActionCodeCommand(string actionCode)

		{

			string[] actionCodes = WindowsOptions.Default.StateCommandMenuActionCode;



			string[] cfgActionCodes = new string[agent.NotReadyActionCodes.Count];

			Hashtable cfgActionCode = new Hashtable();

			int i = 0;

			foreach (CfgActionCode cfg in agent.NotReadyActionCodes)

			{

				cfgActionCode.Add(cfg.Name, cfg);

				cfgActionCodes[i] = cfg.Name;

				i++;

			}



			if (actionCodes == null || (actionCodes != null && actionCodes.Length == 0))

			{

				actionCodes = cfgActionCodes;

			}



			foreach (string name in actionCodes)

			{

				// A name missing from the table comes back as null from the Hashtable indexer, so
				// the cast yields null and the name is skipped.
				CfgActionCode cfg = (CfgActionCode)cfgActionCode[name];

				if (cfg != null && cfg.Code == actionCode)

				{

					return true;

				}

			}



			return false;

		}



		/// <summary>
		/// Uses the same allowed-name rule as CanExecuteActionCodeCommand. It adds one item per
		/// name that resolves, in list order, copying the code's Code and Name onto the item. Names
		/// that do not resolve add nothing and log a warning. One Binding object is built and
		/// applied to every image in the loop.
		/// </summary>
		protected void GetActionCodeCommand(ICommand command)
		{
			MagicImage actionCodeImage = null;
			IAgentStateCommandItem commandItem = null;

			string[] actionCodes = WindowsOptions.Default.StateCommandMenuActionCode;

			string[] cfgActionCodes = new string[agent.NotReadyActionCodes.Count];
			Hashtable cfgActionCode = new Hashtable();
			int i = 0;
			foreach (CfgActionCode cfg in agent.NotReadyActionCodes)
			{
				cfgActionCode.Add(cfg.Name, cfg);
				cfgActionCodes[i] = cfg.Name;
				i++;
			}

			if (actionCodes == null || (actionCodes != null && actionCodes.Length == 0))
			{
				actionCodes = cfgActionCodes;
			}

			Binding idBinding = new Binding("IsHighlighted");
			idBinding.Converter = new MagicModeConverter();
			// Binds the image's MagicMode to IsHighlighted on the nearest MenuItem ancestor,
			// through MagicModeConverter, so the icon follows the highlight state of its menu
			// entry.
			idBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(MenuItem), 1);

			foreach (string name in actionCodes)
			{
				CfgActionCode cfg = (CfgActionCode)cfgActionCode[name];
				if (cfg != null)
				{
					commandItem = container.Resolve<IAgentStateCommandItem>();
					commandItem.LanguageKey = "State.Agent.NotReadyActionCode";
                    commandItem.Command = command;
					commandItem.ActionCode = cfg.Code;
					commandItem.Name = cfg.Name;

					actionCodeImage = new MagicImage();
					actionCodeImage.SetBinding(MagicImage.MagicModeProperty, idBinding);
					actionCodeImage.Height = 16;
					actionCodeImage.Width = 16;

					commandItem.ActionCodeType = ActionCodeType.NotReadyActionCode;
                    // The enabled flag comes from the agent's IsPossibleToLogOff. The same flag
                    // then picks the disabled or normal icon below.
                    commandItem.IsEnabled = agent.MyState.IsPossibleToLogOff;
                    if (!commandItem.IsEnabled)
					{
						// Each icon's Source and ResourceKey are read from the current language
						// dictionary under the image key, so themes or languages can swap icons
						// without code changes.
						actionCodeImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady.Disabled", "Source");
						actionCodeImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady.Disabled", "ResourceKey");
					}
					else
					{
						actionCodeImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", "Source");
						actionCodeImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", "ResourceKey");
					}

					commandItem.MagicImage = actionCodeImage;
					this.agentStateCommand.Add(commandItem);
				}
				else
				{
					log.Warn("not found the ActionCode '" + name + "'");
				}
			}
		}



		/// <summary>
		/// Builds the Ready item. Its Name is empty, its shortcut comes from options and its
		/// ActionCodeType is Ready. It uses the same highlight binding and enabled-dependent icon
		/// choice as the reason items.
		/// </summary>
		protected void GetReadyCommand(ICommand readyCommand)
		{
			MagicImage readyImage = null;
			IAgentStateCommandItem commandItem = container.Resolve<IAgentStateCommandItem>();
			commandItem.LanguageKey = "State.Agent.Ready";
            commandItem.Name = "";
            commandItem.ShortcutKey = WindowsOptions.Default.ShortcutStateReady;
            commandItem.Command = readyCommand;



			Binding idBinding = new Binding("IsHighlighted");

			idBinding.Converter = new MagicModeConverter();

			idBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(MenuItem), 1);



			readyImage = new MagicImage();

			readyImage.SetBinding(MagicImage.MagicModeProperty, idBinding);

            readyImage.Height = 16;

            readyImage.Width = 16;

            commandItem.ActionCodeType = ActionCodeType.Ready;

            commandItem.IsEnabled = this.agent.MyState.IsPossibleToLogOff;

            if (!commandItem.IsEnabled)
			{
				readyImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready.Disabled", "Source");
				readyImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready.Disabled", "ResourceKey");
			}
			else
			{
				readyImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready", "Source");
				readyImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.Ready", "ResourceKey");
			}

            commandItem.MagicImage = readyImage;

            this.agentStateCommand.Add(commandItem);

        }



		/// <summary>
		/// Same shape as GetReadyCommand, but with the NotReady type, the not-ready shortcut and
		/// the not-ready icon keys.
		/// </summary>
		protected void GetNotReadyCommand(ICommand notReadyCommand)
		{
			MagicImage notReadyImage = null;
			IAgentStateCommandItem commandItem = container.Resolve<IAgentStateCommandItem>();
			commandItem.LanguageKey = "State.Agent.NotReady";
			commandItem.Command = notReadyCommand;
            commandItem.Name = "";
            commandItem.ShortcutKey = WindowsOptions.Default.ShortcutStateNotReady;



			Binding idBinding = new Binding("IsHighlighted");

			idBinding.Converter = new MagicModeConverter();

			idBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(MenuItem), 1);


			notReadyImage = new MagicImage();

			notReadyImage.SetBinding(MagicImage.MagicModeProperty, idBinding);

            notReadyImage.Height = 16;

            notReadyImage.Width = 16;

            commandItem.ActionCodeType = ActionCodeType.NotReady;

            commandItem.IsEnabled = this.agent.MyState.IsPossibleToLogOff;

            if (!commandItem.IsEnabled)
			{
				notReadyImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady.Disabled", "Source");
				notReadyImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady.Disabled", "ResourceKey");
			}
			else
			{
				notReadyImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", "Source");
				notReadyImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.NotReady", "ResourceKey");
			}

            commandItem.MagicImage = notReadyImage;

            this.agentStateCommand.Add(commandItem);

        }



		/// <summary>
		/// The do-not-disturb item has no shortcut key. Its ActionCodeType is set to Ready, as in
		/// the after call work and log on builders.
		/// </summary>
		protected void GetDndCommand(ICommand command)
		{
			MagicImage eventImage = null;
			IAgentStateCommandItem commandItem = container.Resolve<IAgentStateCommandItem>();
			commandItem.LanguageKey = "State.Agent.Dnd";
			commandItem.Name = "";
			commandItem.Command = command;

			Binding idBinding = new Binding("IsHighlighted");
			idBinding.Converter = new MagicModeConverter();
			idBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(MenuItem), 1);

			eventImage = new MagicImage();
			eventImage.SetBinding(MagicImage.MagicModeProperty, idBinding);
			eventImage.Height = 16;
			eventImage.Width = 16;

			commandItem.ActionCodeType = ActionCodeType.Ready;
			commandItem.IsEnabled = this.agent.MyState.IsPossibleToLogOff;

			if (!commandItem.IsEnabled)
			{
				eventImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb.Disabled", "Source");
				eventImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb.Disabled", "ResourceKey");
			}
			else
			{
				eventImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb", "Source");
				eventImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.DoNotDisturb", "ResourceKey");
			}
			commandItem.MagicImage = eventImage;

			this.agentStateCommand.Add(commandItem);

		}



		/// <summary>
		/// The shortcut comes from ShortcutStateNotReadyAfterCallWork. The icon keys are the
		/// after-call-work ones.
		/// </summary>
		protected void GetAfterCallWorkCommand(ICommand command)

		{

			MagicImage eventImage = null;

			IAgentStateCommandItem commandItem = container.Resolve<IAgentStateCommandItem>();

			commandItem.LanguageKey = "State.Agent.AfterCallWork";

			commandItem.Name = "";

			commandItem.ShortcutKey = WindowsOptions.Default.ShortcutStateNotReadyAfterCallWork;

            commandItem.Command = command;



			Binding idBinding = new Binding("IsHighlighted");

			idBinding.Converter = new MagicModeConverter();

			idBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(MenuItem), 1);



			eventImage = new MagicImage();

			eventImage.SetBinding(MagicImage.MagicModeProperty, idBinding);

            eventImage.Height = 16;

            eventImage.Width = 16;

            commandItem.ActionCodeType = ActionCodeType.Ready;

            commandItem.IsEnabled = this.agent.MyState.IsPossibleToLogOff;

            if (!commandItem.IsEnabled)
			{
				eventImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork.Disabled", "Source");
				eventImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork.Disabled", "ResourceKey");
			}
			else
			{
				eventImage.Source = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork", "Source");
				eventImage.ResourceKey = LanguageDictionary.Current.Translate<string>("Common.Images.Main.Agent.State.AfterCallWork", "ResourceKey");
			}

            commandItem.MagicImage = eventImage;

            this.agentStateCommand.Add(commandItem);

        }



		/// <summary>
		/// The log on item has no image or shortcut. It is the only item whose enabled flag comes
		/// from IsPossibleToLogOn instead of IsPossibleToLogOff.
		/// </summary>
		protected void GetLogOnCommand(ICommand command)

		{

			IAgentStateCommandItem commandItem = container.Resolve<IAgentStateCommandItem>();

			commandItem.LanguageKey = "Menu.Agent.LogOn";

			commandItem.Name = "";

			commandItem.Command = command;

            commandItem.ActionCodeType = ActionCodeType.Ready;

            commandItem.IsEnabled = this.agent.MyState.IsPossibleToLogOn;



            this.agentStateCommand.Add(commandItem);

        }



		/// <summary>
		/// No ActionCodeType or image is set here, so the item keeps whatever the resolved instance
		/// starts with.
		/// </summary>
		protected void GetLogOffCommand(ICommand command)

		{

			IAgentStateCommandItem commandItem = container.Resolve<IAgentStateCommandItem>();

			commandItem.LanguageKey = "Menu.Agent.LogOff";

			commandItem.Name = "";

			commandItem.Command = command;

            commandItem.IsEnabled = this.agent.MyState.IsPossibleToLogOff;



            this.agentStateCommand.Add(commandItem);

        }



		/// <summary>
		/// Returns true at the first media name, from any extension, whose Task flag in the options
		/// is true. Extensions returning null are skipped. With no extensions the result is false.
		/// Example: extensions returning ["x"], null and ["y","z"] give true if Task["y"] is set
		/// and the others are not.
		/// </summary>
		protected bool AreInformationMediaStatusAvailable()

		{

			foreach (IMediaExtension ext in this.agent.MediaExtensions)

			{

				string[] medias = ext.MediaTask();

				if (medias != null)

				{

					foreach (string media in medias)

					{

						if (WindowsOptions.Default.Task[media])

						{

							return true;

						}

					}

				}

			}



			return false;

		}

	}

}
