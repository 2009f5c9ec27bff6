/*
 * Gathers diagnostic text about the process: garbage collector counters and process memory, the
 * calling thread's stack, and environment and culture settings. A System.Threading.Timer, started
 * by Start and torn down by Stop, writes the memory report to the debug log at an interval in
 * seconds read from CoreOptions.Default.SystemInformationInteraval. Each tick rereads that option,
 * so a changed value retunes the running timer, and a value of zero or less stops it.
 * ResfreshIntervalCapture runs the same tick on demand, but only while the timer exists. A system
 * time-change handler, hooked in the constructor, adds an info line to the log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using Torravan.Platform.Commons.Logging;
using Microsoft.Win32;

namespace Torravan.Desktop.Modules.Core.Trace
{
    class SystemInformation
        : ISystemInformation
    {
        readonly ILogger log;

        /// <summary>
        /// Null means periodic capture is not running; Start creates the timer only when this is
        /// null, and Stop disposes it and resets it to null.
        /// </summary>
        Timer timer;
        /// <summary>
        /// Interval in seconds that the timer was last set to; each tick compares it with the
        /// current option to detect a change.
        /// </summary>
        private int oldTime;

        public SystemInformation(ILogger log)
        {
            // All output from this class goes to a child logger named "SystemInformation".
            this.log = log.CreateChildLogger("SystemInformation");

            // Any failure while subscribing is swallowed, so construction still succeeds; the only
            // loss is the time-change log line.
            try
            {
                SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);
            }
            catch
            {
            }
        }

        //
        // ISystemInformation 
        //

        public void Start()
        {
            // Recording the interval here means the first tick sees no change unless the option is
            // edited after Start.
            oldTime = CoreOptions.Default.SystemInformationInteraval ;

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Start, interval is :'{0}'",oldTime);
            }

            // Zero or a negative value disables periodic capture altogether, and no timer is
            // created.
            if (oldTime > 0)
            {
                // A second Start while the timer runs leaves the existing timer and its period
                // untouched.
                if (timer == null)
                {

                    // A due time of 0 fires the first capture at once on a thread-pool thread; the
                    // period is in milliseconds, so an interval of 30 gives 30000.
                    timer = new Timer(TimerCallbackEvent, null, 0, oldTime * 1000);
                }
            }
        }

        public void Stop()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Stop");
            }
            

            // Clearing the field after disposal lets a later Start build a fresh timer, and a
            // repeated Stop does nothing.
            if (timer != null)
            {
                timer.Dispose();
            }
            timer = null;
        }

        public void ResfreshIntervalCapture()
        {
            // With no running timer the call is ignored; otherwise the capture and interval check
            // run synchronously on the caller's thread.
            if (timer != null)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("ResfreshIntervalCapture");
                }
                 TimerCallbackEventLog();
            }
        }

        //
        // ISessionInformation
        //

        public string MemoryInformation(string title)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(title);
            sb.AppendLine("GC Information:");
            // Generations are numbered 0 through MaxGeneration inclusive, so with MaxGeneration 2
            // this writes three count lines.
            for (int i = 0; i <= GC.MaxGeneration; i++)
            {
                sb.AppendLine(string.Format("\tCollectionCount {0}: {1}", i, GC.CollectionCount(i)));
            }
            // Passing false reads the figure without forcing a collection, so taking the report
            // does not change the counts it reports.
            sb.AppendLine(string.Format("\tTotal Memory: {0}", GC.GetTotalMemory(false)));

            // Process queries sit in their own try, so a failure is logged and the garbage
            // collector section is still returned.
            try
            {
                Process proc = Process.GetCurrentProcess();
                if (proc != null)
                {
                    sb.AppendLine(string.Format("Process Information :{0} ", proc));
                    sb.AppendLine(string.Format("\tphysical memory usage: {0}", proc.WorkingSet64));
                    sb.AppendLine(string.Format("\tbase priority: {0}", proc.BasePriority));
                    sb.AppendLine(string.Format("\tpriority class: {0}", proc.PriorityClass));
                    sb.AppendLine(string.Format("\tuser processor time: {0}", proc.UserProcessorTime));
                    sb.AppendLine(string.Format("\tprivileged processor time: {0}", proc.PrivilegedProcessorTime));
                    sb.AppendLine(string.Format("\ttotal processor time: {0}", proc.TotalProcessorTime));
                    sb.AppendLine(string.Format("\tPagedSystemMemorySize64: {0}", proc.PagedSystemMemorySize64));
                    sb.AppendLine(string.Format("\tPagedMemorySize64: {0}", proc.PagedMemorySize64));
                    sb.AppendLine(string.Format("\tthreads Counts: {0}", proc.Threads.Count));
                    sb.AppendLine(string.Format("\tpeakPagedMemorySize64: {0}", proc.PeakPagedMemorySize64));
                    sb.AppendLine(string.Format("\tpeakVirtualMemorySize64: {0}", proc.PeakVirtualMemorySize64));
                    sb.AppendLine(string.Format("\tpeakWorkingSet64: {0}", proc.PeakWorkingSet64));
                    sb.AppendLine(string.Format("\tworkingSet64: {0}", proc.WorkingSet64));
                    sb.AppendLine(string.Format("\tprivateMemorySize64: {0}", proc.PrivateMemorySize64));
                    sb.AppendLine(string.Format("\tvirtualMemorySize64: {0}", proc.VirtualMemorySize64));
                }
            }
            catch (Exception ex)
            {
                log.Error("MemoryInformation, Exception", ex);
            }

            return sb.ToString();
        }

        void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            log.InfoFormat("Time System has been changed");
        }


        public string ThreadsDump()
        {
            StringBuilder sb = new StringBuilder();
            // The list holds only the calling thread, so the dump covers that thread alone.
            List<Thread> threadList = new List<Thread>();
            threadList.Add(Thread.CurrentThread);

            foreach (Thread t in threadList)
            {
                if (!t.IsAlive)
                    continue;

                sb.Append("THREAD NAME: " + t.Name);
                sb.Append("ID: " + t.ManagedThreadId);
                sb.Append(GetStackTrace(t));
                sb.AppendLine(); sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Renders each frame as "   at Namespace.Type.Method(Int32 count)", adding " in file:line
        /// N" when source information is available; frames are separated by newlines, with none
        /// after the last.
        /// </summary>
        internal static String GetStackTrace(Thread t)
        {
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(t, true);
            String newLine = System.Environment.NewLine;

            StringBuilder sb = new StringBuilder(255);
            for (int i = 0; i < st.FrameCount; i++)
            {
                StackFrame sf = st.GetFrame(i);
                sb.Append("   at ");

                MethodBase mb = sf.GetMethod();
                Type type = mb.DeclaringType;

                // DeclaringType can be null, for example for dynamically emitted methods, and then
                // only the method name is written.
                if (type != null)
                {
                    string ns = type.Namespace;
                    if (ns != null)
                    {
                        sb.Append(ns);
                        sb.Append(".");
                    }
                    sb.Append(type.Name);
                    sb.Append(".");
                }

                sb.Append(mb.Name);
                sb.Append("(");

                ParameterInfo[] pi = mb.GetParameters();
                for (int j = 0; j < pi.Length; j++)
                {
                    string parameterTypeName = "<UnknownType>";
                    if (pi[j].ParameterType != null)
                        parameterTypeName = pi[j].ParameterType.Name;

                    sb.Append((j != 0 ? ", " : "") + parameterTypeName + " " + pi[j].Name);
                }

                sb.Append(")");
                // An IL offset of -1 means the position is unknown, so no file or line is looked
                // up.
                if (sf.GetILOffset() != -1)
                {
                    string filename = null;

                    // If reading the file name throws SecurityException, the frame is still
                    // printed, just without location.
                    try
                    {
                        filename = sf.GetFileName();
                    }
                    catch (SecurityException)
                    {
                    }

                    if (filename != null)
                    {
                        sb.Append(" in " + filename + ":line " + sf.GetFileLineNumber());
                    }
                }
                if (i != st.FrameCount - 1) sb.Append(newLine);
            }
            return sb.ToString();
        }

        public string TraceEnvironment()
        {
            // Lines end in an explicit "\r\n" rather than Environment.NewLine.
            StringBuilder sb = new StringBuilder("Environment:\r\n");

            // Any exception ends the listing early, and the text gathered up to the failing entry
            // is still returned.
            try
            {
                sb.Append(string.Format("\tCurrentDirectory: {0}\r\n", Environment.CurrentDirectory));
                sb.Append(string.Format("\tSystemDirectory: {0}\r\n", Environment.SystemDirectory));
                sb.Append(string.Format("\tUserName: {0}\r\n", Environment.UserName));
                sb.Append(string.Format("\tMachineName: {0}\r\n", Environment.MachineName));
                sb.Append(string.Format("\tUserDomainName: {0}\r\n", Environment.UserDomainName));
                sb.Append(string.Format("\tUserInteractive: {0}\r\n", Environment.UserInteractive));
                sb.Append(string.Format("\tVersion: {0}\r\n", Environment.Version));
                sb.Append(string.Format("\tOSVersion.Platform: {0}\r\n", Environment.OSVersion.Platform));
                sb.Append(string.Format("\tOSVersion.ServicePack: {0}\r\n", Environment.OSVersion.ServicePack));
                sb.Append(string.Format("\tOSVersion.Version: {0}\r\n", Environment.OSVersion.Version));
                sb.Append(string.Format("\tOSVersion.VersionString: {0}\r\n", Environment.OSVersion.VersionString));
                sb.Append(string.Format("\tProcessorCount: {0}\r\n", Environment.ProcessorCount));
                sb.Append(string.Format("\tTickCount: {0}\r\n", Environment.TickCount));
                sb.Append(string.Format("\tWorkingSet: {0}\r\n", Environment.WorkingSet));
                sb.Append(string.Format("\tCurrentCulture: {0}\r\n", CultureInfo.CurrentCulture));
                sb.Append(string.Format("\tFullDateTimePattern: {0}\r\n", CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern));
                sb.Append(string.Format("\tLongDatePattern: {0}\r\n", CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern));
                sb.Append(string.Format("\tShortDatePattern: {0}\r\n", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
                sb.Append(string.Format("\tLongTimePattern: {0}\r\n", CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern));
                sb.Append(string.Format("\tShortDatePattern: {0}\r\n", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
                sb.Append(string.Format("\tEnvironmentVariables:\r\n"));
                // Every environment variable is written as name=value in the order the returned
                // dictionary enumerates them.
                foreach (DictionaryEntry de in Environment.GetEnvironmentVariables())
                {
                    sb.Append(string.Format("\t\t{0}={1}\r\n", de.Key, de.Value));
                }
            }
            catch
            {
            }

            return sb.ToString();
        }

        /// <summary>
        /// Adapts the tick method to the TimerCallback signature; it runs on a thread-pool thread.
        /// </summary>
        private void TimerCallbackEvent(object state)
        {
            TimerCallbackEventLog();
        }

        private void TimerCallbackEventLog()
        {
            // The report is built only when debug logging is on, so nothing is gathered when it
            // would be discarded.
            if (log.IsDebugEnabled)
            {
                log.Debug(MemoryInformation("System Information"));
            }

            int nTime = CoreOptions.Default.SystemInformationInteraval;
            // For example, if the option changes from 30 to 60, the timer is changed to 60000 ms
            // for both due time and period, so the next capture comes 60 s after this tick; a
            // change to 0 stops the timer, and only Start resumes it.
            if (oldTime != nTime)
            {
                oldTime = nTime;
                if (nTime > 0)
                {
                    try
                    {
                        // Stop can have cleared the field, in which case only oldTime is updated.
                        if (timer != null)
                        {
                            timer.Change(nTime * 1000, nTime * 1000);
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("The new interval is '{0}'",nTime);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure to change the period is logged at debug level, and the timer
                        // keeps its previous period.
                        log.Debug("TimerCallbackEvent ,Exception", ex);
                    }
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
