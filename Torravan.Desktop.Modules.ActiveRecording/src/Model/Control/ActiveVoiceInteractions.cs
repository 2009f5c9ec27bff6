/*
 * Keeps a per-interaction recording state for voice calls, keyed by interaction id, and updates it
 * from the telephony events each tracked interaction raises. Add registers an interaction and
 * subscribes to its events, and the handler re-runs itself on the WPF dispatcher thread before
 * touching the map. Record-state user data on those events sets the tracked state. When the
 * TServer option is on, holds, retrievals and consultation releases fire the implicit pause and
 * resume command chains. Entries are dropped through Remove when the interaction reaches a
 * terminal state, and GetState reports -1 for anything untracked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.WPFCommon;

using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;

using System.Windows.Threading;
using Torravan.Desktop.Modules.Voice;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Control
{
    public class ActiveVoiceInteractions : IActiveVoiceInteractions
    {
        public IChainOfCommand UpFrontImplicitPauseRecordingVoiceCallCommand { get; private set; }
        public IChainOfCommand UpFrontImplicitResumeRecordingVoiceCallCommand { get; private set; }

        private Torravan.Platform.Commons.Logging.ILogger log;
        /// <summary>
        /// Interaction id to recording state; reads and writes from the event path happen on the
        /// dispatcher thread because of the marshalling in the handler.
        /// </summary>
        private SortedList<string, ActiveRecordingExtendedState> activeInteractions;

        /// <summary>
        /// The two implicit command chains are looked up by name once here and reused for every
        /// interaction.
        /// </summary>
        public ActiveVoiceInteractions(IUnityContainer container, Torravan.Platform.Commons.Logging.ILogger Log, ICommandManager commandManager)
        {
            log = Log.CreateChildLogger("ActiveVoiceInteractions");
            log.Debug("ActiveVoiceInteractions()");
            activeInteractions = new SortedList<string, ActiveRecordingExtendedState>();
            
            UpFrontImplicitPauseRecordingVoiceCallCommand = commandManager.GetChainOfCommandByName("UpFrontPauseRecordingVoiceCallCommandImplicit");
            UpFrontImplicitResumeRecordingVoiceCallCommand = commandManager.GetChainOfCommandByName("UpFrontResumeRecordingVoiceCallCommandImplicit");

            log.Debug("Constructed ActiveVoiceInteractions()");
        }

        /// <summary>
        /// Only empties the map; later events from interactions still subscribed hit the lookup in
        /// the handler and are ignored.
        /// </summary>
        public void Dispose()
        {
            activeInteractions.Clear();
        }

        /// <summary>
        /// A duplicate id is ignored, so the handler is attached at most once per tracked id; new
        /// entries start at -1, the same value GetState returns for unknown ids.
        /// </summary>
        public void Add(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction i)
        {
            if (!activeInteractions.ContainsKey(i.InteractionId))
            {
                activeInteractions.Add(i.InteractionId, new ActiveRecordingExtendedState(-1));
                i.InteractionEvent += new EventHandler<InteractionEventArgs>(i_InteractionEvent);
                log.DebugFormat("[ActiveRecording] Interaction {0} added in state {1} ({2} interaction currently active)", i.InteractionId, i.State.ToString(), activeInteractions.Count);
            }
        }

        public int GetState(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction i)
        {
            if (activeInteractions.ContainsKey(i.InteractionId))
            {
                return activeInteractions[i.InteractionId].state;
            }
            return -1;
        }

        /// <summary>
        /// All recording-state changes and implicit commands start here, once per event raised by a
        /// tracked interaction.
        /// </summary>
        private void i_InteractionEvent(object sender, InteractionEventArgs e)
        {
            // Without a running WPF application the event is dropped entirely, including the
            // terminal-state removal below.
            if(Application.Current == null)
                return;
            // Invoke blocks the raising thread until this handler has run again on the UI thread,
            // so event order per interaction is kept.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler<InteractionEventArgs>(i_InteractionEvent), sender, e);
                return;
            }

            if (e != null && e.ESDKInteraction != null && e.ESDKInteraction.Header != null && e.ESDKInteraction.Header.CurrentContext != null)
            {

                Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction i = sender as Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
                if(i == null)
                    return;
                
                // Events can still arrive after removal or Dispose; those return here without
                // changing anything.
                if (!activeInteractions.ContainsKey(i.InteractionId))
                {
                    log.DebugFormat("[ActiveRecording] Interaction {0} not found ({2} interaction remaining active)", i.InteractionId, i.State.ToString(), activeInteractions.Count);
                    return;
                }
                // A context in the MessageArrived state also returns before the removal check at
                // the end of this block.
                if (e.ESDKInteraction.Header.CurrentContext.ContextState == ContextStateType.MessageArrived)
                {
                    return;
                }

                if (e.ESDKInteraction.Header.CurrentContext.msg != null)
                {
                    // Only message ids listed by the core options as recording events can change
                    // the stored state.
                    if (CoreOptions.Default.IsActiveRecordingEvent(e.ESDKInteraction.Header.CurrentContext.msg.Id))
                    {
                        TServerEvent evt = e.ESDKInteraction.Header.CurrentContext.msg as TServerEvent;
                        if (evt != null)
                        {
	                        KeyValueCollection att = evt.UserData;

	                        // The value is lower-cased, so "Paused" or "PAUSED" both become
	                        // Paused; "on" and "resumed" both map to Recording, and an unknown
	                        // value leaves the state as it was. When the key is missing and the
	                        // KV-absence option is set, the state becomes StopRecording instead.
	                        if (att != null && att.Contains("GSIP_RECORD"))
	                        {
		                        log.DebugFormat("[ActiveRecording] RecordingStateChanged: received Message:\n{0}", e.ESDKInteraction.Header.CurrentContext.msg.ToString());
		                        switch ( att.GetAsString("GSIP_RECORD").ToLowerInvariant())
		                        {
			                        case "on":
			                            activeInteractions[i.InteractionId].state = (int)RecordingStatusType.Recording;
			                            break;
			                        case "off":
			                            activeInteractions[i.InteractionId].state = (int)RecordingStatusType.StopRecording;
			                            break;
			                        case "paused":
			                            activeInteractions[i.InteractionId].state = (int)RecordingStatusType.Paused;
			                            break;
			                        case "resumed":
			                            activeInteractions[i.InteractionId].state = (int)RecordingStatusType.Recording;
			                            break;
			                    }
                            } else if ( CoreOptions.Default.StopRecordingIndicatorByKVAbsence)
	                            activeInteractions[i.InteractionId].state = (int) RecordingStatusType.StopRecording;

                        }
                    }


                    // Implicit pause and resume run only for voice media, and they read the state
                    // that may have just been set above from the same event.
                    if (ActiveRecordingOptions.Default.ActiveRecordingUseTServer && e.ESDKInteraction.Header.CurrentContext.msg != null && i.Media is IMediaVoice && ActiveRecordingOptions.Default.ActiveRecordingUseTServer)
                    {
                        IMessage msg = e.ESDKInteraction.Header.CurrentContext.msg;

                        if (msg != null)
                        {
                            switch (msg.Id)
                            {
                                // A hold while recording starts the pause command asynchronously
                                // and marks the pause as this class's own; the stored state
                                // becomes Paused only when a later event reports "paused".
                                case EventHeld.MessageId:
                                    if (activeInteractions[i.InteractionId].state == (int)RecordingStatusType.Recording)
                                    {
                                        activeInteractions[i.InteractionId].originatedByMyself = true;
                                        Utils.ExecuteAsynchronousCommand(UpFrontImplicitPauseRecordingVoiceCallCommand, new Dictionary<string, object>() { { "CommandParameter", i } });
                                    }
                                    break;
                                case EventReleased.MessageId:
                                    // A release on a consultation call resumes the parent call's
                                    // recording, but only if this class paused it
                                    // (originatedByMyself) and it is still paused; a pause
                                    // requested elsewhere is left alone. A parent that is not
                                    // tracked here is skipped.
                                    if (i.ParentInteraction != null &&
                                        activeInteractions.ContainsKey(i.ParentInteraction.InteractionId) &&
                                        activeInteractions[i.ParentInteraction.InteractionId].state == (int)RecordingStatusType.Paused &&
                                        activeInteractions[i.ParentInteraction.InteractionId].originatedByMyself)
                                    {
                                        Utils.ExecuteAsynchronousCommand(UpFrontImplicitResumeRecordingVoiceCallCommand, new Dictionary<string, object>() { { "CommandParameter", i.ParentInteraction } });
                                        activeInteractions[i.ParentInteraction.InteractionId].originatedByMyself = false;
                                    }
                                    break;
                                // A retrieve resumes any paused call, whether or not this class
                                // paused it, and originatedByMyself is left unchanged here.
                                case EventRetrieved.MessageId:
                                    if (activeInteractions[i.InteractionId].state == (int)RecordingStatusType.Paused)
                                    {
                                        Utils.ExecuteAsynchronousCommand(UpFrontImplicitResumeRecordingVoiceCallCommand, new Dictionary<string, object>() { { "CommandParameter", i } });
                                    }
                                    break;
                            }
                        }
                    }
                }

                // The count logged is taken before Remove, so a map with one entry logs 1 while
                // removing its last interaction.
                if (i.State == InteractionStateType.Release || i.State == InteractionStateType.Terminated || i.State == InteractionStateType.Rejected || i.State == InteractionStateType.MessageArrived)
                {
                    log.DebugFormat("[ActiveRecording] Interaction {0} removing due to state {1} ({2} interaction remaining active)", i.InteractionId, i.State.ToString(), activeInteractions.Count);
                    Remove(i);
                }
            }
        }

        /// <summary>
        /// A new delegate over the same target and method compares equal to the one attached in
        /// Add, so this detaches it; untracked interactions are left untouched.
        /// </summary>
        public void Remove(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction i)
        {
            if (activeInteractions.ContainsKey(i.InteractionId))
            {
                i.InteractionEvent -= new EventHandler<InteractionEventArgs>(i_InteractionEvent);
                activeInteractions.Remove(i.InteractionId);
            }
        }
    }
}
