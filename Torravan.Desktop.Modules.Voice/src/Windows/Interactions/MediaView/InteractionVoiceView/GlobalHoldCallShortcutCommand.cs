/*
 * Lets a global keyboard shortcut put a call on hold without the user choosing which call.
 * CanExecute and Execute both scan the interaction manager's current interactions through
 * GetFirstActiveCallVoiceInteraction. The command is enabled only while some voice interaction can
 * be held. Execute hands that interaction to the named hold-call command chain. Nothing is cached
 * between calls, so each query sees the list as it is at that moment.
 */
using System;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceView
{
    class GlobalHoldCallShortcutCommand : ICommand
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
		private readonly IInteractionManager interactionManager;
		private readonly ICommandManager commandManager;
        public GlobalHoldCallShortcutCommand(IUnityContainer container, ILogger log,
            IInteractionManager interactionManager, ICommandManager commandManager)
        {
            this.container = container;
            this.log = log;
            this.log = log.CreateChildLogger("GlobalHoldCallShortcutCommand");
            this.interactionManager = interactionManager;
            this.commandManager = commandManager;
        }

        /// <summary>
        /// Re-evaluated by a full scan on every query; there is no cached result.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            log.Info("CanExecute");
            var voiceInteraction = GetFirstActiveCallVoiceInteraction();
            return voiceInteraction != null;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            log.Info("Execute");
            // Looked up again rather than relying on an earlier CanExecute, because the list can
            // change in between; if nothing can be held now, the call does nothing.
            var voiceInteraction = GetFirstActiveCallVoiceInteraction();
            if (voiceInteraction != null)
            {
                // The interaction travels to the asynchronously executed chain under the
                // "CommandParameter" key.
                IChainOfCommand chain = commandManager.GetChainOfCommandByName("InteractionVoiceHoldCall");
                Utils.ExecuteAsynchronousCommand(chain,
                    new System.Collections.Generic.Dictionary<string, object>
                    {
                        {"CommandParameter", voiceInteraction}
                    });
            }
        }

        /// <summary>
        /// Returns the first interaction, in the manager's enumeration order, that is a voice
        /// interaction able to be held. Non-voice interactions are skipped, and null means none
        /// qualifies. With several holdable calls, only the first is chosen.
        /// </summary>
        IInteractionVoice GetFirstActiveCallVoiceInteraction()
        {
            IInteractionVoice voiceInteraction = null;
            foreach (IInteraction currentInteraction in interactionManager.Interactions)
            {
                IInteractionVoice currentVoiceInteraction = currentInteraction as IInteractionVoice;
                if (currentVoiceInteraction != null && currentVoiceInteraction.IsItPossibleToHoldCall)
                {
                    voiceInteraction = currentVoiceInteraction;
                    break;
                }
            }

            return voiceInteraction;
        }
    }
}
