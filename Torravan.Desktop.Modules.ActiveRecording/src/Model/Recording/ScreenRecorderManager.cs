/*
 * Starts and stops an external screen recorder process for the agent's session. Initialize does
 * nothing unless screen recording control or monitoring is enabled. With a recorder command line
 * configured, it launches that process and keeps its handle, logging and swallowing start
 * failures. Close kills the kept process, waits briefly and forgets it, so it can be called more
 * than once. GetLoginCode turns the configured agent-id placeholder into a value from the agent's
 * configuration.
 */
using System;
using System.Diagnostics;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Recording
{
    //-------------------------------------------------------------------------------
    internal class ScreenRecorderManager : IScreenRecorderManager
    {
        #region Members

        readonly ILogger log;
        readonly IAgent agent;
        readonly IUnityContainer container;

        /// <summary>
        /// Handle of the launched recorder; null when nothing was started, when starting failed, or
        /// after Close.
        /// </summary>
        Process currentScreenRecProcess = null;

        #endregion

        #region Constructors

        public ScreenRecorderManager(IUnityContainer container, ILogger log, IAgent agent)
        {
            this.log = log.CreateChildLogger("ScreenRecorderManager");
            this.agent = agent;
            this.container = container;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Picks the id by the option's placeholder. $AgentLogin$ takes the LoginId of SIP voice
        /// media on the agent's place, the last one found if several match. It falls back to
        /// EmployeeID when none is found or the agent is not loaded. $EmployeeId$ and $UserName$
        /// read the person record directly. Any other option value returns null.
        /// </summary>
        private string GetLoginCode()
        {
            string loginId = null;
            switch (ActiveRecordingOptions.Default.SIPActiveRecordingAgentId)
            {
                case "$AgentLogin$":
                    if (this.agent.IsLoaded && this.agent.Place != null)
                    {
                        foreach (var v in this.agent.Place.ListOfMedia)
                        {
                            if (v.IsSIPMedia && v.IsMediaCapacity("voice"))
                            {
                                IMediaVoice voice = v as IMediaVoice;
                                if (voice != null)
                                {
                                    loginId = voice.LoginId;
                                }
                            }
                        }
                    }
                    // Leaves the switch only when a SIP login id was found; otherwise the
                    // EmployeeID fallback below runs.
                    if (loginId != null) break;
                    this.log.Debug("SIP mediaVoice is not found , Using EmployeeID as AgentID");
                    loginId = this.agent.ConfPerson.EmployeeID;
                    break;
                case "$EmployeeId$" :
                    loginId = this.agent.ConfPerson.EmployeeID;
                    break;
                case "$UserName$":
                    loginId = this.agent.ConfPerson.UserName;
                    break;
            } return loginId;
        }
        #region IScreenRecorderManager Members

        public void Initialize()
        {
            // With both permissions off no recorder starts, and Close later has nothing to kill.
            if (!ActiveRecordingOptions.Default.ActiveRecordingScreenCanControl &&
                !ActiveRecordingOptions.Default.ActiveRecordingScreenCanMonitor)
            {
                return;
            }

            string screenRecorderCmdLine = ActiveRecordingOptions.Default.ActiveScreenRecordingScreenRecorderCmdLine;
            string agentId = agent.UserName;
            agentId = GetLoginCode();

            string recorderExecutable = string.Empty;
            string recorderHost = string.Empty;

            // The command line option takes precedence over the executable and host pair.
            if (!string.IsNullOrEmpty(screenRecorderCmdLine))
            {
                if (log != null && log.IsInfoEnabled)
                {
                    log.Info(string.Format("Starting Screen Recorder using command line '{0}'", screenRecorderCmdLine));
                }

                try
                {
                    // The option string is passed to Process.Start as it stands.
                    currentScreenRecProcess = Process.Start(screenRecorderCmdLine);
                }
                catch (Exception ex)
                {
                    if (log != null && log.IsWarnEnabled)
                    {
                        log.Warn(string.Format("Exception while starting Screen Recorder process '{0}'", screenRecorderCmdLine), ex);
                    }
                    // Start failures are only logged; the field is reset so Close skips it.
                    currentScreenRecProcess = null;
                }
            }
            else if (!string.IsNullOrEmpty(recorderExecutable) && !string.IsNullOrEmpty(recorderHost))
            {
                if (log != null && log.IsInfoEnabled)
                {
                    log.Info(string.Format("Starting Screen Recorder using executable '{0}' with AgentId={1} and Host={2}", recorderExecutable, agentId, recorderHost));
                }

                ProcessStartInfo info = new ProcessStartInfo(recorderExecutable, string.Format("-agent {0} -host {1}", agentId, recorderHost));

                try
                {


                    currentScreenRecProcess = Process.Start(info);
                }
                catch (Exception ex)
                {
                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new Alert()
                    {
                        Section = AlertSection.Public,
                        Severity = SeverityType.Error,
                        Id = "ActiveRecording.Executible.NotFound",
                        Target = "Text",
                        Parameters = new object[] { recorderExecutable }
                    });


                    if (log != null && log.IsWarnEnabled)
                    {
                        log.Warn(string.Format("Exception while starting Screen Recorder process '{0}'", recorderExecutable), ex);
                    }
                    currentScreenRecProcess = null;
                }
            }
            else
            {
                if (log != null && log.IsWarnEnabled)
                {
                    log.Warn(string.Format("Cannot start Screen Recorder, incomplete configuration parameters: executable='{0}', host='{1}'", recorderExecutable, recorderHost));
                }
            }
        }

        /// <summary>
        /// Stops the recorder started by Initialize, if any.
        /// </summary>
        public void Close()
        {
            if (currentScreenRecProcess != null)
            {
                try
                {
                    // Kill, then wait up to 2000 ms for exit; a process that already exited or
                    // cannot be killed throws, and that is logged as a warning.
                    currentScreenRecProcess.Kill();
                    currentScreenRecProcess.WaitForExit(2000);
                }
                catch (Exception ex)
                {
                    if (log != null && log.IsWarnEnabled)
                    {
                        log.Warn("Exception while killing Screen Recorder process", ex);
                    }
                }
                // Cleared even after a failed kill, so later calls do nothing.
                currentScreenRecProcess = null;
            }
        }

        #endregion

        #endregion
    }

}
