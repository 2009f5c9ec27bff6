/*
 * Gives the screen recording monitor its state, its eight command chains and a merged stream of
 * notifications. The constructor looks up the recording control and the chains. After the view
 * sets Interaction, Load subscribes to the interaction, the interaction manager and the recording
 * control; Unload removes those handlers and clears the interaction. Interaction property changes
 * are relayed unchanged, and recording-state changes are merged into one "RecordingStateScreen"
 * name. T-server user events carried by the interaction are handed to the recording control.
 */
using System.ComponentModel;
using Microsoft.Practices.Unity ;

using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging ;

using Torravan.Enterprise.Services;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.ActiveRecording.Model.Control;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using System.Windows.Threading;
using System;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using System.Windows;
using Torravan.Desktop.Modules.ActiveRecording.Model;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    /// <summary>
    /// View model for the screen recording monitor
    /// </summary>
    class IxnMonitorViewModel : IIxnMonitorViewModel, INotifyPropertyChanged, IButtonStyle
    {
        #region Members _________________________________________________________________________

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IAgent agent ;
        private readonly IInteractionManager interactionManager;

        private readonly IVoiceService voiceService;
        /// <summary>
        /// Backing field of Interaction. Unload clears it directly, so no "Interaction"
        /// notification is raised then.
        /// </summary>
        private IInteraction interaction;

        /// <summary>
        /// Shared with the view, which reads its voice-recording flag and resets its SIP state. Its
        /// property changes and user events flow through this model.
        /// </summary>
        private IActiveRecordingControl recordingControl;

        #endregion

        #region Properties __________________________________________________________________________

        /// <summary>
        /// Set by the view during Create; isItPossibleMarkDone reads it without a null check.
        /// </summary>
        public IInteractionsBundle Bundle { get; set; }

        public bool IsScreenRecordingPermitted
        {
            get
            {
                return ActiveRecordingOptions.Default.ActiveRecordingScreenCanMonitor;
            }
        }

        /// <summary>
        /// True only when the profile of the interaction's current enterprise interaction is
        /// wrapup. It reads Interaction, so one must be set.
        /// </summary>
        public bool IsPrimaryInteraction
        {
            get
            {
                return (Torravan.Enterprise.Model.Interaction.ProfileType.wrapup == this.Interaction.EntrepriseInteractionCurrent.Profile);
            }
        }

        public IActiveRecordingControl RecordingControl
        {
            get { return recordingControl; }
        }

        public bool isItPossibleMarkDone
        {
            get { return Bundle.IsItPossibleToMarkDone; }
        }

        /// <summary>
        /// Returns -1 without an interaction, the SIP state for voice interactions and the IXN
        /// state for all others. For example, after Unload clears the interaction this reads -1,
        /// which the view shows as the Start image with no split-button action.
        /// </summary>
        public int RecordingStateScreen
        {
            get
            {
                if (null == interaction)
                {
                    return -1;
                }

                if (interaction.Type == "InteractionVoice")
                {
                    return RecordingControl.RecordingStateScreenSIP;
                }

                return RecordingControl.RecordingStateScreenIXN;
            }
        }

        public IInteraction Interaction
        {
            get
            {
                return interaction;
            }
            set
            {
                // Interfaces compare by reference here, so only assigning a different object
                // raises the notification.
                if (interaction != value)
                {
                    interaction = value;
                    this.OnPropertyChanged("Interaction");
                }
            }
        }
        public virtual IAgent Agent => agent;

        public IChainOfCommand StartRecordingIxnScreenCommand { get; private set; }

        public IChainOfCommand StopRecordingIxnScreenCommand { get; private set; }

        public IChainOfCommand PauseRecordingIxnScreenCommand { get; private set; }

        public IChainOfCommand ResumeRecordingIxnScreenCommand { get; private set; }

        public IChainOfCommand StartRecordingSipScreenCommand { get; private set; }

        public IChainOfCommand StopRecordingSipScreenCommand { get; private set; }

        public IChainOfCommand PauseRecordingSipScreenCommand { get; private set; }

        public IChainOfCommand ResumeRecordingSipScreenCommand { get; private set; }
        #endregion

        /// <summary>
        /// INotify PropertyChanged implementation
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #region Constructors __________________________________________________________________________

        public IxnMonitorViewModel(
            IUnityContainer container,
            ILogger log,
            IAgent agent,
            IInteractionManager interactionManager,
            ICommandManager commandManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("CallViewModel");
            this.log.Debug("CallViewModel()");

            //////////  Setup all commands property
            this.agent = agent;
            this.interactionManager = interactionManager;
            // The recording control is resolved by the registration name "ActiveRecordingControl".
            this.recordingControl = container.Resolve<IActiveRecordingControl>("ActiveRecordingControl");

            // Reads Agent, so the agent field must be assigned before this line.
            voiceService = Agent.EntrepriseService.Resolve<VoiceService>("voiceService");

            // The IXN chains serve non-voice interactions and the ScreenCall chains serve SIP
            // voice calls; the view chooses between them by interaction type.
            StartRecordingIxnScreenCommand = commandManager.GetChainOfCommandByName("ActiveRecordingStartRecordIxnScreenCommand");
            PauseRecordingIxnScreenCommand = commandManager.GetChainOfCommandByName("ActiveRecordingPauseRecordIxnScreenCommand");
            ResumeRecordingIxnScreenCommand = commandManager.GetChainOfCommandByName("ActiveRecordingResumeRecordIxnScreenCommand");
            StopRecordingIxnScreenCommand = commandManager.GetChainOfCommandByName("ActiveRecordingStopRecordIxnScreenCommand");

            StartRecordingSipScreenCommand = commandManager.GetChainOfCommandByName("ActiveRecordingStartRecordScreenCallCommand");
            PauseRecordingSipScreenCommand = commandManager.GetChainOfCommandByName("ActiveRecordingPauseRecordScreenCallCommand");
            ResumeRecordingSipScreenCommand = commandManager.GetChainOfCommandByName("ActiveRecordingResumeRecordScreenCallCommand");
            StopRecordingSipScreenCommand = commandManager.GetChainOfCommandByName("ActiveRecordingStopRecordScreenCallCommand");
        }

        #endregion

        #region Events Handler __________________________________________________________________________

        /// <summary>
        /// Any name starting with "RecordingStateScreen", such as the SIP or IXN state, is raised
        /// as "RecordingStateScreen". The view then re-reads the getter, which picks the source for
        /// this interaction's type, so a change to the other type's state also causes a refresh.
        /// </summary>
        private void recordingControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.StartsWith("RecordingStateScreen"))
            {
                OnPropertyChanged("RecordingStateScreen");
            }
        }

        /// <summary>
        /// Needs Interaction set, since it subscribes to that object's events. Each call adds the
        /// handlers again, so every Load needs exactly one Unload.
        /// </summary>
        public void Load()
        {
            Interaction.InteractionEvent += new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent);
            ((INotifyPropertyChanged)Interaction).PropertyChanged += new PropertyChangedEventHandler(Interaction_PropertyChanged);

            interactionManager.InteractionCreated += new System.EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionCreated);
            interactionManager.InteractionClosed += new System.EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionClosed);

            recordingControl.PropertyChanged += new PropertyChangedEventHandler(recordingControl_PropertyChanged);
        }

        private ButtonStyle buttonStyle;
        public ButtonStyle ButtonStyle
        {
            get
            {
                return this.buttonStyle;
            }
            // Assigned by the view's button-style helper; raises a notification only when the
            // value changes.
            set
            {
                if (this.buttonStyle != value)
                {
                    this.buttonStyle = value;
                    this.OnPropertyChanged("ButtonStyle");
                }
            }
        }

        /// <summary>
        /// Raised for any closed interaction, not only this one, because the event data is not
        /// checked.
        /// </summary>
        private void interactionManager_InteractionClosed(object sender, Infrastructure.EventArgs<IInteraction> e)
        {
            this.OnPropertyChanged("InteractionClosed");
        }

        private void interactionManager_InteractionCreated(object sender, Infrastructure.EventArgs<IInteraction> e)
        {
        }

        /// <summary>
        /// Forwards the interaction's notifications with the interaction as sender. The view
        /// switches only on the property name, which is how names such as IsItPossibleToMarkDone
        /// reach it.
        /// </summary>
        void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// A call from another thread runs synchronously on the UI thread. Events whose current
        /// context is Complete are dropped. Otherwise a message that is an EventUserEvent goes to
        /// the recording control, and any other message is ignored.
        /// </summary>
        void Interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {
            if (null == Application.Current)
            {
                return;
            }

            if (null != Application.Current.Dispatcher && !Application.Current.Dispatcher.CheckAccess())
            {
                //////  Anather thread, easy to return to control thread
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent), sender, e);
                return;
            }

            //////  We are in control thread
            if (null != e &&
                null != e.ESDKInteraction &&
                null != e.ESDKInteraction.Header &&
                null != e.ESDKInteraction.Header.CurrentContext &&
                ContextStateType.Complete == e.ESDKInteraction.Header.CurrentContext.ContextState)
            {
                return;
            }

            //////  Sort out t-events which effect recording
            if ((null != e && null != e.ESDKInteraction &&
                    null != e.ESDKInteraction.Header &&
                    null != e.ESDKInteraction.Header.CurrentContext &&
                    null != e.ESDKInteraction.Header.CurrentContext.msg))
            {
                EventUserEvent usrevt = e.ESDKInteraction.Header.CurrentContext.msg as EventUserEvent;
                if (usrevt != null)
                {
                    recordingControl.HandleTUserEvents(usrevt);
                }
            }
        }

        /// <summary>
        /// Does nothing when no interaction is set, so calling it twice or after an early return
        /// from Create is harmless. The new delegate instances still remove the handlers Load
        /// added, because delegates compare equal by target and method.
        /// </summary>
        public void Unload()
        {
            if(null != Interaction)
            {
                log.DebugFormat("OMActiveRecording: CleanUp after interaction \n"); 
                ((INotifyPropertyChanged)Interaction).PropertyChanged -= new PropertyChangedEventHandler(Interaction_PropertyChanged);
                Interaction.InteractionEvent -= new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent);

                interactionManager.InteractionCreated -= new System.EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionCreated);
                interactionManager.InteractionClosed -= new System.EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionClosed);

                recordingControl.PropertyChanged -= new PropertyChangedEventHandler(recordingControl_PropertyChanged);

                interaction = null;
            }
        }
        #endregion
    }

}
