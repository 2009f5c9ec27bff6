/*
 * Drives the header strip of an interaction bundle: it lists the bundle's interactions, shows a
 * translated title, offers a force-close button and makes its own text blink on request. Create
 * must run before anything is listed, because it sets the flag that SetCaseImage checks. Create
 * also subscribes to language changes and to GenericViewEvent, and picks the coaching title when
 * the main interaction's call type is "Coaching". Interactions are shown as an array snapshot that
 * is rebuilt on each collection change, on the UI thread. Destroy detaches the language,
 * collection and event handlers, unregisters the theme and detaches the timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;


namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Interaction logic for BundleHeaderView.xaml
    /// </summary>
    public partial class BundleHeaderView : System.Windows.Controls.UserControl, IBundleHeaderView
    {
        /// <summary>
        /// Translation keys for the header title: CONSULT is the default, and Create switches to
        /// COACHING for coaching calls.
        /// </summary>
        private const string CONSULT = "Windows.BundleView.Header";
        private const string COACHING = "Windows.BundleView.HeaderCoaching";
 
        private readonly IUnityContainer container;
        private bool isCreated;
        private SubscriptionToken subscriptionTokenActionEventHandler;
        private string defaultHeader = CONSULT;
        /// <summary>
        /// Blink timer: every 600 ms tick flips the foreground between transparent and the saved
        /// brush, so one full hide-and-show cycle takes 1.2 s.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// False means the next tick hides the text; true means it restores the saved brush.
        /// </summary>
        private bool inverse = false;
        private object colorLock = new object();
        private Expander theExpander;
        /// <summary>
        /// Foreground captured when blinking first starts, so that repeated starts and StopBlinking
        /// restore the real colour rather than Transparent.
        /// </summary>
        private Brush oldForegroungBrushColor;
        private Brush oldBackgroundBrushColor;

        public BundleHeaderView(IUnityContainer container)
        {
            this.container = container;
            this.InitializeComponent();
            // NaN width and height let WPF size the control to its content.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
            this.timer = new DispatcherTimer();
            this.timer.Interval = new TimeSpan(0, 0, 0, 0, 600);
            this.timer.Tick += new EventHandler(timer_Tick);
        }
 
 
        public void Create()
        {
            // Setting isCreated before SetCaseImage is what lets the list be filled; Bundle
            // notifications that came earlier through the Model setter were ignored.
            this.container.Resolve<IThemeManager>().Register(this);
            this.isCreated = true;
            SetCaseImage();
 
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
            // The final true keeps a strong reference to this handler in the aggregator, so the
            // view stays subscribed until Destroy unsubscribes the token; UIThread makes the
            // handler run on the dispatcher thread.
            this.subscriptionTokenActionEventHandler = this.container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
            if (this.Model != null && this.Model.Bundle != null && this.Model.Bundle.MainInteraction != null && this.Model.Bundle.MainInteraction.GetIWCallType() == "Coaching")
            {
                defaultHeader = COACHING;
            }
            // Instance_PropertyChanged repeats this lookup, under the same key, whenever the
            // language changes.
            this.HeaderTextBlock.Text = LanguageDictionary.Current.Translate<string>(defaultHeader, "Text");
        }
 
        public void Destroy()
        {
            // Removing a new delegate works because delegates to the same method on the same
            // instance compare equal.
            LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
 
            // UnSubscribe CollectionChanged event
            if (this.Model != null && this.Model.Bundle != null)
            {
                ((INotifyCollectionChanged) this.Model.Bundle.Interactions).CollectionChanged -= CaseHeaderView_CollectionChanged;
            }
 
            this.container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Unsubscribe(this.subscriptionTokenActionEventHandler);
            this.container.Resolve<IThemeManager>().Unregister(this);
            this.timer.Tick -= timer_Tick;
        }
        public object Context { get; set; }
 
        public IBundleViewModel Model
        {
            get
            {
                // The model is the DataContext, so XAML bindings and this property share one
                // object; a DataContext that is not an IBundleViewModel reads as null.
                return this.DataContext as IBundleViewModel;
            }
            set
            {
                this.DataContext = value;
                // Listens for a replaced Bundle so the interaction list can be rebuilt from the
                // new bundle.
                this.Model.PropertyChanged += Model_PropertyChanged;
            }
        }
 
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Bundle"))
            {
                SetCaseImage();
            }
        }
 
        private void SetCaseImage()
        {
            // Before Create the view lists nothing, so Bundle notifications that arrive while the
            // model is being set up are dropped here.
            if (!this.isCreated)
            {
                return;
            }
 
            // Subscribe CollectionChanged event
            if (this.Model != null && this.Model.Bundle != null)
            {
                // ToArray gives the list a fixed snapshot that does not follow later changes, so
                // the CollectionChanged handler below rebuilds it each time.
                this.MainBundleInteractions.ItemsSource = this.Model.Bundle.Interactions.ToArray() ;
                ((INotifyCollectionChanged)this.Model.Bundle.Interactions).CollectionChanged += CaseHeaderView_CollectionChanged;
            }
        }
        void CaseHeaderView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Application.Current == null)
            {
                return;
            }
 
            // Collection changes can come from other threads; Invoke at Send priority reruns this
            // handler synchronously on the UI thread before ItemsSource is touched.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(CaseHeaderView_CollectionChanged), sender, e);
                return;
            }
 
 
            if (this.Model.Bundle != null && this.Model.Bundle != null)
            {
                this.MainBundleInteractions.ItemsSource = this.Model.Bundle.Interactions.ToArray();
            }
 
        }
 
        void buttonForceClose_Click(object sender, RoutedEventArgs e)
        {
            // With zero interactions nothing happens: no prompt and no close.
            var interactionsCount = this.Model.Bundle.Interactions.Count;
            // If there are some interactions in a case.
            if (interactionsCount > 0)
            {
                // The count fills the {0} placeholder of the translated message, and only a Yes
                // answer closes the bundle.
                var message = string.Format(LanguageDictionary.Current.Translate<string>("Windows.BundleView.ForceCloseMessage", "Text"), interactionsCount);
                var caption = LanguageDictionary.Current.Translate<string>("Windows.BundleView.ForceCloseMessageCaption", "Text");
                if (IWMessageBox.IWMessageBoxView.Show(message, caption, IWMessageBox.IWMessageBoxButtons.YesNo, IWMessageBox.MessageBoxIcon.Question) ==
                    IWMessageBox.IWMessageBoxResult.Yes)
                {
                    // Let Interaction Manager know that the User wants to force to close the case.
                    this.Model.CloseBundle();
                }
            }
        }
 
        private void timer_Tick(object sender, EventArgs e)
        {

            // Example: after StartBlinking, tick 1 sets Transparent and makes inverse true, tick 2
            // restores the saved brush and makes it false, and so on.
            if (!inverse)
            {
                this.Foreground = Brushes.Transparent;
            }
            else
            {
                Foreground = this.oldForegroungBrushColor;
            }
            inverse = !inverse;
        }

        public void StartBlinking(Expander expander)
        {
            lock (colorLock)
            {
                theExpander = expander;
                // Only the first call saves the brush; a second start while the text is
                // transparent would otherwise save Transparent, and StopBlinking could never show
                // the text again.
                if (this.oldForegroungBrushColor == null)
                {
                    this.oldForegroungBrushColor = this.Foreground;
                }

            }
            // Resetting inverse makes the first tick hide the text, whatever state the last run
            // ended in.
            inverse = false;
            timer.Start();
        }

        public void StopBlinking()
        {
            timer.Stop();
            // If blinking never started, no brush was saved and the foreground is left as it is.
            if (this.oldForegroungBrushColor != null)
            {
                this.Foreground = this.oldForegroungBrushColor;
            }
        }

        private void ActionEventHandler(object EventObject)
        {
            if (Model.Bundle == null)
            {
                return;
            }


            var myEvent = EventObject as GenericEvent;
            // Only events aimed at "ContainerView" whose TargetId equals this bundle's id are
            // handled; all others are ignored.
            if (myEvent != null && myEvent.Target == "ContainerView" && myEvent.TargetId == this.Model.Bundle.BundleId)
            {
                // Content of event targeted for this object
                foreach (object command in myEvent.Action)
                {
                    var myCommand = command as GenericAction;
                    if (myCommand == null ) continue;

                    var action = myCommand.Action as string;
                    if (action == "UserControlBlinking" )
                    {
                        // User Control Specific Action
                        var userControlEvent = myCommand.Parameters[0]  as IDictionary<string , object>;
                        if (userControlEvent != null && userControlEvent["UserControl"] as string == "ConsultationHeader")
                        {
                            // Only Command "Start" starts blinking; any other command value stops
                            // it.
                            if (userControlEvent["Command"] as string == "Start" )
                            { 
                                StartBlinking(userControlEvent["Expander"] as Expander);
                            }
                            else
                            {
                                StopBlinking();
                            }
                        }
 
                    }
                }
            }
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-translates under the current key, so a coaching header stays a coaching header
            // after a language switch.
            this.HeaderTextBlock.Text = LanguageDictionary.Current.Translate<string>(defaultHeader, "Text");
        }

    }
}
