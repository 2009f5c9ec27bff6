/*
 * A target that throws everything away. It reports itself as never enabled, and activating,
 * configuring, writing and stopping do nothing beyond that.
 */
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal.Targets
{
    internal sealed class NullTarget : BaseTarget
    {
        public NullTarget()
            : base(VerboseLevel.None, new Formatter(TimeFormat.Time, MessageHeaderFormat.Short))
        {
        }

        protected override string TargetName
        {
            get { return "null target"; }
        }

        protected override void DoActivate()
        {
            IsEnabled = false;
        }

        protected override void DoApplyConfiguration(ILogConfiguration configuration)
        {
        }

        protected override void DoWrite(LogEntry entry)
        {
        }

        protected override void DoStop()
        {
            IsEnabled = false;
        }

        /// <summary>
        /// The getter always returns false and the setter ignores its value, so the assignments in
        /// DoActivate and DoStop can never turn the target on.
        /// </summary>
        protected internal override bool IsEnabled
        {
            get { return false; }
            protected set { }
        }
    }
}
