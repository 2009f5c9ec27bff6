/*
 * Writes each accepted entry as one formatted line to standard output. The target starts disabled
 * with a time-only, short-header formatter, and Activate enables it. ApplyConfiguration replaces
 * verbosity, filter and header settings from the console section. Stop, or a disabled console
 * section, turns it off.
 */
using System;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Logging.Internal;


namespace Torravan.Platform.Logging.Internal.Targets
{
    internal sealed class ConsoleTarget : BaseTarget 
    {
        public ConsoleTarget(VerboseLevel level)
            : base(level, new Formatter(TimeFormat.Time, MessageHeaderFormat.Short))
        {}

        protected override string TargetName
        {
            get { return "ConsoleTarget"; }
        }

        protected override void DoActivate()
        {
            IsEnabled = true;
        }

        protected override void DoWrite(LogEntry entry)
        {
            Console.WriteLine(Formatter.Format(entry));
        }

        protected override void DoApplyConfiguration(ILogConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            base.DoApplyConfiguration(configuration);

            Verbose = configuration.Targets.Console.Verbose;
            Filter = configuration.Targets.Console.Filter;
            // Set after the base step, so the console section's header format replaces whatever
            // Formatter.ApplyConfiguration set.
            Formatter.MessageHeaderFormat = configuration.Targets.Console.MessageHeaderFormat;

            // The delimiter is available only on the extended configuration interface; without it
            // the formatter keeps its current delimiter.
            if (configuration.Targets.Console is ITargetConfigurationEx)
            {
                Formatter.MessageHeaderDelimiter = (configuration.Targets.Console as ITargetConfigurationEx).MessageHeaderDelimiter;
            }

            // An enabled section does not switch the target on here; only DoActivate sets
            // IsEnabled to true.
            if (configuration.Targets.Console.IsEnabled == false)
                Stop();
        }

        protected override void DoStop()
        {
            IsEnabled = false;
        }
    }
}
