/*
 * Retries an in-focus time report that could not be sent when its interaction closed. The
 * constructor copies the media, enterprise id, media type and whole seconds out of the
 * interaction, then arms a one-shot timer for 20 seconds. Each timer tick sends through the Ixnlib
 * or Tlib command chain if the channel is opened, and rearms the timer otherwise. A failed send
 * also rearms it. Success raises completed, which Pending uses to drop the request from its list.
 */
namespace Torravan.Desktop.Modules.LRMSupport {
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Modules.Core.Model.Agents;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Enterprise.Model.Interaction;
    using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Commons.Protocols;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;
    using System.Threading;

    internal class PendingRequest {
        private EventHandler completedHandler;
        private IMedia media;
        private ILogger log;
        private string interactionId;
        private int inFocusTime;
        private Timer CheckChannelTimer;
        private MediaContentType mediaType;
        private IUnityContainer container;
        private ICommandManager commandManager;

        /// <summary>
        /// Lock-free add and remove. Each reads the current delegate, builds the combined or
        /// reduced one, and swaps it in with CompareExchange. If another thread changed the field
        /// in between, the loop retries with the new value.
        /// </summary>
        public event EventHandler completed {
            add {
                EventHandler expected;
                EventHandler current = this.completedHandler;
                do {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.completedHandler, updated, expected);
                } while (current != expected);
            }
            remove {
                EventHandler expected;
                EventHandler current = this.completedHandler;
                do {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.completedHandler, updated, expected);
                } while (current != expected);
            }
        }
        public PendingRequest(IInteraction i, IUnityContainer _container) {
            container = _container;
            log = container.Resolve<ILogger>().CreateChildLogger("InFocPostPoned");
            commandManager = container.Resolve<ICommandManager>();
            media = i.Media;
            // Requires EntrepriseInteractionCurrent and its IdType to be set. ReportInFocusTime
            // checks both before anything is queued.
            mediaType = i.EntrepriseInteractionCurrent.IdType.MediaType;
            interactionId = i.EntrepriseInteractionCurrent.Id;
            // The id and duration are captured now, so later changes to the interaction's timer do
            // not change what is sent. The time is truncated, so 45.8 s becomes 45.
            inFocusTime = (int)i.InFocusDuration.TotalSeconds;
            if (log.IsDebugEnabled) {
                log.DebugFormat("Created postponed request for Interaction '{0}' of type '{1}'", i, media.Type);
            }
            // The first attempt happens only after the delay, never immediately.
            this.RescheduleRequest();
        }
        private void OnCompleted() {
            log.Debug("Completing Postponed Request");
            if (completedHandler != null) {
                completedHandler(this, EventArgs.Empty);
            }
        }
        private void IxnReport() {
            try {
                // Checked again because the channel may close between the timer tick and the send.
                if (media.Channel.State != ChannelState.Opened) {
                    RescheduleRequest();
                    return;
                }
                var parameters = new Dictionary<string, object>();
                parameters["Media"] = media;
                parameters["InteractionId"] = interactionId;
                parameters["InFocusTime"] = (int)inFocusTime;
                IChainOfCommand command = commandManager.GetChainOfCommandByName("ReportInFocusTimeIxnlib");
                if (command != null) {
                    command.BeginExecute(parameters, ar => {
                        command.EndExecute(ar);
                        // A missing or unreadable "True"/"False" value here counts as false, and
                        // another attempt is scheduled.
                        object returnedValue;
                        bool commandResult;
                        parameters.TryGetValue("ReturnCommandValue", out returnedValue);
                        bool.TryParse(returnedValue as string, out commandResult);
                        if (commandResult) { OnCompleted(); return; }
                        RescheduleRequest();
                    }, null);
                }
            } catch (Exception ex) {
                // An exception is logged, and no new attempt is scheduled from this call.
                log.Error("Exception in Send EventCustomReporting to IxnServer:", ex);
            }
        }
        /// <summary>
        /// Same flow as IxnReport but through the Tlib chain, with no channel check of its own.
        /// trySendEvent has already seen the channel opened.
        /// </summary>
        private void TSrvReport() {
            try {
                var parameters = new Dictionary<string, object>();
                parameters["Media"] = media;
                parameters["InteractionId"] = interactionId;
                parameters["InFocusTime"] = (int)inFocusTime;
                IChainOfCommand command = commandManager.GetChainOfCommandByName("ReportInFocusTimeTlib");
                if (command != null) {
                    command.BeginExecute(parameters, ar => {
                        command.EndExecute(ar);
                        object returnedValue;
                        bool commandResult;
                        parameters.TryGetValue("ReturnCommandValue", out returnedValue);
                        bool.TryParse(returnedValue as string, out commandResult);
                        if (commandResult) { OnCompleted(); return; }
                        RescheduleRequest();
                    }, null);
                }
            } catch (Exception ex) {
                log.Error("In Focus Time reporting event , Exception:", ex);
            }
        }
        private void RescheduleRequest() {
            int checkChannelDelay = 20; // Check every 20 seconds if connection is opened 
            // The timer is created once and reused. Each call only resets its due time.
            if (CheckChannelTimer == null) {
                CheckChannelTimer = new Timer(new TimerCallback(trySendEvent));
            }
            if (log.IsDebugEnabled) {
                log.DebugFormat("Timer set for Resend for {0} Seconds for {1}", checkChannelDelay, interactionId);
            }
            // A due time of 20000 ms with period 0 fires the callback once, so every retry is
            // armed explicitly.
            CheckChannelTimer.Change(checkChannelDelay * 1000, 0);
        }
        private void trySendEvent(object dummy) {
            // Background media uses the Ixnlib chain. Every other type, such as Voice or
            // WebCallback, goes to the Tlib chain.
            if (media.Channel.State == ChannelState.Opened) {
                if (mediaType == MediaContentType.Background)
                    IxnReport();
                else
                    TSrvReport();
            } else {
                this.RescheduleRequest();
            }
        }
    }
}
