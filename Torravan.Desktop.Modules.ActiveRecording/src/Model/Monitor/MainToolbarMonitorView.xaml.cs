/*
 * Shows toolbar indicators while screen or voice recording is active. Create subscribes to the
 * recording control's property changes, and each change is handled on the UI thread. The handler
 * recomputes the matching recording flag from the control. It then shows each indicator image only
 * when its monitoring option is on and its flag is set. Destroy removes the subscription, so it
 * should follow Create.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Torravan.Desktop.Modules.ActiveRecording.Model.Control;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    /// <summary>
    /// Interaction logic for MainToolbarMonitorView.xaml
    /// </summary>
    public partial class MainToolbarMonitorView : UserControl, IMainToolbarMonitorView
    {
        #region Members

        /// <summary>
        /// These cached flags change only in the property-change handler, and their setters raise
        /// no notification.
        /// </summary>
        private bool isScreenRecording;
        private bool isVoiceRecording;
        private ILogger log;
        private IViewManager viewManager;

        #endregion

        #region Properties

        /// <summary>
        /// Read from the options on every get, with no caching.
        /// </summary>
        public bool IsScreenRecordingMonitorPermitted
        {
            get
            {
                return ActiveRecordingOptions.Default.ActiveRecordingScreenCanMonitor;
            }
        }

        /// <summary>
        /// Looks up the voice monitoring permission in the task options each time it is read.
        /// </summary>
        public bool IsVoiceRecordingMonitorPermitted { 
            get
            {
                return CoreOptions.Default.Task["InteractionWorkspace.Voice.canMonitorRecording"];
            }
        }

        /// <summary>
        /// Resolved by name from the container in the constructor and shared by Create, the handler
        /// and Destroy.
        /// </summary>
        private IActiveRecordingControl RecordingControl { get; set; }

        public bool IsScreenRecording
        {
            get
            {
                return isScreenRecording;
            }
            set
            {
                if (isScreenRecording != value)
                {
                    isScreenRecording = value;

                }
            }
        }

        public bool IsVoiceRecording
        {
            get
            {
                return isVoiceRecording;
            }
            set
            {
                if (isVoiceRecording != value)
                {
                    isVoiceRecording = value;
                }
            }
        }

        public  object Context
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public MainToolbarMonitorView(IUnityContainer container, ILogger log, IViewManager viewManager)
        {
            log.DebugFormat("MainToolbarMonitorView",new object[0]);
            RecordingControl = container.Resolve<IActiveRecordingControl>("ActiveRecordingControl");
            this.viewManager = viewManager;
            this.log = log;

            InitializeComponent();
        }

        #endregion

        #region IView

        public int SortIndex
        {
            // A fixed value of 50 is reported for ordering among views.
            get { return 50; }
        }

        public void Create()
        {
            log.DebugFormat("MainToolbarMonitorView.Create()", new object[0]);
            // Until this subscription exists, the indicators keep their XAML defaults; each call
            // adds one more handler.
            RecordingControl.PropertyChanged += RecordingControl_PropertyChanged;
            Visibility = Visibility.Visible;
        }
        

        private void RecordingControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // During shutdown Application.Current can be null, and the event is then ignored.
            if (Application.Current == null)
            {
                return;
            }

            // A change raised off the UI thread is re-sent synchronously at Send priority to this
            // same method, which passes the access check on the second pass. Returning right after
            // stops the event from being handled twice.
            if (Application.Current.Dispatcher != null &&
                !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send,
                                                      new Action<object, PropertyChangedEventArgs>(
                                                          RecordingControl_PropertyChanged), sender, e);
                return;
            }


            var propname = e.PropertyName;
            if (propname != null) log.DebugFormat("MainToolbarMonitorView.PropertyChanged prop:{0};Screen:{1};Voice:{2}", propname , IsScreenRecording.ToString(), IsVoiceRecording.ToString());

            if (propname == "RecordingStateScreenIXN")
            {
                log.DebugFormat("IxnRecordingState is changed IsRecording = {0}", IsScreenRecording);
                // Screen recording counts as on when either the IXN or SIP screen state is
                // RecordStarted. With IXN stopped and SIP started the flag is true, so the
                // indicator stays while either one runs.
                IsScreenRecording = RecordingControl.RecordingStateScreenIXN == RecordingMediaState.RecordStarted || RecordingControl.RecordingStateScreenSIP == RecordingMediaState.RecordStarted;
            }
            else  if (propname  == "RecordingStateScreenSIP")
            {
                log.DebugFormat("SIPRecordingState is changed IsRecording = {0}", IsScreenRecording);
                IsScreenRecording = RecordingControl.RecordingStateScreenIXN == RecordingMediaState.RecordStarted || RecordingControl.RecordingStateScreenSIP == RecordingMediaState.RecordStarted;
            }
            else  if (propname  == "IsSomeVoiceRecording")
            {
                log.DebugFormat("VoiceRecordingState is changed IsRecording = {0}", IsVoiceRecording);
                // The voice flag is copied straight from the control's aggregate
                // IsSomeVoiceRecording value.
                IsVoiceRecording = RecordingControl.IsSomeVoiceRecording; 
            }
            // === No need to check value: even value is no changed, it should still be monitored
            ScreenStatusImage.Visibility = ActiveRecordingOptions.Default.ActiveRecordingScreenCanMonitor && IsScreenRecording  ? Visibility.Visible : Visibility.Collapsed;
            // Both images are recomputed on every notification, including ones for unrelated
            // property names. Each image combines its monitoring option with its cached flag, so
            // turning an option off hides the image on the next event.
            VoiceStatusImage.Visibility = CoreOptions.Default.Task["InteractionWorkspace.Voice.canMonitorRecording"] && IsVoiceRecording ? Visibility.Visible : Visibility.Collapsed;


        }

        public void Destroy()
        {
            // Must match the subscription made in Create so the control stops calling into this
            // view.
            RecordingControl.PropertyChanged -= RecordingControl_PropertyChanged;
        }

        #endregion
    }
}
