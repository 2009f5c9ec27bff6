/*
 * Tracks how long the agent keeps each case in visual focus, and reports that time when an
 * interaction closes. The constructor does nothing unless CoreOptions enables reporting of
 * in-focus time. When it is enabled, the constructor hooks the interaction and case lifecycle
 * events and the GotFocusCaseEvent. Cases get a MonitoredInteraction keyed by CaseId. Focus
 * changes, main-interaction changes and state changes all go through RefreshCounters, which stops
 * the case timers and restarts only the focused case's timer when no voice interaction is active.
 * On interaction close the duration is sent through a named command chain, and sends that fail or
 * are deferred go to Pending for retry.
 */
namespace Torravan.Desktop.Modules.LRMSupport {
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Modules.Core.Model.Agents;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Windows.Event;
    using Torravan.Enterprise.Model.Interaction;
    using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Commons.Protocols;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Wpf.Events;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Threading;

    internal class LRMInteractionMonitor : ILRMInteractionMonitor {
        /// <summary>
        /// CaseId of the case the agent last focused. It is empty at start and after that case
        /// closes. RefreshCounters only acts when this key is present in monitors.
        /// </summary>
        private string CaseIdInVisualFocus = "";
        /// <summary>
        /// Holds reports that could not be sent at close time. It is created only when the
        /// constructor runs to the end.
        /// </summary>
        private LRMInteractionMonitor.Pending pendings;
        private IUnityContainer container = null;
        private IInteractionManager interactionManager = null;
        private ICommandManager commandManager = null;
        private ILogger log = null;
        /// <summary>
        /// Monitors keyed by CaseId. An entry is added when a case is created or first focused, and
        /// removed when the case closes.
        /// </summary>
        private Dictionary<string, MonitoredInteraction> monitors = null;
        private IEventAggregator eventAggregator = null;
        /// <summary>
        /// Last seen "State@InteractionId" string. It is used to drop a repeated State notification
        /// for the same interaction and state.
        /// </summary>
        private string StateOfInt = "";

        public LRMInteractionMonitor(IUnityContainer _container, ILogger _log, IInteractionManager _interactionManager, ICommandManager _commandManager, IEventAggregator _eventAggregator) {
            // When the option is off, the constructor returns before any field is set or event
            // hooked, so no handler in this class ever runs.
            if (!Torravan.Desktop.Modules.Core.CoreOptions.Default.ReportInFocusInteractionTime) {
                return;
            }
            this.container = _container;
            this.log = _log.CreateChildLogger("InFocusM");
            this.interactionManager = _interactionManager;
            this.commandManager = _commandManager;
            this.eventAggregator = _eventAggregator;
            this.monitors = new Dictionary<string, MonitoredInteraction>();
            this.interactionManager.InteractionCreated += new EventHandler<Infrastructure.EventArgs<IInteraction>>(this.interactionManager_InteractionCreated);
            this.interactionManager.InteractionClosed += new EventHandler<Infrastructure.EventArgs<IInteraction>>(this.interactionManager_InteractionClosed);
            this.interactionManager.CaseCreated += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<ICase>>(this.interactionManager_CaseCreated);
            this.interactionManager.CaseClosed += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<ICase>>(this.interactionManager_CaseClosed);

            // Focus events are delivered on the UI thread, so _GotAttention and the counter
            // refresh it triggers run there.
            this.eventAggregator.GetEvent<GotFocusCaseEvent>().Subscribe(this.SelectionEventHandler, ThreadOption.UIThread);
            pendings = new Pending(this.container);
            this.log.Debug("LRMInteractionMonitor 'InFocusM' created");
        }
        private void interactionManager_CaseCreated(object sender, Infrastructure.EventArgs<ICase> e) {
            var _case = e.Value;
            if (_case != null) {
                if (log.IsDebugEnabled) {
                    log.DebugFormat("CaseCreated:'{0}'", _case.CaseId);
                }
                if (monitors.ContainsKey(_case.CaseId) == false) {
                    // The actual Monitor creation.
                    if (log.IsDebugEnabled) {
                        log.DebugFormat("LRM Case - Create monitor for CaseId [{0}]'", _case.CaseId);
                    }
                    monitors.Add(_case.CaseId, new MonitoredInteraction(_case, log));
                    _case.PropertyChanged += _case_PropertyChanged;
                }
            }
        }
        private void _case_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            var _case = sender as ICase;
            if (_case != null) {
                // Only a change of MainInteraction matters, and only while some case is focused. A
                // change to null does not refresh, so the existing timers are left as they are.
                if (e.PropertyName == "MainInteraction") {
                    if (!String.IsNullOrWhiteSpace(CaseIdInVisualFocus)) /* LRM Case - is in focus */ {
                        if (log.IsDebugEnabled) {
                            log.DebugFormat("LRM Case - MainInteraction was Changed for CaseId [{0}]'; MainInteraction '{1}'", _case.CaseId, _case.MainInteraction);
                        }
                        if (_case.MainInteraction != null) // LRM Case : new MainInteraction is set : refresh counters
                        {
                            RefreshCounters();
                        }
                    }
                }
            }
        }

