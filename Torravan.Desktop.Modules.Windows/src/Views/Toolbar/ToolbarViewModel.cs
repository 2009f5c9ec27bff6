using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    /// <summary>
    /// View model behind the toolbar. It raises PropertyChanged so bound views can follow
    /// MessageTotalCount.
    /// </summary>
    internal class ToolbarViewModel : IToolbarViewModel, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IViewManager viewManager;

        #region Properties Section

        /// <summary>
        /// Total voicemail messages count.
        /// </summary>
        private int messageTotalCount;

        /// <summary>
        /// Gets or sets total voicemail messages count.
        /// Only governs red bullet visibility, does not affect actuall number displayed.
        /// </summary>
        /// <value>The message total count.</value>
        public int MessageTotalCount
        {
            get
            {
                return messageTotalCount;
            }

            set
            {
                // Equal values are ignored, so a repeated count raises neither a log line nor a
                // notification.
                if (messageTotalCount != value)
                {
                    int oldValue = messageTotalCount;
                    messageTotalCount = value;
                    // The log treats a count above zero as a visible bullet, and zero or a
                    // negative count as collapsed. A change from 0 to 3 logs "visible".
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat(
                            "[WMI]Number of new VoiceMail messages changed from {0} to {1} red bullet is {2}",
                            oldValue,
                            messageTotalCount,
                            messageTotalCount > 0 ? "visible" : "collapsed");
                    }

                    OnPropertyChanged("MessageTotalCount");
                }
            }
        }

        /// <summary>
        /// Gets the application core.
        /// </summary>
        /// <value>The application core.</value>
        public IApplicationCore ApplicationCore { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarViewModel"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="log">The log.</param>
        /// <param name="applicationViewModel">The application core.</param>
        /// <param name="viewManager">The view manager.</param>
        public ToolbarViewModel(IUnityContainer container, ILogger log, IApplicationCore applicationViewModel, IViewManager viewManager)
        {
            this.container = container;
            // Log lines from this view model go to a child logger named after it.
            this.log = log.CreateChildLogger("ToolbarViewModel");
            this.log.Debug("ToolbarViewModel()");

            this.viewManager = viewManager;
            this.ApplicationCore = applicationViewModel;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            // Copying the delegate first means a handler removed on another thread after the null
            // check cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
