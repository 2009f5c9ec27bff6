/*
 * Wraps an IConfigManager so callers read and write settings by key and check task flags through
 * Task[name]. When IsTemporary is set, Release releases the manager and drops the reference to it.
 */
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Infrastructure.Configuration {
    public class Options {
        public class TaskAccessor {
            private IConfigManager configManager;
            public TaskAccessor(IConfigManager configManager) {
                this.configManager = configManager;
            }

            /// <summary>
            /// Each read calls Extensions.Task with the manager captured at construction, so it
            /// keeps referring to that manager even after Options.Release clears its own field.
            /// </summary>
            public bool this[string key] {
                get {
                    return Extensions.Task(configManager, key);
                }
            }
        }

        private TaskAccessor taskAccessor;

        protected IConfigManager configManager;
        protected ILogger log;

        /// <summary>
        /// Leaves the manager, logger and task accessor null, so a subclass must assign whatever it
        /// uses.
        /// </summary>
        protected Options() {}

        public Options(IConfigManager configManager) {
            this.configManager = configManager;
            this.taskAccessor = new TaskAccessor(configManager);
        }

        /// <summary>
        /// Only this overload sets log; the others leave it null.
        /// </summary>
        public Options(IConfigManager configManager, ILogger log) {
            this.configManager = configManager;
            this.log = log;
            this.taskAccessor = new TaskAccessor(configManager);
        }

        public object this[string key] {
            get {
                return configManager[key];
            }
            set {
                configManager[key] = value;
            }
        }

        public TaskAccessor Task {
            get {
                return taskAccessor;
            }
        }

        public bool IsTemporary {
            get; set;
        }

        public void Release() {
            // Does nothing for non-temporary instances. After a release the field is null, so a
            // second call does nothing and the indexer can no longer be used.
            if (IsTemporary && configManager != null) {
                configManager.Release();
                configManager = null;
            }
        }
    } //end of class Options
}