        private void interactionManager_CaseClosed(object sender, Infrastructure.EventArgs<ICase> e) {
            var _case = e.Value;
            if (_case != null) {
                if (log.IsDebugEnabled) {
                    log.DebugFormat("CaseClosed:'{0}'", _case.CaseId);
                }
                if (monitors.ContainsKey(_case.CaseId)) {
                    // The actual Monitor deletion.
                    if (log.IsDebugEnabled) {
                        log.DebugFormat("LRM Case - Delete monitor for CaseId [{0}]'", _case.CaseId);
                    }
                    monitors.Remove(_case.CaseId);
                    // Clearing the focus id makes RefreshCounters do nothing until another case
                    // gets focus.
                    if (_case.CaseId == CaseIdInVisualFocus) {
                        CaseIdInVisualFocus = "";
                    }
                    _case.PropertyChanged -= _case_PropertyChanged;
                }
            }
        }
        private void interactionManager_InteractionCreated(object sender, Infrastructure.EventArgs<IInteraction> e) {
            var interaction = e.Value;
            if (interaction != null) {
                if (log.IsDebugEnabled) {
                    log.DebugFormat("OnCreateInteraction id:'{0}' caseId:'{1}'", interaction, interaction.CaseId == null ? "null" : interaction.CaseId);
                }
                /* Subscribe to interaction events : state changed */
                interaction.PropertyChanged += new PropertyChangedEventHandler(Interaction_PropertyChanged);
            }
        }
        /// <summary>
        /// Voice is recognized only by the exact Type string "InteractionVoice".
        /// </summary>
        private bool isPureVoiceInteraction(IInteraction inter) {
            return (inter.Type == "InteractionVoice");
        }
        private void PrintCase(ICase _case) {
            if (_case == null) {
                return;
            }
            var message = new StringBuilder("Case :" + _case.CaseId + "\n");
            // Assumes MainInteraction is set. Seconds are truncated to whole numbers, so 12.9 s
            // prints as 12.
            message.Append(String.Format("MainInteraction:{0};{1}\n", (int)_case.MainInteraction.InFocusDuration.TotalSeconds, PrintInteraction(_case.MainInteraction)));
            foreach (var interaction in _case.Interactions) {
                message.Append(String.Format("ScndInteraction:{0};{1}\n", (int)interaction.InFocusDuration.TotalSeconds, PrintInteraction(interaction)));
            }
            if (log.IsDebugEnabled) { log.Debug(message.ToString()); }
        }
        private string PrintInteraction(IInteraction inter) {
            if (inter == null) {
                return ("interaction is null");
            } else {
                return (String.Format("\t'{0}'\t:'{1}'\t:'{2}'\t:'{3}'\t", inter.Type, inter.State, inter.CaseId == null ? "null" : inter.CaseId, inter));
            }
        }
        private void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            string cuentoSintonizado = "";
            var interaction = sender as IInteraction;
            if (interaction == null) { return; }
            // Other property names are ignored.
            if (e.PropertyName == "State") {
                cuentoSintonizado = String.Format("{0}@{1}", interaction.State, interaction.InteractionId);
                // Example: two Active notifications for id X both give "Active@X", so the second
                // is dropped. A Held notification for X, or any state for another interaction,
                // passes, because only the latest string is kept.
                if (cuentoSintonizado == StateOfInt) { return; }
                StateOfInt = cuentoSintonizado;
                log.Debug(PrintInteraction(interaction));
                // Active, Held and Closed all refresh the counters. Any other state leaves the
                // timers unchanged.
                switch (interaction.State) {
                    case InteractionStateType.Active:
                        RefreshCounters();
                        break;
                    case InteractionStateType.Held:
                        RefreshCounters();
                        break;
                    case InteractionStateType.Closed:
                        RefreshCounters();
                        break;
                    default:
                        return;
                }
            }
        }
        private void interactionManager_InteractionClosed(object sender, Infrastructure.EventArgs<IInteraction> e) {
            var interaction = e.Value;
            if (interaction != null) {
                if (log.IsDebugEnabled) {
                    log.DebugFormat("OnCloseInteraction id:'{0}' caseId:'{1}'", interaction, interaction.CaseId == null ? "null" : interaction.CaseId);
                }
                /* Report the Time, if it is needed */
                ReportInFocusTime(interaction);
                /* Unsubscribe from interaction events : state changed */
                interaction.PropertyChanged -= Interaction_PropertyChanged;
            }
        }
        /// <summary>
        /// Calls StopTheCase for every monitored case. That stops the timers of cases without
        /// active voice and keeps voice cases counting. Returns true only if no case had active
        /// voice. Once one case returns false, ret stays false, so isActive becomes true for that
        /// case and for every case visited after it in dictionary order.
        /// </summary>
        private bool StopAllButVoice() {
            bool ret = true;
            foreach (var mon in monitors.Values) {
                var _case = mon.Case;
                if (StopTheCase(_case) == false) { ret = false; }
                monitors[_case.CaseId].isActive = (!ret);
            }
            return ret;
        }
        /// <summary>
        /// Example: focused chat case A and case B with an active voice call. B keeps counting, and
        /// A is not started because StopAllButVoice returns false. With no active voice anywhere,
        /// all timers stop and only A's main interaction starts again.
        /// </summary>
        private void RefreshCounters() {
            if (monitors.ContainsKey(CaseIdInVisualFocus)) {
                if (this.StopAllButVoice()) {
                    this.StartTheCase(monitors[CaseIdInVisualFocus].Case);
                }
            }
        }
        /// <summary>
        /// Returns false as soon as one Active voice interaction is found. As a side effect it
        /// starts that case's main-interaction timer, so a voice case keeps counting even when it
        /// is not focused.
        /// </summary>
        private bool CheckNotActiveVoice(ICase _case) {
            foreach (var i in _case.Interactions) {
                if ((isPureVoiceInteraction(i)) && (i.State == InteractionStateType.Active)) {
                    if (_case.MainInteraction != null) {
                        _case.MainInteraction.StartInFocusDurationTimer();
                    }
                    if (log.IsDebugEnabled) {
                        log.DebugFormat("[Check]{0}Active Voice ... ON count", PrintInteraction(i));
                    }
                    return (false);
                }
            }
            return (true);
        }
        /// <summary>
        /// True means the case had no active voice and its main timer was stopped.
        /// </summary>
        private bool StopTheCase(ICase _case) {
            if (CheckNotActiveVoice(_case)) {
                if (log.IsDebugEnabled) {
                    log.DebugFormat("[Stop]{0} No Active Voice ... OFF count", _case.CaseId);
                }
                if (_case.MainInteraction != null) {
                    _case.MainInteraction.StopInFocusDurationTimer();
                }
                return (true);
            }
            return (false);
        }
        /// <summary>
        /// Exceptions, such as one from a null MainInteraction, are logged rather than passed back
        /// into the event handler.
        /// </summary>
        private void StartTheCase(ICase _case) {
            try {
                if (log.IsDebugEnabled) {
                    log.DebugFormat("[Start]{0}InFocus case ... ON count main ixn:'{1}'", _case.CaseId, _case.MainInteraction);
                }
                _case.MainInteraction.StartInFocusDurationTimer();
            } catch (Exception exc) {
                log.Error("Start InFocus Exception:", exc);
            }
        }
        private void SelectionEventHandler(object eventObject) {
            var evnt = eventObject as FocusCaseEvent;
            if (evnt != null) {
                _GotAttention(evnt.Case);
            }
        }
        private void _GotAttention(ICase i) {
            // Repeated focus on the same case does nothing, so the timers are not restarted.
            if (CaseIdInVisualFocus == i.CaseId) {
                // The attention event has been already processed. Exit.
                if (log.IsDebugEnabled) {
                    log.DebugFormat("GotAttention focus is already on case {0}", i.CaseId);
                }
                return;
            }
            CaseIdInVisualFocus = i.CaseId;
            if (log.IsDebugEnabled) {
                log.DebugFormat("GotAttention to case {0}", i.CaseId);
            }

            //Put the monitor for the CaseId in Visual Focus if monitor has been not already created
            if ((monitors.Keys.Contains(i.CaseId)) == false) {
                //The monitor hasn't been already created.
                if (log.IsDebugEnabled) {
                    log.DebugFormat("GotFocus - Create monitor for Cse with Id [{0}]'", i.CaseId);
                }
                // A monitor created here gets no PropertyChanged subscription on the case. Only
                // CaseCreated adds one, and it skips a case whose monitor already exists.
                monitors.Add(i.CaseId, new MonitoredInteraction(i, log));
            }
            //Refresh the counters
            this.RefreshCounters();
        }
        private void ReportInFocusTime(IInteraction i) {
            // Nothing is sent or queued for a null interaction, one without an enterprise
            // interaction, or zero focus time.
            if ((i == null) || (i.EntrepriseInteractionCurrent == null) || (i.InFocusDuration.TotalSeconds == 0)) {
                if (log.IsDebugEnabled) {
                    log.DebugFormat("Reporting InFocusTime Interaction:{0}... nothing to report.", i);
                }
                return;
            }
            if (log.IsDebugEnabled) {
                log.DebugFormat("Reporting InFocusTime For Interaction[{0}]", i);
            }
            MediaContentType mediaType;
            // Without IdType the media type is unknown, and the report is dropped.
            if (i != null && i.EntrepriseInteractionCurrent.IdType != null) {
                mediaType = i.EntrepriseInteractionCurrent.IdType.MediaType;
            } else {
                return;
            }
            // Background goes through the ReportInFocusTimeIxnlib chain, and Voice and WebCallback
            // go through ReportInFocusTimeTlib. Any other media type is not reported.
            switch (mediaType) {
                case MediaContentType.Background:
                    try {
                        IChainOfCommand command = commandManager.GetChainOfCommandByName("ReportInFocusTimeIxnlib");
                        if (command != null) {
                            // While the channel is not opened, the report is queued in pendings
                            // instead of being sent, and PendingRequest retries it later.
                            if (i.Media.Channel.State != ChannelState.Opened) {
                                log.Error("IxnServer is Closed - Impossible to report InFocus time");
                                pendings.AddPendingRequest(i);
                                return;
                            }
                            if (log.IsDebugEnabled) {
                                log.DebugFormat("Creating Reporting EventCustomReporting for IxnServer");
                            }
                            var parameters = new Dictionary<string, object>();
                            // Seeded with "False". The completion callback queues a retry if the
                            // value is still that string after the command ran, so the command is
                            // expected to overwrite it on success.
                            parameters["ReturnCommandValue"] = Boolean.FalseString;
                            parameters["Media"] = i.Media;
                            parameters["InteractionId"] = i.EntrepriseInteractionCurrent.Id;
                            // Whole seconds only: 59.7 s is sent as 59.
                            parameters["InFocusTime"] = (int)i.InFocusDuration.TotalSeconds;
                            command.BeginExecute(parameters, (asyncResult => {
                                if ((string)parameters["ReturnCommandValue"] == Boolean.FalseString) {
                                    pendings.AddPendingRequest(i);
                                }
                            }), null);
                        }
                    } catch (Exception ex) {
                        log.Error("Exception in Send EventCustomReporting to IxnServer:", ex);
                    }
                    break;
                case MediaContentType.WebCallback:
                case MediaContentType.Voice:
                    try {
                        if (log.IsDebugEnabled) {
                            log.DebugFormat("Creating Reporting EventCustomReporting for TServer");
                        }
                        this.TSrvReportInFocusTime(i);
                    } catch (Exception ex) {
                        log.Error("Exception in Send EventUserEvent to TServer: ", ex);
                    }
                    break;
            }
        }
        /// <summary>
        /// Uses the same parameter set and failure handling as the Background branch, but with no
        /// channel check. A closed channel shows up only through the returned value.
        /// </summary>
        private void TSrvReportInFocusTime(IInteraction i) {
            try {
                IChainOfCommand command = commandManager.GetChainOfCommandByName("ReportInFocusTimeTlib");
                if (command != null) {
                    var parameters = new Dictionary<string, object>();
                    parameters["ReturnCommandValue"] = Boolean.FalseString;
                    parameters["Media"] = i.Media;
                    parameters["InteractionId"] = i.EntrepriseInteractionCurrent.Id;
                    parameters["InFocusTime"] = (int)i.InFocusDuration.TotalSeconds;
                    command.BeginExecute(parameters, (asyncResult => {
                        if ((string)parameters["ReturnCommandValue"] == Boolean.FalseString) {
                            pendings.AddPendingRequest(i);
                        }
                    }), null);
                }
            } catch (Exception ex) {
                log.Error("In Focus Time reporting event , Exception:", ex);
            }
        }
        /// <summary>
        /// Keeps PendingRequest objects referenced until they report success. Each one schedules
        /// its own retries from its constructor.
        /// </summary>
        internal class Pending {
            IUnityContainer container;
            List<PendingRequest> requests;
            public Pending(IUnityContainer _container) {
                container = _container;
                requests = new List<PendingRequest>();
            }
            public void AddPendingRequest(IInteraction i) {
                if (i != null) {
                    // Zero or negative durations are not queued, which matches the check in
                    // ReportInFocusTime.
                    if (i.InFocusDuration.TotalSeconds > 0) {
                        PendingRequest rq = new PendingRequest(i, container);
                        rq.completed += new EventHandler(rq_completed);
                        requests.Add(rq);
                    }
                }
            }
            /// <summary>
            /// Removes the request, so the list holds only requests that are still retrying.
            /// </summary>
            void rq_completed(object sender, EventArgs e) {
                var rq = sender as PendingRequest;
                if (rq != null) {
                    rq.completed -= new EventHandler(rq_completed);
                    requests.Remove(rq);
                }
            }
        }
    }
}
