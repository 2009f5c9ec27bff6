/*
 * Shortcut commands that mute, or raise and lower the volume of, the speaker and microphone on the
 * SIP endpoint of the current SIP call. The base class finds that call by scanning the interaction
 * manager, and only when the SIP endpoint option is switched on. CanExecute is true only when such
 * a call exists. Each subclass sets its logger in the constructor. Execute looks up the call
 * again, resolves its endpoint through the container, and then flips a mute flag or moves a volume
 * by 10, kept within 0 to 100.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.SoundControl
{
    class BaseVolumeGlobalShortcutCommand : ICommand
    {
        protected readonly IUnityContainer container;
        /// <summary>
        /// Not set by this class; each subclass constructor assigns a child logger, which
        /// CanExecute and Execute then write to.
        /// </summary>
        protected ILogger log;
        protected readonly IInteractionManager interactionManager;
        protected readonly ICommandManager commandManager;


        public BaseVolumeGlobalShortcutCommand(IUnityContainer container, IInteractionManager interactionManager, ICommandManager commandManager)
        {
            this.container          = container;
            this.interactionManager = interactionManager;
            this.commandManager     = commandManager;
        }

        protected IInteractionVoice GetActiveSIPCall()
        {
            // With the SIP endpoint option off, no call is returned, so every shortcut reports
            // that it cannot execute.
            if (!CoreOptions.Default.Task["InteractionWorkspace.SIP.UseSIPEndpoint"])
            {
                return null;
            }

            IInteractionVoice sipCall = null;

            // The first qualifying interaction in the manager's order wins; later ones are
            // ignored.
            foreach (var interaction in interactionManager.Interactions)
            {
                var interactionVoice = interaction as IInteractionVoice;
                if (interactionVoice != null && interactionVoice.Media.IsSIPMedia)
                {
                    // A SIP voice call counts as active when it can be released or reconnected; a
                    // call that can do neither is skipped.
                    if (interactionVoice.IsItPossibleToReleaseCall || interactionVoice.IsItPossibleToReconnect)
                    {
                        sipCall = interactionVoice;
                        break;
                    }
                }
            }

            return sipCall;
        }

        public virtual bool CanExecute(object parameter)
        {
            log.Info("CanExecute");
            // Scans all interactions again on every query.
            return ( GetActiveSIPCall() != null );
        }

        public virtual event EventHandler CanExecuteChanged;

        public virtual void Execute(object parameter)
        {
            // Subclasses call this first only to log the execution.
            log.Info("Execute");
        }
    }

    /// <summary>
    /// Flips speaker mute on the active SIP call's endpoint.
    /// </summary>
    class GlobalMuteSpeakerShortcutCommand : BaseVolumeGlobalShortcutCommand
    {
        public GlobalMuteSpeakerShortcutCommand(IUnityContainer container, ILogger log, IInteractionManager interactionManager, ICommandManager commandManager)
            : base(container, interactionManager, commandManager)
        {
            this.log = log.CreateChildLogger("GlobalMuteSpeakerShortcutCommand");
        }

        public override void Execute(object parameter)
        {
            base.Execute(parameter);
            // The call is searched again here, so the result reflects the interactions at
            // execution time rather than at the last CanExecute.
            IInteractionVoice sipCall = GetActiveSIPCall();
            if (sipCall != null)
            {
                SIPEndpoint ep = this.container.Resolve<ISIPEndpointCommunication>().FindSIPEndpoint(sipCall);
                // A SIP call with no endpoint makes the shortcut do nothing.
                if (ep == null) return;
                bool muteState = ep.IsSpeakerMuted;
                // Each press flips the state: muted becomes unmuted and unmuted becomes muted.
                ep.IsSpeakerMuted = !muteState;
            }
        }
    }

    /// <summary>
    /// Raises speaker volume by 10, capped at 100.
    /// </summary>
    class GlobalIncreaseSpeakerVolumeShortcutCommand : BaseVolumeGlobalShortcutCommand
    {
        public GlobalIncreaseSpeakerVolumeShortcutCommand(IUnityContainer container, ILogger log, IInteractionManager interactionManager, ICommandManager commandManager)
            : base(container, interactionManager, commandManager)
        {
            this.log = log.CreateChildLogger("IncreaseSpeakerVolumeGlobalShortcutCommand");
        }

        public override void Execute(object parameter)
        {
            base.Execute(parameter);
            IInteractionVoice sipCall = GetActiveSIPCall();
            if (sipCall != null)
            {
                SIPEndpoint ep = this.container.Resolve<ISIPEndpointCommunication>().FindSIPEndpoint(sipCall);
                if (ep == null) return;
                int vol = ep.SpeakerVolume;
                vol += 10;
                // Example: volume 95 becomes 105 and is capped to 100; at 100 a press leaves it at
                // 100.
                ep.SpeakerVolume = Math.Min(vol, 100);
            }
        }
    }

    /// <summary>
    /// Lowers speaker volume by 10, floored at 0.
    /// </summary>
    class GlobalDecreaseSpeakerVolumeShortcutCommand : BaseVolumeGlobalShortcutCommand
    {
        public GlobalDecreaseSpeakerVolumeShortcutCommand(IUnityContainer container, ILogger log, IInteractionManager interactionManager, ICommandManager commandManager)
            : base(container, interactionManager, commandManager)
        {
            this.log = log.CreateChildLogger("GlobalDecreaseSpeakerVolumeShortcutCommand");
        }

        public override void Execute(object parameter)
        {
            base.Execute(parameter);
            IInteractionVoice sipCall = GetActiveSIPCall();
            if (sipCall != null)
            {
                SIPEndpoint ep = this.container.Resolve<ISIPEndpointCommunication>().FindSIPEndpoint(sipCall);
                if (ep == null) return;
                int vol = ep.SpeakerVolume;
                vol -= 10;
                // Example: volume 5 becomes -5 and is raised to 0; volume 40 becomes 30.
                ep.SpeakerVolume = Math.Max(vol, 0);
            }
        }
    }

    /// <summary>
    /// Flips microphone mute, following the same lookup path as the speaker mute shortcut.
    /// </summary>
    class GlobalMuteMicrophoneShortcutCommand : BaseVolumeGlobalShortcutCommand
    {
        public GlobalMuteMicrophoneShortcutCommand(IUnityContainer container, ILogger log, IInteractionManager interactionManager, ICommandManager commandManager)
            : base(container, interactionManager, commandManager)
        {
            this.log = log.CreateChildLogger("GlobalMuteMicrophoneShortcutCommand");
        }

        public override void Execute(object parameter)
        {
            base.Execute(parameter);
            IInteractionVoice sipCall = GetActiveSIPCall();
            if (sipCall != null)
            {
                SIPEndpoint ep = this.container.Resolve<ISIPEndpointCommunication>().FindSIPEndpoint(sipCall);
                if (ep == null) return;
                bool muteState = ep.IsMicrophoneMuted;
                ep.IsMicrophoneMuted = !muteState;
            }
        }
    }

    class GlobalIncreaseMicrophoneVolumeShortcutCommand : BaseVolumeGlobalShortcutCommand
    {
        public GlobalIncreaseMicrophoneVolumeShortcutCommand(IUnityContainer container, ILogger log, IInteractionManager interactionManager, ICommandManager commandManager)
            : base(container, interactionManager, commandManager)
        {
            this.log = log.CreateChildLogger("GlobalIncreaseMicrophoneVolumeShortcutCommand");
        }

        public override void Execute(object parameter)
        {
            base.Execute(parameter);
            IInteractionVoice sipCall = GetActiveSIPCall();
            if (sipCall != null)
            {
                SIPEndpoint ep = this.container.Resolve<ISIPEndpointCommunication>().FindSIPEndpoint(sipCall);
                if (ep == null) return;
                int vol = ep.MicrophoneVolume;
                vol += 10;
                // Example: microphone volume 70 becomes 80; 96 becomes 106 and is capped to 100.
                ep.MicrophoneVolume = Math.Min(vol, 100);
            }
        }
    }
    /// <summary>
    /// Lowers microphone volume by 10, floored at 0.
    /// </summary>
    class GlobalDecreaseMicrophoneVolumeShortcutCommand : BaseVolumeGlobalShortcutCommand
    {


        public GlobalDecreaseMicrophoneVolumeShortcutCommand(IUnityContainer container, ILogger log, IInteractionManager interactionManager, ICommandManager commandManager)
            : base(container, interactionManager, commandManager)
        {
            this.log = log.CreateChildLogger("GlobalDecreaseMicrophoneVolumeShortcutCommand");
        }

        public override void Execute(object parameter)
        {
            base.Execute(parameter);
            IInteractionVoice sipCall = GetActiveSIPCall();
            if (sipCall != null)
            {
                SIPEndpoint ep = this.container.Resolve<ISIPEndpointCommunication>().FindSIPEndpoint(sipCall);
                if (ep == null) return;
                int vol = ep.MicrophoneVolume;
                vol -= 10;
                // Example: microphone volume 30 drops to 20; 8 drops to -2 and is raised to 0.
                ep.MicrophoneVolume = Math.Max(vol, 0);
            }
        }
    }
}
