/*
 * A date-picker dialog built on a WPF Calendar. The constructor saves the thread's current culture
 * and switches the thread to the language context culture before the calendar is built. Confirming
 * by double-click, OK or Cancel/Escape restores the saved culture before the window closes. The
 * picked date and the outcome come back through the Date and ResultDlg dependency properties.
 * Create and Destroy are a pair: one registers with the theme manager and subscribes to
 * GenericViewEvent, the other undoes both.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Threading;
using System.ComponentModel;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;

using Tomers.WPF.Localization;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;

using Torravan.Desktop.WPFCommon.Controls;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Contacts.General;

namespace Torravan.Desktop.Modules.Contacts.CalendarWindow
{
    /// <summary>
    /// Interaction logic for CalendarWindowView.xaml
    /// </summary>
    public partial class CalendarWindowView : CustomWindow, ICalendarWindowView, IView, ISubRoom, INotifyPropertyChanged
    {
        #region Private Member Variables
        /// <summary>
        /// Used by Create and Destroy to resolve the theme manager.
        /// </summary>
        private IUnityContainer         container;
        private readonly IViewManager   viewManager;

        private readonly IEventAggregator   aggregator;
        private readonly ILogger            log;

        /// <summary>
        /// A property that identifies the token.  When disposed, 
        /// cancels the subscription.
        /// </summary>
        private SubscriptionToken       subscriptionTokenActionEventHandler;

        /// <summary>
        /// The culture that was active before the constructor switched cultures; it is restored
        /// when the dialog is confirmed or cancelled and is used to parse PreSelectedDate.
        /// </summary>
        private CultureInfo             existingCulture;

        private string                  subRoom = null;
        private string                  preSelectedDate = null;
        
        #endregion Private Member Variables

        #region Constructors
                
        /// <summary>
        /// Culture errors are logged as warnings and construction goes on with whatever was set
        /// before the exception.
        /// </summary>
        public CalendarWindowView(ICalendarWindowViewModel viewModel, IUnityContainer container,
            ILogger log, IEventAggregator aggregator, IViewManager viewManager)
        {
            this.container      = container;
            this.Model          = viewModel;
            this.log            = log.CreateChildLogger("CalendarWindowView");
            this.log.Debug("CalendarWindowView()");
            this.aggregator          = aggregator;
            this.viewManager         = viewManager;

            // Initialise the culture so that the calendar
            // uses the user culture
            try
            {
                existingCulture                     = System.Threading.Thread.CurrentThread.CurrentCulture;
                // CurrentCulture takes the context culture object itself, while CurrentUICulture
                // is built fresh from its name.
                System.Threading.Thread.CurrentThread.CurrentCulture     = (CultureInfo)LanguageContext.Instance.Culture; 
                System.Threading.Thread.CurrentThread.CurrentUICulture   = new CultureInfo(LanguageContext.Instance.Culture.Name);
            }
            catch(System.NotSupportedException)
            {
                if (log.IsWarnEnabled)
                {
                    log.Warn("System.NotSupportedException exception while trying to set culture information for calendar");
                }
            }
            catch (System.ArgumentException)
            {
                if (log.IsWarnEnabled)
                {
                    log.Warn("System.ArgumentException exception while trying to set culture information for calendar");
                }
            }
            // Runs after the culture switch, so the XAML controls, including the calendar, are
            // created under the switched culture.
            InitializeComponent();

            //Mandatory to initialize the display date (by default it display one empty line)
            MyCalendar.DisplayMode = CalendarMode.Month;

            this.MyCalendar.DisplayModeChanged += new EventHandler<CalendarModeChangedEventArgs>(MyCalendar_DisplayModeChanged);
                       
            this.MyCalendar.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(MyCalendar_MouseDoubleClick);
            
            this.MyCalendar.DisplayDateChanged += new EventHandler<CalendarDateChangedEventArgs>(MyCalendar_DisplayDateChanged);
        }

        /// <summary>
        /// Moving to another month or year clears the selection, so confirming after paging does
        /// nothing until a day is picked again.
        /// </summary>
        void MyCalendar_DisplayDateChanged(object sender, CalendarDateChangedEventArgs e)
        {
            this.MyCalendar.SelectedDate = null;
        }

        void MyCalendar_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.ValidateDate();
        }
        
        /// <summary>
        /// Zooming out to Decade is sent back to Month, so Year is the widest view the user can
        /// reach.
        /// </summary>
        void MyCalendar_DisplayModeChanged(object sender, CalendarModeChangedEventArgs e)
        {
            if (this.MyCalendar.DisplayMode == CalendarMode.Decade)
            {
                this.MyCalendar.DisplayMode = CalendarMode.Month;
            }
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Stored locally and forwarded to the view model when one is set.
        /// </summary>
        public String SubRoom
        {
            get
            {
                return subRoom;
            }
            set
            {
                subRoom = value;
                if (Model != null)
                {
                    if (Model != null)
                    {
                        Model.SubRoom = value;
                    }
                }
            }
        }

        /// <summary>
        /// Parses with the saved pre-dialog culture. Unparsable text or null sets Date to today and
        /// replaces the stored string with today's short date; for example, "abc" gives today's
        /// date in both.
        /// </summary>
        public String PreSelectedDate
        {
            get
            {
                return preSelectedDate;
            }
            set
            {
                preSelectedDate = value;
                
                DateTime selectDate = DateTime.Today;
                Boolean convOk = DateTime.TryParse(preSelectedDate, existingCulture, DateTimeStyles.None, out selectDate);

                if ( !convOk )
                {
                    //reset preSelected date
                    selectDate          = DateTime.Today;
                    preSelectedDate     = selectDate.ToShortDateString();
                }

                this.Date = selectDate;
            }
        }
        
        /// <summary>
        /// Backed by DateProperty, and also raises PropertyChanged for Date.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return (DateTime)GetValue(DateProperty);
            }

            set
            {
                SetValue(DateProperty, value);
                this.OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// True after a confirmed date and false after cancel; it stays at the registered default
        /// of false if the window is closed another way.
        /// </summary>
        public Boolean ResultDlg
        {
            get
            {
                return (Boolean)GetValue(ResultDlgProperty);
            }
            set 
            {
                SetValue(ResultDlgProperty, value); 
                this.OnPropertyChanged("ResultDlg");
            } 
        }

        public IRegionManager RegionManager
        {
            get;
            set;
        }

        public object Context { get; set; }

        #endregion Public Properties

        #region Public Methods

        // Register the view with the theme manager
        public void Create()
        {
            // Model must already be set, because its Context is assigned here.
            container.Resolve<IThemeManager>().Register(this);

            ICalendarWindowViewModel model = Model;
            model.Context = this.Context;

            // With keepSubscriberReferenceAlive set to true, the event holds a strong reference to
            // this view until Destroy unsubscribes it.
            subscriptionTokenActionEventHandler = aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);
        }

        // Deregister the view from the theme manager
        public void Destroy()
        {
            // Reverses Create: it unsubscribes with the stored token and unregisters from the
            // theme manager.
            aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
            container.Resolve<IThemeManager>().Unregister(this);
        }
                
        public void ActionEventHandler(Object EventObject)
        {
            GenericEvent gEvent = EventObject as GenericEvent;

            // Accepts only events whose SourceId or Context matches this view's context id.
            if (null != gEvent
                && (gEvent.SourceId == GestDictionnary.GetContextId(Context)
                    || gEvent.Context == GestDictionnary.GetContextId(Context)))
            {
                // Only "ContactMerge" events without a TargetId are handled; each action entry
                // that is not a GenericAction is skipped.
                if (gEvent.Target == "ContactMerge" 
                    && gEvent.TargetId == null)
                {
                    foreach (Object eventObject in gEvent.Action)
                    {
                        GenericAction action2process = eventObject as GenericAction;

                        if (null != action2process)
                        {
                            string theAction    = action2process.Action as string;
                            string[] parameters = action2process.Parameters as string[];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The view model is the DataContext; if the DataContext is of another type, the getter
        /// returns null.
        /// </summary>
        public ICalendarWindowViewModel Model 
        {
            get 
            {
                return DataContext as ICalendarWindowViewModel;
            }
            
            set 
            {
                DataContext = value;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The culture is restored first, even when no day is selected and the method returns
        /// early.
        /// </summary>
        private void ValidateDate()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture                     = existingCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture                   = existingCulture;

            int selectedHh          = 0;
            int selectedMm          = 0;
            int selectedSs          = 0;
            
            if(this.MyCalendar.SelectedDate.HasValue == false)
            {
                return;
            }

            //selected date from calendar
            this.Date               = this.MyCalendar.SelectedDate.Value;
            
            // All three offsets are zero, so Date stays at midnight of the selected day.
            this.Date               = this.Date.AddHours(selectedHh);
            this.Date               = this.Date.AddMinutes(selectedMm);
            this.Date               = this.Date.AddSeconds(selectedSs);

            this.ResultDlg          = true;
            this.Close();
        }
        
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            ValidateDate();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ProcessCancel();
        }
     
        /// <summary>
        /// Restores the saved culture, reports a cancelled result and closes the window.
        /// </summary>
        private void ProcessCancel()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture                     = existingCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture                   = existingCulture;
            this.ResultDlg       = false;
            this.Close();
        }

        #endregion Private Methods

        /// <summary>
        /// Fixes the window height to the bottom edge of the Cancel button plus 10, so the window
        /// cannot be resized vertically; for example, a button top at 200 and a height of 24 give
        /// 234.
        /// </summary>
        private void MyCalendarVindow_Loaded(object sender, RoutedEventArgs e)
        {
            //Programming the window size according to the desired size of calendar
            Point pointCancelButton = CancelButton.TranslatePoint(new Point(0, 0), this);
            double height = pointCancelButton.Y + CancelButton.ActualHeight + 10;

            this.MaxHeight = height;
            this.MinHeight = height;
            this.Height = height;
           
            //Mandatory to fix the record contact date on the calendar
            //Because i don't know why but if we call on preparation phase we get empty date
            MyCalendar.SelectedDate = Date;
        }

        /// <summary>
        /// Load space for events received.
        /// </summary>
        public void LoadEventRoom()
        {
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region Miscellaneous
        /// <summary>
        /// Registered without metadata, so Date defaults to DateTime.MinValue and ResultDlg
        /// defaults to false.
        /// </summary>
        private static DependencyProperty DateProperty      = DependencyProperty.Register("Date", typeof(DateTime), typeof(CalendarWindowView));
        private static DependencyProperty ResultDlgProperty = DependencyProperty.Register("ResultDlg", typeof(bool), typeof(CalendarWindowView));
        #endregion Miscellaneous

        #region "Title bar management"
        /// <summary>
        /// Handles the MouseLeftButtonDown event of the TitleBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click on the title bar runs the maximize command; any other left click
            // starts dragging the window.
            if (e.ClickCount == 2)
            {
                CustomWindowCommands.MaximizeWindow.Execute(null);
            }
            else
            {
                this.DragMove();
            }
        }
        #endregion "Title bar management"

        #region "Escape key cancels the window"
        /// <summary>
        /// Escape is handled as cancel; every other key is left unhandled so that normal input
        /// still works.
        /// </summary>
        void CustomWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {

                // ESCAPE KEY
                case System.Windows.Input.Key.Escape:
                    e.Handled = true;
                    this.ProcessCancel();
                    break;

                default:
                    e.Handled = false;
                    break;
            }
        }
        #endregion
    }
}
