/*
 * Watches for user inactivity on a background thread that polls every five seconds. It publishes
 * InactivityDetectedEvent when both the system-wide idle time and the time since the last resume
 * exceed the timeout. The first Start creates that thread, but only when the timeout is positive.
 * Later Start calls go to Restart, which publishes ReauthenticationDetectedEvent and resumes the
 * thread that Stop suspended. SuspendInactivity and ResumeInactivity turn checking off and on
 * without touching the thread, and resuming also restarts the since-resume clock.
 */
using System;
using System.Threading;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Events;
using System.Windows;
using System.Runtime.InteropServices;
using System.Security;

namespace Torravan.Desktop.Modules.Core.InactivityTimeout
{
    class InactivityTimer : IInactivityTimer
    {
        /// <summary>
        /// Timeout in seconds. A value of zero or less means Start never creates the polling
        /// thread.
        /// </summary>
        private int inactivityTimeout;
        private Thread t = null;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger log = null;
        private readonly IUnityContainer container;
        private bool isStarted = false;
        private bool isInactivityTimeoutSuspended = false;
        /// <summary>
        /// Environment.TickCount in milliseconds at the last resume; the since-resume check
        /// measures from this value.
        /// </summary>
        private int lastResumedDate = 0;

        public InactivityTimer(IUnityContainer container, IConfigManager configManager, IEventAggregator eventAggregator, ILogger logger)
        {
            this.container = container;

            this.log = logger.CreateChildLogger("InactivityTimer");
            if (log.IsDebugEnabled)
            {
                log.Debug("InactivityTimer()");
            }
            this.eventAggregator = eventAggregator;
            if (CoreOptions.Default != null)
            {
                // Multiplied by 60 because HandleTime compares it with counts in seconds; an
                // option of 5 gives 300. It stays 0 when there are no default options.
                this.inactivityTimeout = CoreOptions.Default.InactivityTimeout*60;
            }

            IConfigurationService cfgService = container.Resolve<IConfigurationService>();
            // The timer is disabled only when a service principal name is set and ClientPort
            // parses to a nonzero number. A port that is missing, unparsable or zero keeps the
            // timer.
            if (!string.IsNullOrEmpty(cfgService.ServicePrincipalName))
            {
                int configClientPort = 0;
                if (int.TryParse(cfgService.ClientPort, out configClientPort) && configClientPort != 0)
                {
                    log.WarnFormat("[Kerberos] InactivityTimer is disabled, Configuration Server uses Client Port '{0}'", configClientPort);
                    this.inactivityTimeout = 0;
                }
            }
        }

