/*
 * A WPF window showing ClickOnce download progress for the current ApplicationDeployment. Create
 * registers it with the theme manager resolved from the injected container and subscribes either
 * to file-group or to whole-update events per ForFileGroup; Destroy detaches the same pair and
 * unregisters, so ForFileGroup and Model must keep their values between the calls. Handlers
 * re-dispatch themselves to the application dispatcher at Send priority when called from another
 * thread. Only the bar is updated, and group progress accumulates through accumulatorCurrentValue.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Update
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Threading;
    using Microsoft.Practices.Unity;

    public partial class UpdateProgressBarWindow : Window, IUpdateProgressBarWindow, Torravan.Desktop.Infrastructure.IView
    {
        private readonly IUnityContainer container;

        System.Deployment.Application.ApplicationDeployment applicationDeployment;

        double accumulatorScale;
        /// <summary>
        /// Base for file-group accumulation: advanced only by the group-completion handler and
        /// reset to 0 when AccumulatorScale changes, so segments follow completion events rather
        /// than group names.
        /// </summary>
        int accumulatorCurrentValue;

        public UpdateProgressBarWindow(IUnityContainer container)
        {
            this.container = container;
            InitializeComponent();
            // CurrentDeployment throws outside a ClickOnce-deployed process, so the window can
            // only be built in one.
            applicationDeployment = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;
        }

        public object Context { get; set; }

        public void Create()
        {
            // Paired with the Unregister call at the end of Destroy.
            this.container
                .Resolve<Torravan.Desktop.Infrastructure.Theming.IThemeManager>()
                .Register(this);

            if (ForFileGroup)
            {
                applicationDeployment.DownloadFileGroupProgressChanged += new System.Deployment.Application.DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged);
                applicationDeployment.DownloadFileGroupCompleted += new System.Deployment.Application.DownloadFileGroupCompletedEventHandler(applicationDeployment_DownloadFileGroupCompleted);
            }
            else
            {
                applicationDeployment.UpdateProgressChanged += new System.Deployment.Application.DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged);
                applicationDeployment.UpdateCompleted += new AsyncCompletedEventHandler(applicationDeployment_UpdateCompleted);
            }

        }

        public void Destroy()
        {
            if (ForFileGroup)
            {
                // A freshly created delegate still removes the earlier subscription, because
                // delegate equality compares target and method.
                applicationDeployment.DownloadFileGroupProgressChanged -= new System.Deployment.Application.DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged);
                applicationDeployment.DownloadFileGroupCompleted -= new System.Deployment.Application.DownloadFileGroupCompletedEventHandler(applicationDeployment_DownloadFileGroupCompleted);
            }
            else
            {
                applicationDeployment.UpdateProgressChanged -= new System.Deployment.Application.DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged);
                applicationDeployment.UpdateCompleted -= new AsyncCompletedEventHandler(applicationDeployment_UpdateCompleted);
            }

            this.container
                .Resolve<Torravan.Desktop.Infrastructure.Theming.IThemeManager>()
                .Unregister(this);
        }

        public System.Deployment.Application.ApplicationDeployment Model
        {
            get { return this.applicationDeployment; }
            set { this.applicationDeployment = value; }
        }
        public bool ForFileGroup { get; set; }
        public double AccumulatorScale
        {
            get { return accumulatorScale; }
            set
            {
                if (accumulatorScale != value)
                {
                    // Changing the scale mid-download drops the progress already reached from the
                    // base; assigning the same value keeps it.
                    accumulatorScale = value;
                    accumulatorCurrentValue = 0;
                }
            }
        }


        /// <summary>
        /// In file-group mode with a positive scale, each group adds scale × its percentage to the
        /// value reached when the previous group completed. With scale 0.5, events at 20% then 40%
        /// give 10, then 20, and the group's completion makes 50 the next group's base. Otherwise
        /// the percentage is passed through. There is no clamp here, but the ProgressBar coerces
        /// Value into its Minimum..Maximum range, so totals above 100 show as full.
        /// </summary>
        private int GetProgressValue(int progressPercentage)
        {
            return ForFileGroup && accumulatorScale > 0
                ? accumulatorCurrentValue + (int)(accumulatorScale * progressPercentage)
                : progressPercentage;
        }

        void applicationDeployment_UpdateProgressChanged(object sender, System.Deployment.Application.DeploymentProgressChangedEventArgs e)
        {
            // Uses the application's dispatcher rather than the window's; progress events are
            // queued with BeginInvoke and the handler returns at once.
            if (System.Windows.Application.Current.Dispatcher != null &&
                !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Send,
                    new System.Deployment.Application.DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged), sender, e);
                return;
            }

            // Only the bar changes here; group names and byte counts are not displayed.
            progressBarMain.Value = GetProgressValue(e.ProgressPercentage);
        }

        void applicationDeployment_UpdateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher != null &&
                !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // Completion uses the blocking Invoke, so the raising thread waits until the bar
                // is updated, unlike the queued progress updates.
                System.Windows.Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Send,
                    new AsyncCompletedEventHandler(applicationDeployment_UpdateCompleted), sender, e);
                return;
            }

            // Hooked only outside file-group mode, so this sets 100.
            progressBarMain.Value = GetProgressValue(100);
        }

        void applicationDeployment_DownloadFileGroupCompleted(object sender, System.Deployment.Application.DownloadFileGroupCompletedEventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher != null &&
                !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Send,
                    new System.Deployment.Application.DownloadFileGroupCompletedEventHandler(applicationDeployment_DownloadFileGroupCompleted), sender, e);
                return;
            }

            // The chained assignment shows the group's full share and stores it as the next base:
            // with scale 0.5, a second group at 50% then shows 50 + 25 = 75.
            progressBarMain.Value = accumulatorCurrentValue = GetProgressValue(100);
        }
    }
}
