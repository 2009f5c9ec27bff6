/*
 * Common base for log outputs. It holds the verbosity threshold, enabled flag, source filter and
 * formatter, and subclasses supply activation, writing and stopping. A target starts disabled.
 * Activate runs the subclass activation, and ApplyConfiguration hands settings to the formatter
 * and then the subclass. Write drops entries that fail the enabled, level or filter checks before
 * calling DoWrite, and Stop calls DoStop. Verbosity and the enabled flag are volatile, so a change
 * made on one thread is seen by threads calling Write.
 */
using System;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Logging.Internal;
using Torravan.Platform.Commons.Logging;


namespace Torravan.Platform.Logging.Internal.Targets
{
    internal abstract class BaseTarget : AbstractLogEnabled, ITarget
    {
        private volatile VerboseLevel verbose;

        private volatile bool isEnabled;


        protected abstract string TargetName { get; }

        protected abstract void DoActivate();

        protected abstract void DoWrite(LogEntry entry);

        protected abstract void DoStop();

        protected Formatter Formatter { get; private set; }

        /// <summary>
        /// Semicolon-separated list of source-name patterns. Null, empty or "*" lets every source
        /// through.
        /// </summary>
        public string Filter
        {
            get;
            set;
        }

        /// <summary>
        /// Rejects a null logger before handing it to the base class.
        /// </summary>
        protected override void OnEnableLogging(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            base.OnEnableLogging(logger);
        }

        internal BaseTarget(VerboseLevel verbose, Formatter formatter)
        {
            if (formatter == null)
                throw new ArgumentNullException("formatter");

            this.verbose = verbose;
            this.isEnabled = false;
            this.Formatter = formatter;
        }

        /// <summary>
        /// Any failure other than LoggerException is wrapped in one, so callers need to handle only
        /// LoggerException from activation.
        /// </summary>
        internal void Activate()
        {
            try
            {
                DoActivate();
            }
            catch(LoggerException)
            {
                throw;
            }
            catch(Exception e)
            {
                throw new LoggerException("Error activating target", e);
            }
        }

        /// <summary>
        /// The base step only passes a non-null configuration to the formatter. Overrides call it
        /// first and then read their own target's section, as ConsoleTarget does.
        /// </summary>
        protected virtual void DoApplyConfiguration(ILogConfiguration configuration)
        {
            if (configuration == null)
                return;
            this.Formatter.ApplyConfiguration(configuration);
        }

        internal void ApplyConfiguration(ILogConfiguration configuration)
        {
            if(configuration == null)
                throw new ArgumentNullException("configuration");

            Logger.DebugFormat("Applying configuration to {0} ", TargetName);

            DoApplyConfiguration(configuration);

            Logger.DebugFormat("Configuration applied to {0} ", TargetName);
        }

        protected internal VerboseLevel Verbose
        {
            get
            {
                return verbose;
            }
            protected set
            {
                verbose = value;
            }
        }

        protected internal virtual bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            protected set
            {
                isEnabled = value;
            }
        }

        /// <summary>
        /// Matches one pattern in which '*' stands for any run of characters. Text before the first
        /// '*' must be a prefix, later pieces are found left to right, and the last piece must end
        /// the name. For "a*b*c" and "axxbyyc": prefix "a" leaves "xxbyyc", "b" is found leaving
        /// "yyc", and that ends with "c", so it matches. A trailing '*' leaves an empty pattern and
        /// matches, and a null or empty source name matches any pattern.
        /// </summary>
        private static bool PatternMatched(string pattern, string srcName)
        {
            if (pattern.Equals("*") || srcName == null || srcName.Length == 0)
                return true;

            string src = srcName;
            bool skipToInclude = false;

            while (pattern.Length > 0)
            {
                int asteriskPos = pattern.IndexOf('*');

                if (asteriskPos == -1)
                {
                    if (skipToInclude)
                    {
                        return src.EndsWith(pattern);
                    }
                    return pattern.Equals(src);
                }

                string token = pattern.Substring(0, asteriskPos);
                string newPattern = pattern.Substring(asteriskPos + 1);

                if (token.Length > 0)
                {
                    if (!skipToInclude)
                    {
                        if (!src.StartsWith(token))
                        {
                            return false;
                        }
                        src = src.Substring(token.Length);
                    }
                    else
                    {
                        int tokenPos = src.IndexOf(token);
                        if (tokenPos == -1)
                        {
                            return false;
                        }
                        src = src.Substring(tokenPos + token.Length);
                    }
                }
                pattern = newPattern;
                skipToInclude = true;
            }
            return true;
        }

        private bool WriteAllowed(string srcName)
        {
            if(Filter == null || Filter.Equals(string.Empty) || Filter.Equals("*"))
                return true;

            // Each pattern is tried in turn, and the first match allows the write. An empty
            // segment, as left by a trailing ';', also matches any name.
            string[] patterns = Filter.Split(';');
            foreach(string pattern in patterns)
            {
                if (PatternMatched(pattern, srcName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks run in order: null entry, disabled target, level below the threshold, then the
        /// source filter. Any failed check drops the entry silently. The level test compares enum
        /// values, so the numeric order of VerboseLevel decides which levels pass.
        /// </summary>
        public void Write(LogEntry entry)
        {
            if(entry == null)
                return;
            if(!IsEnabled)
                return;
            if(Helpers.GetVerboseLevelFromLog(entry.Level) < Verbose)
                return;
            if(!WriteAllowed(entry.SourceName ) )
                return;

            Logger.DebugFormat("Publishing to {0} message {1}", TargetName, entry.ToStringExtended());
            DoWrite(entry);
            Logger.DebugFormat("Publishing to {0} complete", TargetName);
        }


        /// <summary>
        /// Calls DoStop whether or not the target is currently enabled, logging before and after.
        /// </summary>
        public void Stop()
        {
            Logger.DebugFormat("Stopping target {0}", TargetName);
            DoStop();
            Logger.DebugFormat("Stopped target {0}", TargetName);
        }

    }
}
