/*
 * Exposes LRM and reporting settings from the config manager through a single static instance.
 * Default stays null until CreateInstance is called, and each later call replaces it. Every
 * property reads its key on each access, passing a fallback value, so a changed configuration
 * value is seen without recreating the instance.
 */
namespace Torravan.Desktop.Modules.LRMSupport {
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.Configuration;
    using Torravan.Platform.Commons.Logging;

    public class LRMSupportOptions : Options {
        public static LRMSupportOptions Default { get; private set; }

        private ILogger log;

        private LRMSupportOptions(IConfigManager configManager, ILogger log)
            : base(configManager) {
            this.configManager = configManager;
            this.log = log;
        }
        public static void CreateInstance(IConfigManager theConfigManager, ILogger theLog) {
            Default = new LRMSupportOptions(theConfigManager, theLog);
        }

        public bool LRMEnabled {
            get { return configManager.GetValueAsBoolean("license.lrm-enabled", false); }
        }

        public string LRMHolder {
            get { return configManager.GetValueAsString("license.lrm-reason", "reason"); }
        }

        public bool ACWInclude {
            get { return configManager.GetValueAsBoolean("reporting.include-acw-time", false); }
        }

        public bool ReportToMainInteraction {
            get { return configManager.GetValueAsBoolean("reporting.report-to-main-interaction", true); }
        }
    }
}