        public void Start()
        {
            // The first call with a positive timeout launches the thread. Every later call is
            // treated as a restart.
            if (this.isStarted == false)
            {
                if (this.inactivityTimeout > 0)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("Start InactivityTimer with InactivityTimeout = " + this.inactivityTimeout);
                    }
                    this.t = new Thread(new ThreadStart(this.HandleTime));
                    // A background thread, so the loop, which never exits, does not keep the
                    // process alive.
                    this.t.IsBackground = true;
                    this.t.Start();
                    // This is set only when a thread was created, so with a zero timeout each
                    // Start call re-checks and does nothing.
                    this.isStarted = true;
                }
            }
            else
            {
                this.Restart();
            }
        }

        public void Restart()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Restart InactivityTimer with InactivityTimeout = " + this.inactivityTimeout);
            }
            // The event is published before the resume attempt, even when no thread exists.
            this.eventAggregator.GetEvent<ReauthenticationDetectedEvent>().Publish("Reauthenticated");
            try
            {
                if (this.t != null)
                {
                    // Resuming a thread that is not suspended throws ThreadStateException. The
                    // exception is logged at debug level and otherwise ignored.
                    this.t.Resume();
                }
            }
            catch (ThreadStateException ex)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Exception while Restart the inactivity thread. Exception is " + ex.ToString());
                }
            }
            catch (SecurityException ex)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("SecurityException while Restart the inactivity thread. Exception is " + ex.ToString());
                }
            }
        }

        public void Stop()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Stop InactivityTimer.");
            }
            try
            {
                if ((this.t != null) && (this.t.IsAlive))
                {
                    // Pauses the whole polling thread. A state or security error is logged at
                    // debug level and swallowed.
                    this.t.Suspend();
                }
            }
            catch (ThreadStateException ex)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("ThreadStateException while stopping the inactivity thread. Exception is " + ex.ToString());
                }
            }
            catch (SecurityException ex)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("SecurityException while stopping the inactivity thread. Exception is " + ex.ToString());
                }
            }
        }

        public void HandleTime()
        {
            // Starts the since-resume clock when the thread starts, so no inactivity is reported
            // until a full timeout has passed.
            this.ResumeInactivity();

            while (true)
            {
                if (!this.isInactivityTimeoutSuspended)
                {
                    int nbIWSecondsOfInactivity = GetLastInputTime();
                    int nbSecondsSinceLastResume = GetLastResumedTime();

                    if (nbIWSecondsOfInactivity != 0)
                    {
                        log.DebugFormat("InactivityTimer nbSecondsOfInactivity '{0}'   nbSecondsSinceLastResume '{1}'   InactivityTimeout '{2}'", 
                            nbIWSecondsOfInactivity, nbSecondsSinceLastResume, this.inactivityTimeout);
                    }

                    // Both counts must exceed the timeout. With a timeout of 300, 400 seconds idle
                    // but a resume 120 seconds ago reports nothing. Once both are met, the event
                    // repeats on every five-second pass until new input or a resume resets a
                    // count.
                    if (nbIWSecondsOfInactivity > this.inactivityTimeout && nbSecondsSinceLastResume > this.inactivityTimeout)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("Inactivity detected.");
                        }
                        this.eventAggregator.GetEvent<InactivityDetectedEvent>().Publish("InactivityDetected");
                    }
                }
                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Returns idle seconds as Environment.TickCount minus the last input tick; for example,
        /// 10000 minus 4000 ms gives 6. Returns 0 when GetLastInputInfo fails or the difference is
        /// not positive.
        /// </summary>
        static int GetLastInputTime()
        {
            int idleTime = 0;
            LASTINPUTINFO lastInputInfo = new LASTINPUTINFO();
            // GetLastInputInfo requires cbSize to hold the struct size before the call.
            lastInputInfo.cbSize = (uint)Marshal.SizeOf(lastInputInfo);
            lastInputInfo.dwTime = 0;

            int envTicks = Environment.TickCount;

            if (GetLastInputInfo(ref lastInputInfo))
            {
                int lastInputTick = (int)lastInputInfo.dwTime;

                idleTime = envTicks - lastInputTick;
            }

            if (idleTime > 0)
            {
                idleTime = (idleTime / 1000);
                return idleTime;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the whole seconds since lastResumedDate. If TickCount has fallen below it, as
        /// when the counter wraps, the base is reset to now and this pass returns 0.
        /// </summary>
        private int GetLastResumedTime()
        {
            int nbMilliseconds = Environment.TickCount - this.lastResumedDate;
            if (nbMilliseconds < 0)
            {
                this.lastResumedDate = Environment.TickCount;

                if (log.IsWarnEnabled)
                {
                    log.Warn("InactivityTimer Reset LastResumedDate");
                }
            }

            if (nbMilliseconds > 0)
            {
                nbMilliseconds = (nbMilliseconds / 1000);
                return nbMilliseconds;
            }
            else
            {
                return 0;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        /// <summary>
        /// Win32 call that fills dwTime with the tick count of the last input event in the session.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Only skips the checks inside the loop; the thread keeps waking every five seconds.
        /// </summary>
        public void SuspendInactivity()
        {
            this.isInactivityTimeoutSuspended = true;
        }

        public void ResumeInactivity()
        {
            this.isInactivityTimeoutSuspended = false;
            this.lastResumedDate = Environment.TickCount;
        }

    }

    public class InactivityDetectedEvent : CompositeWpfEvent<object>
    {
    }

    public class ReauthenticationDetectedEvent : CompositeWpfEvent<object>
    {
    }
}
