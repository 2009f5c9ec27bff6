/*
 * Command objects for the voice channel that the command framework runs with a shared parameter
 * dictionary: log on, log off, ready, not ready, do-not-disturb on and off, and a check before the
 * application closes. Each agent-state command reads its arguments from the dictionary and calls
 * the matching identity service method. It then writes the outcome back into the same dictionary
 * under "ReturnCommandValue" as "True" or "False". The result starts as "True" and is set to
 * "False" when the result envelope is null, carries an error event, or an exception is thrown. The
 * shared base class resolves the logger and the identity service once, when each command is built.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using System.Windows;
using Application = System.Windows.Application;
using MessageBox = Torravan.Desktop.Modules.Windows.IWMessageBox.IWMessageBoxView;
using IAgent = Torravan.Enterprise.Agent.IAgent;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    /// <summary>
    /// Base for every command here. It holds the Unity container, a child logger and the identity
    /// service, and its own Execute does nothing and returns false.
    /// </summary>
    class MediaVoiceCommand : IElementOfCommand
    {
        public virtual string Name { get; set; }

        protected readonly IUnityContainer container;
        protected ILogger log;
        protected IIdentityService identityService;

        public MediaVoiceCommand(IUnityContainer container)
        {
            this.container = container;
            // The container's logger is replaced with a child logger named "MediaVoiceCommand", so
            // every subclass logs under that name.
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("MediaVoiceCommand");
            IEnterpriseServiceProvider esp = container.Resolve<IEnterpriseServiceProvider>();
            // The identity service is resolved by the name "identityService" from the enterprise
            // service provider, not from the Unity container, and is shared by all Execute
            // overrides.
            this.identityService = esp.Resolve<IIdentityService>("identityService");
        }
        public virtual bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }
    }

    #region ActionController's members: LogOn, LogOff, Ready, NotReady, DNDOn, DNDOff
    [ElementOfCommand(parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                Queue: System.String|
                WorkMode: Torravan.Enterprise.Model.Identity.WorkMode|
                Password: System.String|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class LogOnVoiceCommand : MediaVoiceCommand
    {
        public LogOnVoiceCommand(IUnityContainer container) : base(container)
        { }

        /// <summary>
        /// Runs the logon flow. An emergency logon can be turned into a no-op, a refused relogon is
        /// reported as aborted, and otherwise the identity service Login is called. Execute returns
        /// true only on these three early exits; after Login it returns false. The outcome reaches
        /// the caller through "ReturnCommandValue", "RootCauseError" and "IsAborted" in parameters.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("LogOnVoiceCommand");

            try
            {
                // "Media" is read from the dictionary and used right away, so the caller has to
                // supply it for every logon.
                IMedia media = parameters.TryGetValue("Media") as IMedia;

                // An emergency logon only proceeds when the media was not logged out before it
                // went out of service and the logon source rules allow it. In both early exits the
                // flag is cleared and last-state restore is disabled, and "ReturnCommandValue" is
                // left unwritten.
                if (media.IsEmergencyLogon)
                {
                    media.IsEmergencyLogon = false;
                    // If the last state before out-of-service was Logout, logging on again would
                    // go against the state the agent chose, so the call returns without contacting
                    // the identity service.
                    if (((IState)media.LastMediaStateBeforeOutOfService).State == Status.Logout)
                    {
                        media.IsEnabledToRestoreLastMediaState = false;
                        if (log.IsWarnEnabled)
                        {
                            log.WarnFormat("EmergencyLogon aborted the logon action {0} lastMediaState is logout", media.LogSet);
                        }
                        return true;
                    }

                    // When the place group manager has a logon source but this media has none, the
                    // emergency logon is dropped in the same way.
                    if ((!string.IsNullOrEmpty(container.Resolve<IPlaceGroupManager>().LogOnSource) &&
                        string.IsNullOrEmpty(media.LogOnSource)))
                    {
                        media.IsEnabledToRestoreLastMediaState = false;
                        if (log.IsWarnEnabled)
                        {
                            log.WarnFormat("EmergencyLogon aborted the logon action {0} LogOn Source", media.LogSet);
                        }
                        return true;
                    }
                }
                else if (!container.Resolve<IPlaceGroupManager>().IsEnabledToRelogon(media))
                {
                    // A refused relogon is the only path that marks the command as aborted, and
                    // both values are written as the strings "False" and "True".
                    parameters["ReturnCommandValue"] = false.ToString();
                    parameters["IsAborted"] = true.ToString();
                    if (log.IsWarnEnabled)
                    {
                        log.WarnFormat("PlaceGroupManager aborted the logon action {0}", media.LogSet);
                    }
                    return true;
                }

                // Cleared again on the normal path so the emergency flag cannot survive into a
                // later logon.
                media.IsEmergencyLogon = false;

                // Success is assumed up front and overwritten below when the result shows a
                // failure.
                parameters["ReturnCommandValue"] = true.ToString();

                // WorkMode stays Unknown when the key is absent. A value of another type fails the
                // cast, and the catch block then reports "False".
                WorkMode workMode = WorkMode.Unknown;
                if (parameters.ContainsKey("WorkMode"))
                {
                    workMode = (WorkMode)parameters["WorkMode"];
                }

                // Missing or mistyped optional arguments reach Login as null through the "as"
                // casts rather than throwing here.
                IEnvelope<IAgent> resultAgent = this.identityService.Login(
                    parameters.TryGetValue("EnterpriseAgent") as IAgent,
                    parameters.TryGetValue("Channel") as IClientChannel,
                    parameters.TryGetValue("Queue") as string,
                    workMode,
                    parameters.TryGetValue("Password") as string,
                    parameters.TryGetValue("Reasons") as KeyValueCollection,
                    parameters.TryGetValue("Extensions") as KeyValueCollection);

                if (resultAgent == null)
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                    // RootCauseError is stored as an int, -1, which marks a failure without a
                    // server error code.
                    parameters["RootCauseError"] = -1;
                }
                else
                {
                    // The initial media state comes from the returned agent's state for this
                    // media's channel, so later state handling starts from what the server
                    // returned.
                    if(media != null && resultAgent.Body != null)
                       media.InitMediaState = resultAgent.Body.State(media.Channel);
                }

                if (resultAgent != null && resultAgent.Header.CurrentContext != null)
                {
                    // Either message name, matched case-insensitively, marks the logon as failed.
                    if (resultAgent.Header.CurrentContext.msg.Name.Equals("EventError", StringComparison.OrdinalIgnoreCase) ||
                        resultAgent.Header.CurrentContext.msg.Name.Equals("ErrorEvent", StringComparison.OrdinalIgnoreCase))
                    {
                        parameters["ReturnCommandValue"] = false.ToString();
                        parameters["RootCauseError"] = -1;

                        // Only an actual EventError object carries an error code. For example, a
                        // server EventError with code 56 leaves RootCauseError 56, while an
                        // "ErrorEvent" keeps -1.
                        if (resultAgent.Header.CurrentContext.msg.Name.Equals("EventError", StringComparison.OrdinalIgnoreCase))
                        {
                            EventError msg = resultAgent.Header.CurrentContext.msg as EventError;
                            if (msg != null)
                            {
                                parameters["RootCauseError"] = msg.ErrorCode;
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                log.Error("LogOnVoiceCommand, Exception", exc);
                // Any exception, including one from a failed cast or a null media, is logged and
                // reported as "False" instead of being passed to the caller.
                parameters["ReturnCommandValue"] = false.ToString();
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                Queue: System.String|
                Password: System.String|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class LogOffVoiceCommand : MediaVoiceCommand
    {
        public LogOffVoiceCommand(IUnityContainer container) : base(container)
        { }

        /// <summary>
        /// Calls the identity service Logout with the dictionary's arguments and reports the
        /// outcome in "ReturnCommandValue". Execute always returns false.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("LogOffVoiceCommand");

            try
            {
                // Starts as "True" and becomes "False" only for a null result, an error message or
                // an exception.
                parameters["ReturnCommandValue"] = true.ToString();

                IEnvelope<IAgent> resultAgent = this.identityService.Logout(
                    parameters.TryGetValue("EnterpriseAgent") as IAgent,
                    parameters.TryGetValue("Channel") as IClientChannel,
                    parameters.TryGetValue("Queue") as string,
                    parameters.TryGetValue("Password") as string,
                    parameters.TryGetValue("Reasons") as KeyValueCollection,
                    parameters.TryGetValue("Extensions") as KeyValueCollection);

                if (resultAgent == null)
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else
                {
                    // Each link of the header chain is checked, because a result without a context
                    // cannot be judged as success or failure.
                    if (resultAgent.Header != null
                        && resultAgent.Header.CurrentContext != null
                        && resultAgent.Header.CurrentContext.msg != null)
                    {
                        // Both "EventError" and "ErrorEvent" count as failure here, the same as in
                        // logon.
                        if ("EventError".Equals(resultAgent.Header.CurrentContext.msg.Name,
                                                StringComparison.OrdinalIgnoreCase) ||
                            "ErrorEvent".Equals(resultAgent.Header.CurrentContext.msg.Name,
                                                StringComparison.OrdinalIgnoreCase))
                        {
                            parameters["ReturnCommandValue"] = false.ToString();
                        }
                        else
                        {
                            // Any other message leaves the result as "True", so this warning alone
                            // does not mark the logoff as failed.
                            log.Warn("LogOffVoiceCommand, uncomplete result");
                        }
                    }
                    else
                    {
                        log.Warn("LogOffVoiceCommand, uncomplete result");
                    }
                }
            }
            catch (Exception exc)
            {
                log.Error("LogOffVoiceCommand, Exception", exc);
                parameters["ReturnCommandValue"] = false.ToString();
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                Queue: System.String|
                WorkMode: Torravan.Enterprise.Model.Identity|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class ReadyVoiceCommand : MediaVoiceCommand
    {
        public ReadyVoiceCommand(IUnityContainer container) : base(container)
        { }

        /// <summary>
        /// Asks the identity service to make the agent ready on the given channel and queue.
        /// Success or failure goes into "ReturnCommandValue", and Execute always returns false.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("ReadyVoiceCommand");

            try
            {
                parameters["ReturnCommandValue"] = true.ToString();

                // Same WorkMode handling as logon: Unknown when absent, and the catch block when
                // the value is not a WorkMode.
                WorkMode workMode = WorkMode.Unknown;
                if (parameters.ContainsKey("WorkMode"))
                {
                    workMode = (WorkMode)parameters["WorkMode"];
                }

                IEnvelope<IAgent> resultAgent = this.identityService.Ready(
                        parameters.TryGetValue("EnterpriseAgent") as IAgent,
                        parameters.TryGetValue("Channel") as IClientChannel,
                        parameters.TryGetValue("Queue") as string,
                        workMode,
                        parameters.TryGetValue("Reasons") as KeyValueCollection,
                        parameters.TryGetValue("Extensions") as KeyValueCollection);

                // A null result means the service gave no answer, which is reported as a failure.
                if (resultAgent == null)
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else if (resultAgent.Header != null
                    && resultAgent.Header.CurrentContext != null
                    && resultAgent.Header.CurrentContext.msg != null
                    && "EventError".Equals(resultAgent.Header.CurrentContext.msg.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // Unlike logon and logoff, only "EventError" is treated as a failure here; a
                    // message named "ErrorEvent" keeps the result "True".
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else
                {
                    // This warning is logged for every non-null result that is not an EventError,
                    // including normal replies, and the result stays "True".
                    log.Warn("ReadyVoiceCommand, uncomplete result");
                }
            }
            catch (Exception exc)
            {
                log.Error("ReadyVoiceCommand, Exception", exc);
                parameters["ReturnCommandValue"] = false.ToString();
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                Queue: System.String|
                WorkMode: Torravan.Enterprise.Model.Identity|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class NotReadyVoiceCommand : MediaVoiceCommand
    {
        public NotReadyVoiceCommand(IUnityContainer container) : base(container)
        { }

        /// <summary>
        /// Mirrors ReadyVoiceCommand but calls NotReady. The reasons collection is passed through
        /// unchanged, and the outcome goes into "ReturnCommandValue".
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("NotReadyVoiceCommand");

            try
            {
                parameters["ReturnCommandValue"] = true.ToString();

                // An absent WorkMode is sent as Unknown; a wrongly typed one ends in the catch
                // block with "False".
                WorkMode workMode = WorkMode.Unknown;
                if (parameters.ContainsKey("WorkMode"))
                {
                    workMode = (WorkMode)parameters["WorkMode"];
                }

                IEnvelope<IAgent> resultAgent = this.identityService.NotReady(
                        parameters.TryGetValue("EnterpriseAgent") as IAgent,
                        parameters.TryGetValue("Channel") as IClientChannel,
                        parameters.TryGetValue("Queue") as string,
                        workMode,
                        parameters.TryGetValue("Reasons") as KeyValueCollection,
                        parameters.TryGetValue("Extensions") as KeyValueCollection);                

                // The failure rules are the same as Ready: a null result or an "EventError"
                // message sets "False".
                if (resultAgent == null)
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else if (resultAgent.Header != null 
                    && resultAgent.Header.CurrentContext != null
                    && resultAgent.Header.CurrentContext.msg != null
                    && "EventError".Equals(resultAgent.Header.CurrentContext.msg.Name, StringComparison.OrdinalIgnoreCase))
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else
                {
                    // Reached for any other non-null result, which is still reported as "True".
                    log.Warn("NotReadyVoiceCommand, uncomplete result");
                }

            }
            catch (Exception exc)
            {
                log.Error("NotReadyVoiceCommand, Exception", exc);
                parameters["ReturnCommandValue"] = false.ToString();
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class DNDOnVoiceCommand : MediaVoiceCommand
    {
        public DNDOnVoiceCommand(IUnityContainer container) : base(container)
        { }

        /// <summary>
        /// Turns do-not-disturb on for the agent's channel. No queue or work mode is involved, only
        /// the reasons and extensions collections.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("DNDOnVoiceCommand");

            try
            {
                parameters["ReturnCommandValue"] = true.ToString();

                // Absent reasons or extensions reach SetDNDOn as null.
                IEnvelope<IAgent> resultAgent = this.identityService.SetDNDOn(
                        parameters.TryGetValue("EnterpriseAgent") as IAgent,
                        parameters.TryGetValue("Channel") as IClientChannel,
                        parameters.TryGetValue("Reasons") as KeyValueCollection,
                        parameters.TryGetValue("Extensions") as KeyValueCollection);

                if (resultAgent == null)
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else if (resultAgent.Header != null
                    && resultAgent.Header.CurrentContext != null
                    && resultAgent.Header.CurrentContext.msg != null
                    && "EventError".Equals(resultAgent.Header.CurrentContext.msg.Name, StringComparison.OrdinalIgnoreCase))
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else
                {
                    // As in Ready, a result that is not an "EventError" keeps "True" and only logs
                    // this warning.
                    log.Warn("DNDOnVoiceCommand, uncomplete result");
                }

            }
            catch (Exception exc)
            {
                log.Error("DNDOnVoiceCommand, Exception", exc);
                parameters["ReturnCommandValue"] = false.ToString();
            }
            return false;
        }
    }

    [ElementOfCommand(parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class DNDOffVoiceCommand : MediaVoiceCommand
    {
        public DNDOffVoiceCommand(IUnityContainer container) : base(container)
        { }

        /// <summary>
        /// Turns do-not-disturb off and reports the outcome in the same way as DNDOnVoiceCommand.
        /// </summary>
        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("DNDOffVoiceCommand");

            try
            {
                parameters["ReturnCommandValue"] = true.ToString();

                // Takes the same four arguments as SetDNDOn, so callers can build one dictionary
                // shape for both commands.
                IEnvelope<IAgent> resultAgent = this.identityService.SetDNDOff(
                        parameters.TryGetValue("EnterpriseAgent") as IAgent,
                        parameters.TryGetValue("Channel") as IClientChannel,
                        parameters.TryGetValue("Reasons") as KeyValueCollection,
                        parameters.TryGetValue("Extensions") as KeyValueCollection);

                if (resultAgent == null)
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else if (resultAgent.Header != null 
                    && resultAgent.Header.CurrentContext != null
                    && resultAgent.Header.CurrentContext.msg != null
                    && "EventError".Equals(resultAgent.Header.CurrentContext.msg.Name, StringComparison.OrdinalIgnoreCase))
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                else
                {
                    log.Warn("DNDOffVoiceCommand, uncomplete result");
                }

            }
            catch (Exception exc)
            {
                log.Error("DNDOffVoiceCommand, Exception", exc);
                // The exception is logged and turned into "False"; Execute still returns false,
                // the same as on success.
                parameters["ReturnCommandValue"] = false.ToString();
            }
            return false;
        }
    }
    #endregion

    /// <summary>
    /// Checks before the application closes. When a ready voice channel with the
    /// "AspectCallCenter" switch policy exists, it asks the agent for confirmation and returns true,
    /// which stops the close, only when the agent answers No; otherwise it returns false.
    /// </summary>
    class IsPossibleToCloseApplicationCommand : MediaVoiceCommand
    {
        public IsPossibleToCloseApplicationCommand(IUnityContainer container) : base(container)
        { }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("IsPossibleToCloseApplicationCommand");

            try
            {
                // This IAgent is the desktop agent model from the container, not the enterprise
                // IAgent alias used by the other commands, because only it exposes the place and
                // its media list.
                Torravan.Desktop.Modules.Core.Model.Agents.IAgent agentIAgent = this.container.Resolve<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>();
                if (agentIAgent.Place != null && agentIAgent.Place.ListOfMedia != null)
                {
                    // The loop stops at the first voice media that matches, so at most one
                    // confirmation box is shown even if several media qualify.
                    foreach (var imedia in agentIAgent.Place.ListOfMedia)
                    {
                        var itemBusinessAttributesVoice = imedia as IMediaVoice;
                        // Media that are not voice media, not Ready, or use a different switch
                        // policy label are skipped, and if none match the command returns false.
                        if (itemBusinessAttributesVoice != null && itemBusinessAttributesVoice.MediaState.State == Status.Ready && itemBusinessAttributesVoice.SwitchPolicyLabel == "AspectCallCenter")
                        {
                            string owner = "CloseApplication.MessageBox.ReadyMediaVoice";
                            string languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate(owner, "String", "Quit and logout the agent?", typeof(string)) as string;
                            // Yes gives false, so the close goes on; No gives true, which stops
                            // it. Calling DestroyBoxResult right after the box clears the stored
                            // answer, so it cannot carry over to the next box.
                            bool result = MessageBox.Show(container, container.Resolve<Torravan.Desktop.Infrastructure.ViewManager.IViewManager>(),
                               Application.Current.MainWindow, languageDictionary,
                               IWMessageBoxButtons.YesNo, MessageBoxIcon.Question) == IWMessageBoxResult.No;
                            MessageBox.DestroyBoxResult();
                            return result;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception is logged and the method falls through to false, so a failed check
                // does not block the close.
                log.Error("IsPossibleToCloseApplicationCommand, Exception", exc);
            }
            return false;
        }
    }
}
