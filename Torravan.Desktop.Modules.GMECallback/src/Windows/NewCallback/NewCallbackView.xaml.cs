/*
 * Lets the user pick a callback type, phone number, time zone and day, asks a remote availability
 * service which time slots are free on that day, and shows them as a row of hour headers and a row
 * of selectable spots. Changing the type, time zone or date calls QueryAvailability. That method
 * builds the request, fetches and parses the JSON on a worker thread into availableSlotsDict, and
 * then calls UpdateTimeTable, which rebuilds TimePickerList and HoursPickerListBox from that
 * shared dictionary. GetDataToScheduleCallback later reads the chosen spot, converts it to UTC and
 * gathers phone, contact, interaction and instructions into one dictionary. Create must run before
 * the view is used, because it wires the theme manager, the error region, the text handler and the
 * event subscription; Destroy undoes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using Microsoft.Practices.Composite.Events;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Platform.Commons.Logging;
using System.Windows.Threading;
using System.Windows;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.GMECallback.Windows.NewCallbackContainer;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using System.Net;
using System.IO;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.GMECallback.Model.CallbackType;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Tomers.WPF.Localization;
using Torravan.Desktop.WPFCommon;
using System.Reflection;
using Torravan.Platform.Commons.Collections;
using System.Net.NetworkInformation;
using System.Web.Script.Serialization;
using Torravan.Desktop.Modules.Contacts;

namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallback
{
    /// <summary>
    /// Interaction logic for NewCallbackView.xaml
    /// </summary>
    public partial class NewCallbackView : UserControl, INewCallbackView, IDisposable
    {
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        /// <summary>
        /// Used only to resolve the IThemeManager, so Create and Destroy register and unregister
        /// the view with the same manager.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// Static, so it is translated once for all instances, falling back to the English text
        /// when the translation returns null. phonesComboBox_SelectionChanged compares the combo's
        /// selected value against this exact string object, not just its text.
        /// </summary>
        public static string ADD_NEW_NUMBER_LABEL = LanguageDictionary.Current.Translate<string>("GMECallback.RescheduleControl.AddNewNumber", "Content") ?? "New Phone Number...";

        private readonly IEventAggregator aggregator;

        /// <summary>
        /// Section name given to the error view and to every alert this view publishes, so those
        /// alerts are shown in this view's own error region.
        /// </summary>
        private string NewCallbackViewAlertSection = "NewCallbackView";
        private ILastAlertErrorView errorView;

        /// <summary>
        /// Scales the base spot widths in ConvertSizes; its result is cast straight to double, so
        /// it must return a boxed double.
        /// </summary>
        private RelativeSizeUsingFontSizeRatioOptionConverter relativeSizeConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();

        public int configuredCallbackInterval = 0;
        /// <summary>
        /// Slot duration, in minutes, that the current spot row was built with. It starts at 0, is
        /// set in UpdateTimeTable from SpotWidthMinutes, selects the pixel width in SpotWidthPix,
        /// is the step of UpdateHoursPickerListBox, and is compared with a newly chosen type's
        /// duration to decide whether to query again.
        /// </summary>
        public int UICallbackIntervalMinutes = 0;
        /// <summary>
        /// Pixel width matching UICallbackIntervalMinutes; UpdateTimeTable treats 0 as an
        /// unsupported duration and shows an error instead of slots.
        /// </summary>
        public int UICallbackIntervalPix { get; set; }
        public bool UIDisplayHours24 { get; set; }

        /// <summary>
        /// Calendar selection captured on a day button's mouse-down, so the matching mouse-up can
        /// tell whether the click changed the selected day.
        /// </summary>
        public DateTime interimSelectedDate = new DateTime();

        public NewCallbackView(IUnityContainer container, ILogger log,
            INewCallbackViewModel viewModel,
            IViewManager viewManager, IEventAggregator aggregator)
        {
            // A child logger, so every message from this view carries its own name.
            this.log = log.CreateChildLogger("NewCallbackView");
            this.log.Debug("NewCallbackView()");

            this.container = container;
            this.viewManager = viewManager;
            this.Model = viewModel;
            this.aggregator = aggregator;

            // Must run before the constructor touches selectedDateCalendar below, because the
            // named XAML elements are created here.
            InitializeComponent();

            // A culture with an empty PM designator is taken to use a 24-hour clock, so
            // UIDisplayHours24 becomes true for it.
            if (String.IsNullOrEmpty(System.Globalization.DateTimeFormatInfo.CurrentInfo.PMDesignator))
            {
                UIDisplayHours24 = true;
            }
            else
            {
                UIDisplayHours24 = false;
            }

            // NaN lets WPF size the control from its content and container instead of a fixed
            // size.
            Width = Double.NaN;
            Height = Double.NaN;
            // Stops the user from picking a day before today; timeZoneComboBox_SelectionChanged
            // later replaces this range with one computed in the chosen zone.
            selectedDateCalendar.BlackoutDates.AddDatesInPast();
        }

        /// <summary>
        /// Stored in DataContext so the XAML bindings and this code share one view model; the
        /// getter returns null if DataContext holds anything else.
        /// </summary>
        public INewCallbackViewModel Model
        {
            get { return DataContext as INewCallbackViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Each flag turns true once its list has been built or cleared, and nothing here sets them
        /// back to false, so later Loaded events skip the rebuild.
        /// </summary>
        private bool listAlreadyLoaded = false, listBoxAlreadyLoaded = false;

        //GME callback based on the Advanced Scheduling Solution (ASS)
        //this part will return the slot selected  by the user and the others interesting things to schedule the callback...
        public Dictionary<string, object> GetDataToScheduleCallback()
        {
            // Filled step by step below; when there is no model the empty dictionary is returned
            // as is.
            Dictionary<string, object> callbackData = new Dictionary<string, object>();
            if (this.Model != null)
            {
                log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... ");
                callbackData.Add("CallbackServiceType", this.Model.SelectedCallbackType);
                log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... save CallbackServiceType");

                // The typed number is copied into the model first, so GetPhoneNumberToCallback can
                // return it when the user chose to add a new number.
                if (this.Model.AddNewNumber)
                {
                    this.Model.NewNumber = newPhoneNumberTextBox.Text;
                }

                callbackData.Add("PhoneNumber", this.Model.GetPhoneNumberToCallback());
                log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... save PhoneNumber = " + this.Model.GetPhoneNumberToCallback());

                // The list's items are SpotItem objects built in UpdateHoursPickerListBox. With
                // nothing selected this is null and no DesiredTime key is added.
                SpotItem selectedSpotItem = (SpotItem)HoursPickerListBox.SelectedItem;

                if (selectedSpotItem != null)
                {
                    // MostAvailableHour is the slot with the highest capacity inside the spot, not
                    // the spot's start, and it is expressed in the selected time zone.
                    DateTime selectedDateTime = selectedSpotItem.MostAvailableHour;
                    log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... selectedDateTime (contactTZ) : " + selectedDateTime);
                    // Converts from the contact's selected zone to UTC; for a zone at UTC+2, a
                    // slot at 10:15 becomes 08:15, which is then written with a trailing literal
                    // Z.
                    selectedDateTime = TimeZoneInfo.ConvertTime(selectedDateTime, this.Model.SelectedTimeZone, TimeZoneInfo.Utc);
                    log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... selectedDateTime (UTC) : " + selectedDateTime);
                    callbackData.Add("DesiredTime", selectedDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));
                }

                // Instructions are added only when the editor holds text; an empty editor leaves
                // the key out.
                string callbackInstructions = callbackInstructionsRichTextBox.EditorBox.GetText(true);
                if (!String.IsNullOrEmpty(callbackInstructions))
                {
                    callbackData.Add("Instructions", callbackInstructions);
                }

                // The ContactId key comes from the full contact when there is one, otherwise from
                // the bare id, and is added at most once.
                if (this.Model.Contact != null)
                {
                    // We have data for a contact
                    callbackData.Add("ContactId", this.Model.Contact.Id);
                }
                else if(!String.IsNullOrEmpty(this.Model.ContactId))
                {
                    // We have data only for a contact ID
                    callbackData.Add("ContactId", this.Model.ContactId);
                }

                // Finds the parent interaction id: a voice interaction whose user data holds the
                // contact id key uses that value; any other case falls through to the current
                // enterprise interaction's Id.
                if (this.Model.Interaction != null)
                {
                    string interactionUCSId = "";
                    if (this.Model.Interaction.Type == "InteractionVoice" 
                        && this.Model.Interaction.UserData != null
                        && this.Model.Interaction.UserData.ContainsKey("Contact.InteractionUCSId"))
                    {
                        interactionUCSId = this.Model.Interaction.UserData["Contact.InteractionUCSId"] as string;
                    }
                    else
                    if (this.Model.Interaction.EntrepriseInteractionCurrent != null)
                    {
                        interactionUCSId = this.Model.Interaction.EntrepriseInteractionCurrent.Id;
                    }

                    // A null or empty id, for example a user data value that is not a string, adds
                    // no parent link.
                    if (!String.IsNullOrEmpty(interactionUCSId))
                    {
                        //Create parent-child relationship  
                        callbackData.Add("IW_ParentInteractionsUCS", interactionUCSId);
                        log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... IW_ParentInteractionsUCS : " + this.Model.Interaction.InteractionId);
                    }

                    // The interaction's attached data is added as a single entry, not merged key
                    // by key into the result.
                    KeyValueCollection interactionAttachedData = this.Model.Interaction.ExtractAttachedData();
                    if (interactionAttachedData != null)
                    {
                        callbackData.Add("InteractionAttachedData", interactionAttachedData);
                        log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... add also InteractionAttachedData nb data: " + interactionAttachedData.Count);
                    }
                }

            }
            else
            {
                log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... this.Model == null returns NOTHING !!");
            }

            return callbackData;
        }

        /// <summary>
        /// Copied into the view model in Create before the model is initialized.
        /// </summary>
        public object Context { get; set; } //Unique context Id

        /// <summary>
        /// The order matters: the context reaches the model before Initialize, the error view
        /// exists before any alert can target it, and the event subscription comes last.
        /// </summary>
        public void Create()
        {
            // Register view with global manager
            container.Resolve<IThemeManager>().Register(this);

            // The context is set on the model before Model.Initialize runs further down.
            var model = Model;
            model.Context = Context;

            // The error view may be missing; it then stays null, and UpdateTimeTable checks it
            // before closing old alerts.
            viewManager.InstantiateViewsInRegion(this, "NewCallbackErrorRegion");
            errorView = viewManager.GetViewInRegion(this, "NewCallbackErrorRegion", "NewCallbackErrorView") as ILastAlertErrorView;
            if (errorView != null)
            {
                // Links the error view to this view's alert section, so it shows the alerts
                // published below with NewCallbackViewAlertSection.
                errorView.Model.AlertSection = NewCallbackViewAlertSection;
            }


            // Keeps the instruction watermark in step with the editor; Destroy removes this
            // handler.
            callbackInstructionsRichTextBox.EditorBox.TextChanged += callbackInstructionsRichTextBox_TextChanged;

            selectedDateCalendar.BlackoutDates.AddDatesInPast();

            this.Model.Initialize(); //here call to viewmodel create init stuff !!

            if (aggregator != null)
            {
                // Handlers run on the UI thread, and the true flag keeps a strong reference to
                // this view, so the Unsubscribe in Destroy is needed to release it.
                aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
            }
        }

        /// <summary>
        /// Undoes Create: the model is torn down, the event and text handlers are removed, the
        /// editor is disposed, the error views are removed and the theme registration is dropped.
        /// </summary>
        public void Destroy()
        {
            this.Model.Destroy();

            if (aggregator != null)
            {
                aggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            }

            // Each part is checked for null first, so Destroy still finishes when the editor or
            // its inner box is missing.
            if (callbackInstructionsRichTextBox != null)
            {
                if (callbackInstructionsRichTextBox.EditorBox != null)
                    callbackInstructionsRichTextBox.EditorBox.TextChanged -= callbackInstructionsRichTextBox_TextChanged;
                callbackInstructionsRichTextBox.Dispose();
            }

            viewManager.RemoveAllViewsInRegion(this, "NewCallbackErrorRegion");

            // Unregister view from global manager
            container.Resolve<IThemeManager>().Unregister(this);
        }

        /// <summary>
        /// Explicit implementation with an empty body; release work happens in Destroy.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Lets ActionEventHandler re-post itself to the dispatcher with its argument.
        /// </summary>
        private delegate void ActionEventHandlerDelegate(object EventObject);

        /// <summary>
        /// Only events whose Target is "NewCallbackView" are handled. When called off the UI
        /// thread, the method queues itself on the dispatcher at Send priority and returns at once,
        /// so the work below always runs on the UI thread.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
            if (Application.Current == null)
            {
                return;
            }

            if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
                return;
            }

            var genericEvent = EventObject as GenericEvent;
            GestDictionnary.GetContextId(Context);

            if (genericEvent != null && genericEvent.Target == "NewCallbackView")
            {
                var parameters = genericEvent.Action;
                // Each action in the event is handled in order; entries that are not
                // GenericAction, or whose action name is not a string, are skipped.
                foreach (var parameter in parameters)
                {
                    var genericActionTmp = parameter as GenericAction;
                    if (genericActionTmp != null)
                    {
                        var action = genericActionTmp.Action as string;
                        var actionParameters = genericActionTmp.Parameters;
                        if (action != null)
                        {
                            switch (action)
                            {
                                case "LoadContact":
                                    {
                                        log.Debug("ActionEventHandler... LoadContact...");
                                        // Needs at least four parameters but reads only the first
                                        // three; items of the wrong type become null through the
                                        // as casts before reaching the model.
                                        if (actionParameters != null && actionParameters.Length >= 4)
                                        {
                                            var contactPhoneNumber = actionParameters[0] as string;
                                            var contactId = actionParameters[1] as string;
                                            var contactPhoneNumbers = actionParameters[2] as List<string>;
                                            log.Debug("ActionEventHandler... LoadContact... contactPhoneNumber = " + contactPhoneNumber);
                                            log.Debug("ActionEventHandler... LoadContact... contactId = " + contactId);
                                            log.Debug("ActionEventHandler... LoadContact... contactPhoneNumbers = " + contactPhoneNumbers);

                                            this.Model.UpdateFromLoadContactActionEventHandler(contactPhoneNumber, contactId, contactPhoneNumbers);
                                        }
                                    }
                                    break;
                                case "LoadInteraction":
                                    {
                                        log.Debug("ActionEventHandler... LoadInteraction...");
                                        // Needs at least one parameter; a first item that is not
                                        // an IInteraction reaches the model as null.
                                        if (actionParameters != null && actionParameters.Length >= 1)
                                        {
                                            var interaction = actionParameters[0] as IInteraction;
                                            this.Model.UpdateFromLoadInteractionActionEventHandler(interaction);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escape closes the enclosing container and is marked handled; any other key is left
        /// unhandled so it keeps routing to other controls.
        /// </summary>
        private void myNewCallback_KeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;

            if (key == Key.Escape)
            {
                e.Handled = true;

                ProcessClose();
            }
            else
            {
                e.Handled = false;
            }
        }

        #region GME callback based on the Advanced Scheduling Solution (ASS)

        /// <summary>
        /// Service name of the last queried callback type; QueryAvailability puts it in the request
        /// path and refuses to query while it is empty.
        /// </summary>
        string callbackServiceName = "";
        private void callbackTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var control = sender as ComboBox;
            if (control == null)
            {
                return;
            }

            // SelectedItem is null when the combo is cleared, and then no query is sent.
            this.Model.SelectedCallbackType = (IGMECallbackType)callbackTypeComboBox.SelectedItem;
        
            // A new query is sent when the service name differs or the slot duration differs from
            // the one the current row was built with; two types sharing a service but using 15 and
            // 30 minute slots still trigger a query.
            if (this.Model.SelectedCallbackType != null)
            {
                //if the selected cbType has changed, we send an availability request
                if (callbackServiceName != this.Model.SelectedCallbackType.ServiceName 
                    || UICallbackIntervalMinutes != this.Model.SelectedCallbackType.TimeSlotDuration)
                {
                    log.Debug("[.GMECallback.Reschedule.CbType.] callbackTypeComboBox_SelectionChanged... selected cbType = " 
                        + this.Model.SelectedCallbackType.DisplayName 
                        +" with ServiceName = " + callbackServiceName + "... it has changed so call QueryAvailability !");
                    // Stored before QueryAvailability, because that method reads this field rather
                    // than the model.
                    callbackServiceName = this.Model.SelectedCallbackType.ServiceName;
                    QueryAvailability();
                }
                else
                {
                    log.Debug("[.GMECallback.Reschedule.CbType.] callbackTypeComboBox_SelectionChanged... selected cbType = "
                        + this.Model.SelectedCallbackType.DisplayName + " with ServiceName = " + callbackServiceName 
                        + "... it has NOT changed so DON'Tcall QueryAvailability !");
                }
             }
        }

        private void timeZoneComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var control = sender as ComboBox;
            if (control == null)
            {
                return;
            }

            // The combo holds TimeZoneInfo items; the calendar and the model both move to this
            // zone below.
            TimeZoneInfo selectedTimeZone = (TimeZoneInfo)timeZoneComboBox.SelectedItem;

            //we need to update BlackOutDates for the selectedDate calendar ...
            try
            {
                if (selectedDateCalendar.BlackoutDates != null)
                {
                    // Clearing drops the range added by AddDatesInPast, which was based on the
                    // machine's local date.
                    selectedDateCalendar.BlackoutDates.Clear();

                    // the minimum date UTC in the selected TZ...
                    DateTime minDateInTZ = TimeZoneInfo.ConvertTime(new DateTime(), TimeZoneInfo.Utc, selectedTimeZone);
                    // The new range runs from the earliest DateTime, shown in the selected zone,
                    // up to this moment minus 24 hours in that zone; at UTC+2 with 10:00 UTC now,
                    // it ends at 12:00 yesterday. A selected date at or before that end is cleared
                    // first, so the new range does not include the selection.
                    DateTime yesterdayInTZ = TimeZoneInfo.ConvertTime(DateTime.UtcNow.AddDays(-1), TimeZoneInfo.Utc, selectedTimeZone);

                    // If the selected date becomes unavailable on date change, set its value to null
                    if (selectedDateCalendar.SelectedDate != null
                        && selectedDateCalendar.SelectedDate.Value.CompareTo(yesterdayInTZ) <= 0)
                    {
                        log.Debug("[.GMECallback.Reschedule.TZ.] timeZoneComboBox_SelectionChanged... selected date earlier than yesterday... reset it to null " + yesterdayInTZ);
                        selectedDateCalendar.SelectedDate = null;
                    }

                    //we add this interval to the CollectionOfCalendarDateRanges 
                    selectedDateCalendar.BlackoutDates.Add(new CalendarDateRange(minDateInTZ, yesterdayInTZ));
                    log.Debug("[.GMECallback.Reschedule.TZ.] timeZoneComboBox_SelectionChanged... change Calendar.BlackoutDates until yesterday : " + yesterdayInTZ);
                }
            }
            catch (Exception FatalEx)
            {
                log.Debug("[.GMECallback.Reschedule.TZ.] timeZoneComboBox_SelectionChanged... can't change TZ of selected date Calendar!! " + FatalEx);
            }


            // Set before QueryAvailability, which uses this zone to convert the selected day into
            // a UTC window.
            this.Model.SelectedTimeZone = selectedTimeZone;
            log.Debug("[.GMECallback.Reschedule.TZ.] timeZoneComboBox_SelectionChanged... selected TZ = " + this.Model.SelectedTimeZone.DisplayName);

            QueryAvailability();
        }

        //The day will be autoclicked when you click on empty space in the DaysOfMonth calendar...
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // When a calendar item still holds the mouse capture after release, the capture is
            // freed and a Click is raised on the element under the pointer, so the next click
            // reaches other controls.
            base.OnPreviewMouseUp(e);
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
                FrameworkElement button = e.OriginalSource as FrameworkElement;
                if (button != null)
                {
                    button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
            }
        }

        /// <summary>
        /// Updates the date text and its accessible name only when the text actually changes, then
        /// always queries again; a cleared date makes QueryAvailability empty the table.
        /// </summary>
        private void selectedDateCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            log.Debug("[.GMECallback.Reschedule.] selectedDateCalendar_SelectedDatesChanged... ");
            String selectedDateForTooltip = "";
            if (selectedDateCalendar.SelectedDate != null)
            {
                DateTime currentDate = selectedDateCalendar.SelectedDate.Value;
                selectedDateForTooltip = DateTimeToShortDateConverter.DateTimeToShortDateStr(currentDate);
            }

            if (this.rescheduleDateTextBox.Text != selectedDateForTooltip)
            {
                this.rescheduleDateTextBox.Text = selectedDateForTooltip;
                // The accessible name combines the date text with the current time text through
                // the translated format.
                this.rescheduleDateTextBox.SetValue(System.Windows.Automation.AutomationProperties.NameProperty,
                                                String.Format(LanguageDictionary.Current.Translate<string>("GMECallback.RescheduleControl.ScheduleOnDate", "Name"), this.rescheduleDateTextBox.Text, this.rescheduleTimeTextBlock.Text));
            }

            // Runs on every selection change, so each new day fetches its own slots.
            QueryAvailability();
        }

        //Sometimes, there is a problem of selection in the calendar with the double click...
        private void CalendarDayButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Nothing is done when no date is selected. The mouse-up is marked handled only when
            // the mouse-down changed the selection.
            if (selectedDateCalendar.SelectedDate == null)
            {
                return;
            }
            DateTime newSelectedDate = selectedDateCalendar.SelectedDate.Value;
            // If the mouse-down happened with no date selected, interimSelectedDate keeps its
            // older value, the default DateTime at first, so any selected date counts as changed.
            if (interimSelectedDate != newSelectedDate)
            {
                e.Handled = true  ;
            }
        }

        private void CalendarDayButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (selectedDateCalendar.SelectedDate != null)
            {
                // Captures the selection before the click can change it;
                // CalendarDayButton_PreviewMouseUp compares against this value.
                interimSelectedDate = selectedDateCalendar.SelectedDate.Value;
            }
        }

        /// <summary>
        /// Builds the hour header only on the first load; once any update has set
        /// listAlreadyLoaded, later loads leave the list as it is.
        /// </summary>
        private void TimePickerList_Loaded(object sender, RoutedEventArgs e)
        {
            var control = sender as ItemsControl;
            if (control != null && !listAlreadyLoaded)
            {
                log.Debug("##GME##[.GMECallback.Reschedule.]  TimePickerList_Loaded... calls UpdateTimePickerList !!");
                UpdateTimePickerList(new DateTime?(DateTime.Now));
            }
            else
            {
                log.Debug("##GME##[.GMECallback.Reschedule.]  TimePickerList_Loaded... DO NOT calls UpdateTimePickerList !! listAlreadyLoaded = " + listAlreadyLoaded);
            }
        }

        /// <summary>
        /// Same first-load rule as TimePickerList_Loaded, for the spot row.
        /// </summary>
        private void HoursPickerListBox_Loaded(object sender, RoutedEventArgs e)
        {
            var control = sender as ListBox;
            if (control != null && !listBoxAlreadyLoaded)
            {
                log.Debug("##GME##[.GMECallback.Reschedule.]  HoursPickerListBox_Loaded... calls UpdateHoursPickerListBox !!");
                UpdateHoursPickerListBox();
            }
            else
            {
                log.Debug("##GME##[.GMECallback.Reschedule.]  HoursPickerListBox_Loaded... DO NOT calls UpdateHoursPickerListBox !! listBoxAlreadyLoaded = " + listBoxAlreadyLoaded);
            }
        }

        /// <summary>
        /// Returns the selected type's slot duration in minutes, or 0 when no type is selected.
        /// </summary>
        public int SpotWidthMinutes()
        {
            if (this.Model.SelectedCallbackType != null)
            {
                log.Debug("[.GMECallback.Reschedule.] SpotWidthMinutes... time-slot-duration is " + this.Model.SelectedCallbackType.TimeSlotDuration + " for callback type '" + this.Model.SelectedCallbackType.DisplayName + "'");
                //return the systemCallbackType interval...
                return this.Model.SelectedCallbackType.TimeSlotDuration;
            }
            return 0;
        }

        /** We use here a relative size converter in order to take in account a size for spots bigger in 
         *  larger fonts configuration and opposite : smaller spots in small font configuration
        */
        public Int32 SpotWidthPix()
        {
            // Only 15, 20, 30 and 60 minute slots have a width (80, 105, 160 and 320 before
            // scaling); any other duration gives 0, which UpdateTimeTable reports as an error. For
            // 20 minutes, 105 is scaled by the font ratio and rounded to an integer.
            double pixelWidth = 0;

            if (UICallbackIntervalMinutes == 15)
            {
                pixelWidth = ConvertSizes(80);
            }
            else if (UICallbackIntervalMinutes == 20)
            {
                pixelWidth = ConvertSizes(105);
            }
            else if (UICallbackIntervalMinutes == 30)
            {
                pixelWidth = ConvertSizes(160);
            }
            else if (UICallbackIntervalMinutes == 60)
            {
                pixelWidth = ConvertSizes(320);
            }

            log.Debug("[.GMECallback.Reschedule.] SpotWidthPix... returns : " + pixelWidth);
            return Convert.ToInt32(pixelWidth);
        }

        /// <summary>
        /// Delegates to the font-ratio converter with no target type, parameter or culture, and
        /// unboxes its result as a double.
        /// </summary>
        private double ConvertSizes(double originalSize)
        {
            double convertedSizeDouble = originalSize;
            object convertedSize = relativeSizeConverter.Convert(originalSize, null, null, null);
            convertedSizeDouble = (double)convertedSize;

            return convertedSizeDouble;
        }

        /// <summary>
        /// Maps each free slot's UTC timestamp string to its capacity, as in the sample JSON above
        /// ExecuteUrl. First and last keys are taken as the earliest and latest slots, so the code
        /// relies on the keys arriving in time order.
        /// </summary>
        Dictionary<string, object> availableSlotsDict = new Dictionary<string, object>();

        //dynamically determine start of day of the first slot and end of day of the last slot, for the selected day...
        private DateTime BusinessStartHours()
        {
            // With slots, returns the first slot's whole hour in the selected zone: a first key at
            // 08:45Z becomes 08:00 UTC, which is 09:00 in a zone at UTC+1. Without slots it
            // returns 09:00 on the selected calendar day, which needs a selected date.
            DateTime firstSlotDate, firstBusinessSlotDateTime;
            if (availableSlotsDict != null && availableSlotsDict.Count > 0)
            {
                // AdjustToUniversal keeps the parsed value in UTC, so the DateTimeKind.Utc value
                // built next matches it.
                firstSlotDate = DateTime.Parse(availableSlotsDict.Keys.First(), System.Globalization.CultureInfo.InvariantCulture,
                            System.Globalization.DateTimeStyles.AdjustToUniversal);
                log.Debug("[.GMECallback.Reschedule.] BusinessStartHours... firstSlot (str) = " + availableSlotsDict.Keys.First() + ", parsed in (UTC) : " + firstSlotDate);

                firstBusinessSlotDateTime = TimeZoneInfo.ConvertTime(
                       new DateTime(firstSlotDate.Year, firstSlotDate.Month, firstSlotDate.Day, firstSlotDate.Hour, 0, 0, DateTimeKind.Utc),
                       this.Model.SelectedTimeZone);
                log.Debug("[.GMECallback.Reschedule.] BusinessStartHours...  converted to contactTZ : " + firstBusinessSlotDateTime);

                return firstBusinessSlotDateTime;
            }

          //  return the current selected day at the 9hours
            int hStart = 9;
            // Default start used only when the slot map is empty.
            int mStart = 0;

            DateTime selectedDate = selectedDateCalendar.SelectedDate.Value;
            var businessStartHours = new DateTime(
                selectedDate.Year,
                selectedDate.Month,
                selectedDate.Day,
                hStart, mStart, 0, DateTimeKind.Local);
            return businessStartHours;
        }

        private DateTime BusinessEndHours()
        {
            // Like BusinessStartHours but for the last key: 15:45Z is truncated to 15:00 UTC
            // before conversion, so callers add an hour to cover that slot's own minutes. Without
            // slots it returns 19:00 on the selected day.
            DateTime lastSlotDate, lastBusinessSlotDateTime;
            if (availableSlotsDict != null && availableSlotsDict.Count > 0)
            {
                lastSlotDate = DateTime.Parse(availableSlotsDict.Keys.Last(), System.Globalization.CultureInfo.InvariantCulture,
                            System.Globalization.DateTimeStyles.AdjustToUniversal);
                log.Debug("[.GMECallback.Reschedule.] BusinessEndHours... LastSlot (str) = " + availableSlotsDict.Keys.Last() + ", parsed in (UTC) : " + lastSlotDate);

                lastBusinessSlotDateTime = TimeZoneInfo.ConvertTime(
                       new DateTime(lastSlotDate.Year, lastSlotDate.Month, lastSlotDate.Day, lastSlotDate.Hour, 0, 0, DateTimeKind.Utc),
                       this.Model.SelectedTimeZone);
                log.Debug("[.GMECallback.Reschedule.] BusinessEndHours...  converted to contactTZ : " + lastSlotDate);

                return lastBusinessSlotDateTime;
            }

            //  return the current selected day at the 19hours
            int hEnd = 19;
            // Default end used only when the slot map is empty.
            int mEnd = 0;

            DateTime selectedDate = selectedDateCalendar.SelectedDate.Value;
            var businessEndHours = new DateTime(
                selectedDate.Year,
                selectedDate.Month,
                selectedDate.Day,
                hEnd, mEnd, 0, DateTimeKind.Local);
            return businessEndHours;
        }

        //delegate for calling from another thread...
        private delegate void UpdateTimeTableDelegate(DateTime? selectedDate);

        /// <summary>
        /// A null date means there is no usable result: the time fields and both lists are cleared.
        /// An empty slot map clears the same fields and flags that no slots exist. Otherwise both
        /// lists are rebuilt. Calls from other threads are queued on the dispatcher and run later
        /// on the UI thread.
        /// </summary>
        private void UpdateTimeTable(DateTime? selectedDate)
        {
            log.Debug("##GME##[.GMECallback.Reschedule.]  UpdateTimeTable... ");
            if (System.Windows.Application.Current != null 
                && System.Windows.Application.Current.Dispatcher != null &&  !Application.Current.Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                            new UpdateTimeTableDelegate(UpdateTimeTable), selectedDate); //here selectedDate is the parameter !!
                return;
            }

            // Old alerts in this view's region are closed before the table is redrawn.
            if (errorView != null)
            {
                errorView.Model.CloseLastAlertMessage();
            }

            // Resets to the no-date state, marking both lists as loaded so their Loaded handlers
            // do not rebuild them.
            if (selectedDate == null)
            {
                log.Debug("[.GMECallback.Reschedule.] UpdateTimeTable... NO availability requested... return!");
                this.Model.NoDateSelected = true;
                this.Model.NoSlotsToDisplay = false;
                this.Model.DateTimeToScheduleCallback = default(DateTime);
                rescheduleTimeTextBlock.Text = "";
                updateLocalTimeTooltip();
                TimePickerList.ItemsSource = null;
                HoursPickerListBox.ItemsSource = null;
                HoursPickerListBox.SelectedItem = null;
                listAlreadyLoaded = true;
                listBoxAlreadyLoaded = true;
                return;
            }

            // NoSlotsToDisplay is raised only when a day is selected, so the no-date and no-slots
            // messages are never both set here.
            if (availableSlotsDict == null || availableSlotsDict.Count == 0)
            {
                log.Debug("[.GMECallback.Reschedule.] UpdateTimeTable... No available Slots!! No Hour to display !!");
                this.Model.DateTimeToScheduleCallback = default(DateTime);
                rescheduleTimeTextBlock.Text = "";
                updateLocalTimeTooltip();
                TimePickerList.ItemsSource = null;
                HoursPickerListBox.ItemsSource = null;
                HoursPickerListBox.SelectedItem = null;
                listAlreadyLoaded = true;
                listBoxAlreadyLoaded = true;
                if (this.Model.NoDateSelected == false)
                {
                    this.Model.NoSlotsToDisplay = true;
                }
                else
                {
                    this.Model.NoSlotsToDisplay = false;
                }
                return;
            }

            //at this stage we have slots to display

            this.Model.NoDateSelected = false;
            this.Model.NoSlotsToDisplay = false;
            this.Model.DateTimeToScheduleCallback = default(DateTime);
            rescheduleTimeTextBlock.Text = "";
            updateLocalTimeTooltip();

            //############## timeslot is knowned !
            UICallbackIntervalMinutes = SpotWidthMinutes();
            UICallbackIntervalPix = SpotWidthPix();

            // A duration without a width, for example 45 minutes, leaves both lists empty and
            // shows a translated error in this view's region.
            if (UICallbackIntervalPix == 0)
            {
                log.Error("[.GMECallback.Reschedule.] UpdateTimeTable... Slots available... but duration is not a good value !!");
                this.Model.DateTimeToScheduleCallback = default(DateTime);
                rescheduleTimeTextBlock.Text = "";
                updateLocalTimeTooltip();
                TimePickerList.ItemsSource = null;
                HoursPickerListBox.ItemsSource = null;
                HoursPickerListBox.SelectedItem = null; 
                listAlreadyLoaded = true;
                listBoxAlreadyLoaded = true;

                // Alert user
                var ae = aggregator.GetEvent<AlertEvent>();
                var alert = new AlertError(NewCallbackViewAlertSection);
                alert.Id = "GMECallback.RescheduleControl.ErrorWrongTimeSlotduration";
                alert.Target = "Text";
                alert.Parameters = new object[] { };
                ae.Publish(alert);

                return;
            }

            // The header row is built before the spot row; both read the same availableSlotsDict.
            UpdateTimePickerList(selectedDate);

            UpdateHoursPickerListBox();
        }

        //concern representation of the slots corresponding to the selected day
        //the selected day correspond to selectedDate...
        private void UpdateTimePickerList(DateTime? selectedDate)
        {
            // Builds one header item per whole hour, from the first slot's hour to the last slot's
            // hour in the selected zone, both included.
            log.Debug("##GME##[.GMECallback.Reschedule.]  UpdateTimePickerList... ");
            if (availableSlotsDict == null || availableSlotsDict.Count == 0)
            {
                log.Debug("[.GMECallback.Reschedule.] UpdateTimePickerList... No available Slots!! No Hour to display !!");
                return;
            }

            //display a special color report
            List<SpotItem> spotTimes = new List<SpotItem>();

            // We are calculating the starting from the first slot time... to the last slot time...
            DateTime businessStartHours = BusinessStartHours();
            // Both bounds are already truncated to whole hours, so each header item starts on an
            // hour.
            DateTime businessEndHours = BusinessEndHours();
            
            //!! but sometimes, on graphical feature, it's better to convert into full day !
            int hStart = businessStartHours.Hour;
            // hStart and hEnd feed only the log messages; the list below is built from the two
            // bounds directly.
            int hEnd = businessEndHours.Hour + 1;
            if (hStart >= hEnd)
            {
                log.Debug("[.GMECallback.Reschedule.] UpdateTimePickerList... hStart = " + hStart + ">= hEnd(" + hEnd + "), So set hEnd to 24 !!");
                hEnd = 24;
            }
            else
            {
                log.Debug("[.GMECallback.Reschedule.] UpdateTimePickerList... hStart = " + hStart + ", hEnd = " + hEnd);
            }

            var tmp = businessStartHours;
            // For bounds at 09:00 and 16:00 this adds eight items, 09:00 to 16:00, each enabled.
            for (int h = businessStartHours.Hour; h <= businessEndHours.Hour ; h++)
            {
                spotTimes.Add(new SpotItem { SpotTimeH = tmp, IsSpotEnabled = true }); //slots availables on this interval
                tmp = tmp.AddHours(1); //add 1 hour and next loop !!
            }

            log.Debug("[.GMECallback.Reschedule.] UpdateTimePickerList... TimePickerList.ItemsSource UPDATED!!");
            TimePickerList.ItemsSource = spotTimes;
            
            // Marks the header as built, so TimePickerList_Loaded does not rebuild it.
            listAlreadyLoaded = true;
        }

        //concern representation of the slot of the selectedDate
        private void UpdateHoursPickerListBox()
        {
            // Walks fixed-length intervals across the day and merges the sorted slots into them in
            // a single pass with an index, keeping for each interval the slot with the highest
            // capacity and the sum of all capacities.
            log.Debug("##GME##[.GMECallback.Reschedule.]  UpdateHoursPickerListBox... ");
            List<SpotItem> spotTimes = new List<SpotItem>();

            if (availableSlotsDict == null || availableSlotsDict.Count == 0)
            {
                log.Debug("[.GMECallback.Reschedule.] UpdateHoursPickerListBox... No available Slots!! No Hour to display !!");
                return ;
            }
            //else Slots...
            log.Debug("[.GMECallback.Reschedule.] UpdateHoursPickerListBox... Slots available...");

            // We are calculating the starting and ending values of all slots (maxOfStartHours & maxOfEndHours)
            // we use a trick for the Businnes Start Hours...
            DateTime businessStartHours = BusinessStartHours();
            DateTime businessEndHours = BusinessEndHours();
            // The end hour is truncated, so one hour is added to cover the last slot; a last slot
            // at 15:45 gives an end of 16:00.
            businessEndHours = businessEndHours.AddMinutes(60); //9 - 13 pm with 15 mins of interval (9 -> 13h15)

            //we start calculating ...
            DateTime currentIntervalStart = businessStartHours;
            // The outer loop stops before this end; at 09:00 to 16:00 with 15 minute slots it
            // builds 28 spots.
            DateTime maxOfEndHours = businessEndHours;

            // The first interval covers [start, start + duration).
            DateTime currentIntervalEnd = currentIntervalStart.AddMinutes(UICallbackIntervalMinutes);

            // We loop based on the availability list.
            int availableSlots = availableSlotsDict.Count;
            int idxSlot = 0;
            // Primes the walk with the first slot, converted from UTC to the selected zone;
            // GetValue gives 0 when the key has no value.
            string nextSlotKey = availableSlotsDict.Keys.ElementAt(idxSlot);
            DateTime availableSlotDt = DateTime.Parse(nextSlotKey, System.Globalization.CultureInfo.InvariantCulture,
                            System.Globalization.DateTimeStyles.AdjustToUniversal);
            availableSlotDt = TimeZoneInfo.ConvertTime(availableSlotDt, TimeZoneInfo.Utc, this.Model.SelectedTimeZone);
            int capacity = (int)availableSlotsDict.GetValue(nextSlotKey, 0);

            int mostAvailableSlotCapacity;
            DateTime mostAvailableHour;
            String timeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            int slot_capacity_sum;
            bool slotFound = false;
            bool spotEnabled = false;
            bool spotAvailable = false;

            //we loop for all schedulable slots on the day defined by the selectedDate...
            while (DateTime.Compare(currentIntervalStart, maxOfEndHours) < 0)
            {
                // Interval label, such as "09:00 - 09:15", in the current culture's short time
                // pattern.
                string intervalDesc = currentIntervalStart.ToString(timeFormat) + " - "
                        + currentIntervalEnd.ToString(timeFormat);

                log.Debug("[.GMECallback.Reschedule.] UpdateHoursPickerListBox... ------- new item for slot : " + intervalDesc);

                string currentSpotTooltip = "";

                log.Debug("[.GMECallback.Reschedule.] UpdateHoursPickerListBox... ------- idxSlot: " + idxSlot + ", slot: " + availableSlotDt.ToString("hh:mm tt"));
                // Defaults to the interval start and zero capacity, so an interval with no slots
                // still points at its own start.
                mostAvailableHour = currentIntervalStart;
                mostAvailableSlotCapacity = 0;
                slot_capacity_sum = 0;
                slotFound = false;

                // Loop incrementing idxSlot when there are available slots in the interval 
                while (DateTime.Compare(availableSlotDt, currentIntervalEnd) < 0 && idxSlot < availableSlots)
                {
                    // Consumes every slot that begins before the interval end; after the last slot
                    // the index check ends the loop even though availableSlotDt keeps its last
                    // value.
                    if (slotFound == false)
                    {
                        log.Debug("[.GMECallback.Reschedule.] UpdateHoursPickerListBox... -------------------------- availableSlotDt < intervalEnd >> slotFound = true !!");
                        slotFound = true;
                    }
                    log.Debug("[.GMECallback.Reschedule.] UpdateHoursPickerListBox... -------------------------- idxBucket: " + idxSlot + ", bucket: " + availableSlotDt.ToString("hh:mm tt") + ", capacity: " + capacity);

                    // A strict comparison keeps the earliest slot on ties, so capacities 1 and 1
                    // at 09:00 and 09:15 pick 09:00.
                    if (capacity > mostAvailableSlotCapacity)
                    {
                        mostAvailableSlotCapacity = capacity;
                        mostAvailableHour = availableSlotDt;
                    }
                    slot_capacity_sum += capacity;

                    // The next slot is loaded only while the index is in range, which avoids
                    // reading past the last key.
                    idxSlot++;
                    if (idxSlot < availableSlots)
                    {
                        nextSlotKey = availableSlotsDict.Keys.ElementAt(idxSlot);
                        availableSlotDt = DateTime.Parse(nextSlotKey, System.Globalization.CultureInfo.InvariantCulture,
                                System.Globalization.DateTimeStyles.AdjustToUniversal);
                        availableSlotDt = TimeZoneInfo.ConvertTime(availableSlotDt, TimeZoneInfo.Utc, this.Model.SelectedTimeZone);
                        capacity = (int)availableSlotsDict.GetValue(nextSlotKey, 0);
                    }
                }

                spotEnabled = false;

                // A spot can be selected only when it holds at least one slot with a positive
                // capacity.
                if (slotFound == true && mostAvailableSlotCapacity > 0)
                {
                    spotEnabled = true;
                }

                // Every spot is marked available here; only IsSpotEnabled varies.
                spotAvailable = true;
                // The tooltip shows either "Not Available" or the summed capacity, so two slots of
                // capacity 1 in one 30 minute spot show "Availability: 2".
                if (slot_capacity_sum == 0)
                {
                    currentSpotTooltip = (string)LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).
                        Translate("GMECallback.RescheduleControl.NotAvailable", "ToolTip", "Not Available", typeof(string));
                }
                else
                {
                    currentSpotTooltip = String.Format(LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).
                        Translate("GMECallback.RescheduleControl.Availability", "ToolTip", "Availability: {0}", typeof(string)) as string,
                            slot_capacity_sum);
                }

                log.Debug("[.GMECallback.Reschedule.] UpdateHoursPickerListBox... ------- new item spotEnabled:  "
                    + spotEnabled + ", mostAvailableSlotCapacity = " + mostAvailableSlotCapacity
                        + ", spotAvailable: " + spotAvailable + ", slotCapacitySum = " + slot_capacity_sum + " for slot : " + mostAvailableHour.ToString("hh:mm tt"));

                // Holds the interval bounds in the selected zone, the tooltip lines, and the
                // busiest slot that GetDataToScheduleCallback later sends.
                var newSpotItem = new SpotItem 
                                        { SpotTimeH = currentIntervalStart,
                                          IsSpotEnabled = spotEnabled,
                                          IsSpotAvailable = spotAvailable,
                                          IntervalEnd = currentIntervalEnd,
                                          SpotTooltip = String.Format("{0}\n{1}",
                                            intervalDesc, currentSpotTooltip),
                                          MostAvailableHour = mostAvailableHour
                                        };
                spotTimes.Add(newSpotItem);

                // Intervals follow each other with no gap, always one slot duration long.
                currentIntervalStart = currentIntervalStart.AddMinutes(UICallbackIntervalMinutes);
                currentIntervalEnd = currentIntervalStart.AddMinutes(UICallbackIntervalMinutes);
            }
            log.Debug("[.GMECallback.Reschedule.] UpdateHoursPickerListBox... HoursPickerListBox.ItemsSource UPDATED!!");
            // Replacing the source drops any earlier selection; focus moves to the list so the
            // keyboard can pick a spot.
            HoursPickerListBox.ItemsSource = spotTimes;
            SetFocusToControl(HoursPickerListBox);
            
            listBoxAlreadyLoaded = true;
        }

        /// <summary>
        /// The model's time is reset first, so clearing the selection leaves no stale choice. A
        /// chosen spot stores its start, while GetDataToScheduleCallback sends the spot's busiest
        /// slot.
        /// </summary>
        private void HoursPickerListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var control = sender as ListBox;
            this.Model.DateTimeToScheduleCallback = default(DateTime);
            if (control != null)
            {
                SpotItem spotItem = control.SelectedItem as SpotItem;
                if (spotItem != null)
                {
                    string timeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                    // Shows the spot as "start - end" in the current culture's short time pattern.
                    rescheduleTimeTextBlock.Text = spotItem.SpotTimeH.ToString(timeFormat) + " - " + spotItem.IntervalEnd.ToString(timeFormat);
                    updateLocalTimeTooltip();
                    this.Model.DateTimeToScheduleCallback = spotItem.SpotTimeH;
                }
            }
        }

        /// <summary>
        /// Shows the chosen spot in the agent's own zone only when a time is shown and the selected
        /// zone's rules differ from the local ones; a 10:00 to 10:15 spot at UTC+2 appears as 08:00
        /// to 08:15 for an agent in UTC. Otherwise the tooltips are set to empty.
        /// </summary>
        private void updateLocalTimeTooltip()
        {
            log.Debug("[.GMECallback.Reschedule.TZ.] updateLocalTimeTooltip...");
            string localTimeTooltip = "";
            if (rescheduleTimeTextBlock.Text != "")
            {
                if (TimeZoneInfo.Local.HasSameRules(this.Model.SelectedTimeZone) == false)
                { //We display it only if the selected TZ is different to the localTZ
                    System.Globalization.DateTimeFormatInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
                    String timeFormat = cultureInfo.ShortTimePattern;

                    // With no spot selected, the method returns here and leaves the tooltips and
                    // accessible name unchanged.
                    SpotItem selectedSpotItem = (SpotItem)HoursPickerListBox.SelectedItem;
                    if (selectedSpotItem == null)
                    {
                        log.Debug("[.GMECallback.Reschedule.TZ.] updateLocalTimeTooltip... No slot selected... no tooltip to display !");
                        return;
                    }

                    // we convert the hourSpot into the agentTZ
                    DateTime startSpotLocalDT = TimeZoneInfo.ConvertTime(selectedSpotItem.SpotTimeH, this.Model.SelectedTimeZone, TimeZoneInfo.Local);
                    String localDateFormatForTooltip = DateTimeToShortDateConverter.DateTimeToShortDateStr(startSpotLocalDT);
                    String startSpotLocalStr = startSpotLocalDT.ToString(timeFormat);

                    // we convert interval end into the agentTZ
                    DateTime endSpotLocalDT = TimeZoneInfo.ConvertTime(selectedSpotItem.IntervalEnd, this.Model.SelectedTimeZone, TimeZoneInfo.Local);
                    String endSpotLocalStr = endSpotLocalDT.ToString(timeFormat);

                    //Create the tooltip consequently
                    localTimeTooltip = String.Format(LanguageDictionary.Current.Translate<string>("GMECallback.RescheduleControl.ScheduleLocalDateTime", "Name"),
                                                    localDateFormatForTooltip, startSpotLocalStr, endSpotLocalStr);

                    log.Debug("[.GMECallback.Reschedule.TZ.] updateLocalTimeTooltip... localTimeTooltip = " + localTimeTooltip);
                }
                else
                {
                    log.Debug("[.GMECallback.Reschedule.TZ.] updateLocalTimeTooltip... ContactTZ same as Local TZ... no Tooltip needed to display corresponding Agent's time");
                }
            }
            // Both fields get the same tooltip, and the accessible name is rebuilt from the
            // current date and time texts.
            rescheduleDateTextBox.ToolTip = localTimeTooltip;
            rescheduleTimeTextBlock.ToolTip = localTimeTooltip;
            this.rescheduleDateTextBox.SetValue(System.Windows.Automation.AutomationProperties.NameProperty,
                                                String.Format(LanguageDictionary.Current.Translate<string>("GMECallback.RescheduleControl.ScheduleOnDate", "Name"), this.rescheduleDateTextBox.Text, this.rescheduleTimeTextBlock.Text));
        }

        /*
         * "availableSlotsDict" : {
                                    "2013-12-12T08:00:00.000Z" : 1,
                                    "2013-12-12T08:15:00.000Z" : 1,
                                    "2013-12-12T08:45:00.000Z" : 1,
                                    "2013-12-12T10:30:00.000Z" : 1,
                                    "2013-12-12T10:45:00.000Z" : 1,
                                    "2013-12-12T11:15:00.000Z" : 1,
                                    "2013-12-12T11:30:00.000Z" : 1,
                                    "2013-12-12T13:45:00.000Z" : 1,
                                    "2013-12-12T14:45:00.000Z" : 1,
                                    "2013-12-12T15:00:00.000Z" : 1
                                  },
         */
        private string ExecuteUrl(string urlRequestParameters, out string exceptionMessage)
        {
            // Returns the response body, or null when no base URL is configured, after publishing
            // an alert, or when the request fails, with the exception message in exceptionMessage.
            exceptionMessage = null;
            string baseURL = GMECallbackOptions.Default.GMECallbackGMSUrl;
            if (String.IsNullOrEmpty(baseURL))
            {
                // Alert user
                var ae = aggregator.GetEvent<AlertEvent>();
                var alert = new AlertError(NewCallbackViewAlertSection);
                alert.Id = "GMECallback.RescheduleControl.ErrorNoGMECallbackGMSUrl";
                alert.Target = "Text";
                alert.Parameters = new object[] { };
                ae.Publish(alert);
                return null;
            }
            else
            {
                // A trailing slash is added when missing, so the fixed path segments join
                // correctly.
                if (!baseURL.EndsWith("/"))
                {
                    baseURL += "/";
                }
                //finalize the URL with the urlRequestParameters
                baseURL += "selrebex/1/service/callback/";

                string URL = baseURL + urlRequestParameters;

                try
                {
                    log.Debug("[.GMECallback.Reschedule.] ExecuteUrl... request Url: " + URL);
                    //we use directly an HttpWebRequest to read content of the URL by opening a IO.Stream on the URL....
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(URL);
                    // A blocking GET; it runs on the worker thread started by QueryAvailability.
                    WebResponse res = req.GetResponse();
                    Stream data = res.GetResponseStream();
                    StreamReader reader = new StreamReader(data);
                    string responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    return responseFromServer;
                }
                catch (Exception resourceEx)
                {
                    exceptionMessage = resourceEx.Message;
                    log.Debug(String.Format("[.GMECallback.Reschedule.] ExecuteUrl... Exception occurred while contacting GMS: {0}", resourceEx.Message));
                }
            }

            return null;
        }

        //here we have a enough generic Queryavailability for the different service types (phone, email, chat)
        private void QueryAvailability()
        {
            // Validates the service name and the selected day, builds a UTC start and end for that
            // day, then fetches and parses the slots on a worker thread while the caller waits.
            log.Debug("[.GMECallback.Reschedule.] QueryAvailability... ");

            if (availableSlotsDict != null && availableSlotsDict.Count > 0)
            {
                log.Debug("[.GMECallback.Reschedule.] QueryAvailability... Clear previous slots... ");
                // Old slots are cleared first, so a request that fails or returns bad JSON shows
                // no slots instead of the previous day's.
                availableSlotsDict.Clear();
            }

            string callbackServiceNameParameter = callbackServiceName;
            // Without a service name no URL can be built; the user gets an error and the table is
            // reset.
            if (string.IsNullOrEmpty(callbackServiceNameParameter))
            {
                log.Error("QueryAvailability... serviceName is null or empty... no request possible... RETURN !!");
                // Alert user
                var ae = aggregator.GetEvent<AlertEvent>();
                var alert = new AlertError(NewCallbackViewAlertSection);
                alert.Id = "GMECallback.RescheduleControl.ErrorNoCallbackServiceName";
                alert.Target = "Text";
                alert.Parameters = new object[] { };
                ae.Publish(alert);
                //then UpdateTimeTable...
                UpdateTimeTable(null);
                return;
            }
            log.Debug("[.GMECallback.Reschedule.] QueryAvailability... serviceName  = " + callbackServiceNameParameter);

            // No day selected means nothing to query; the table is reset and the no-date flag
            // raised.
            if (selectedDateCalendar.SelectedDate == null) //no selectedDate ....
            {
                log.Debug("[.GMECallback.Reschedule.] QueryAvailability...  no selected date... RETURN !!");
                this.Model.NoDateSelected = true;
                this.Model.NoSlotsToDisplay = false;
                UpdateTimeTable(null);
                return;
            }

            this.Model.NoDateSelected = false;

            string availabilityStr = "";
            // The request path is the service name, then "/availability?", then the start and end
            // parameters.
            var urlRequestParameters = callbackServiceNameParameter + "/availability?";

            // Continue with proper processing
            DateTime selectedDate = selectedDateCalendar.SelectedDate.Value;
            // The query window is the selected day, midnight to midnight in the selected zone,
            // converted to UTC; for a zone at UTC+2 it starts at 22:00 UTC on the previous day.
            log.Debug("[.GMECallback.Reschedule.] QueryAvailability... selectedDate = " + selectedDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));

            // We convert launching to UTC...
            DateTime fromDate = TimeZoneInfo.ConvertTime(
                                    new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, 0, 0, 0),
                                    this.Model.SelectedTimeZone, TimeZoneInfo.Utc);
            log.Debug("[.GMECallback.Reschedule.] QueryAvailability... startDate(contactTZ converted into UTC) = " + fromDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));

            // A start already in the past is moved to the current UTC time, so no past slots are
            // requested.
            if (DateTime.Compare(fromDate, DateTime.UtcNow) < 0)
            {
                fromDate = DateTime.UtcNow;//by definition!! better than rest API nonsenze !!
                log.Debug("[.GMECallback.Reschedule.] QueryAvailability... startDate is before UTCNow... query from Now! : " + fromDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));
            }

            var start = fromDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

            // End Time
            // We convert launching to UTC...
            DateTime toDate = TimeZoneInfo.ConvertTime(
                                new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, 0, 0, 0).AddDays(1),
                                this.Model.SelectedTimeZone, TimeZoneInfo.Utc);
            log.Debug("[.GMECallback.Reschedule.] QueryAvailability... endDate(contactTZ converted into UTC) = " + toDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));

            // The end is the next midnight in the selected zone, in UTC. When even that is earlier
            // than the start, the whole day is past: a warning is shown and the table is reset.
            if (DateTime.Compare(toDate, fromDate) < 0)
            {
                log.Debug("[.GMECallback.Reschedule.] QueryAvailability... startDate is after endDate... NO QUERY!");
                // Alert user
                var ae = aggregator.GetEvent<AlertEvent>();
                var alert = new AlertWarning(NewCallbackViewAlertSection);
                alert.Id = "GMECallback.RescheduleControl.WarningSelectedDateIsInThePast";
                alert.Target = "Text";
                alert.Parameters = new object[] { };
                ae.Publish(alert);

                //self call to clean the callbackTable...
                UpdateTimeTable(null);
                return;
            }

            var end = toDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

            // Both bounds use the same UTC format with a trailing Z.
            urlRequestParameters += "start=" + start + "&end=" + end;

            log.Debug("[.GMECallback.Reschedule.] QueryAvailability... ExecuteUrl called with : " + urlRequestParameters);

            // now execute it synchrone, because QueryAvailability is called very often...
            string exceptionDetail = null;
            // The request and the JSON parsing run on a separate thread, but Join makes this
            // method wait until it ends. The lambda sets availabilityStr, exceptionDetail and
            // availableSlotsDict, which are read after Join.
            var ThreadExecuteUrlSync = new Thread(() =>
            {
                availabilityStr = ExecuteUrl(urlRequestParameters, out exceptionDetail);
                log.Debug("[.GMECallback.Reschedule.] QueryAvailability... ExecuteUrl out parameter exceptionDetail = " + exceptionDetail);

                // A non-empty body is parsed into the slot map; on a parse error the map stays
                // empty from the Clear above, the error text is kept, and the table shows no
                // slots.
                if (!String.IsNullOrEmpty(availabilityStr))
                {
                    log.Debug("[.GMECallback.Reschedule.] QueryAvailability... ExecuteUrl returns not null : " +  availabilityStr);
                    //****** Create a Javascript serializer object ***************
                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    // Translate JSON into a dictionary
                    try
                    {
                        // Replaces the dictionary object itself, so the update methods read the
                        // new map.
                        availableSlotsDict = serializer.Deserialize<Dictionary<string, object>>(availabilityStr);
                    }
                    catch (Exception jsonEx)
                    {
                        exceptionDetail = jsonEx.Message;
                        log.Debug("[.GMECallback.Reschedule.] QueryAvailability... response could not be read as a JSON object: " + jsonEx.Message);
                    }

                    log.Debug("##GME##[.GMECallback.Reschedule.]  QueryAvailability... calls UpdateTimeTable !!");
                    UpdateTimeTable(new DateTime?(selectedDate));
                 }
                 else
                 {
                     // A null result means no URL or a failed request and resets the table as if
                     // no day were chosen; an empty body is treated as a day with no free slots.
                     if (availabilityStr == null)
                     {
                         log.Debug("[.GMECallback.Reschedule.] QueryAvailability... ExecuteUrl returns null ");
                         UpdateTimeTable(null);
                     }
                     else
                     {
                         log.Debug("[.GMECallback.Reschedule.] QueryAvailability... ExecuteUrl returns empty string ");
                         UpdateTimeTable(new DateTime?(selectedDate));
                     }
                 }
            });
            ThreadExecuteUrlSync.Start();
            // The calling thread waits here, so the checks below see the worker's final values.
            ThreadExecuteUrlSync.Join();

            // An error from the network or from parsing reaches the user as one alert carrying the
            // message.
            if (!String.IsNullOrEmpty(exceptionDetail))
            {
                log.Debug("[.GMECallback.Reschedule.] QueryAvailability... after ExecuteUrl exceptionDetail != null, so send an event to display an error! ");
                // Alert user
                var ae = aggregator.GetEvent<AlertEvent>();
                var alert = new AlertError(NewCallbackViewAlertSection);
                alert.Id = "GMECallback.RescheduleControl.ErrorAvailabilityRequestException";
                alert.Target = "Text";
                alert.Parameters = new object[] { exceptionDetail };
                ae.Publish(alert);
            }
         
        }

        #endregion GME callback based on the Advanced Scheduling Solution (ASS)

        /// <summary>
        /// Switches the model into new-number mode when the special label is chosen, then stores
        /// any string value as the selected number.
        /// </summary>
        private void phonesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var control = sender as ComboBox;
            if (control == null)
            {
                return;
            }

            // The cast makes this a reference comparison, so it matches only when the combo's
            // value is the same string object as ADD_NEW_NUMBER_LABEL.
            if (control.SelectedValue == (object)ADD_NEW_NUMBER_LABEL)
            {
                this.Model.AddNewNumber = true;
                // Set focus on the new number textbox
                if (control.Items != null && control.Items.Count > 2)
                {
                    // Focus moves to the new-number box only when the combo has more than two
                    // items.
                    SetFocusToControl(newPhoneNumberTextBox);
                }
            }
            else
            {
                this.Model.AddNewNumber = false;
            }

            var phoneNumber = control.SelectedValue as string;
            if (phoneNumber != null)
            {
                this.Model.SelectedPhoneNumber = phoneNumber;
            }
        }

        /// <summary>
        /// The watermark is re-evaluated only when the editor reports at least one change.
        /// </summary>
        private void callbackInstructionsRichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.Changes.Count > 0)
            {
                UpdateInstructionsWatermarkVisibility();
            }
        }

        /// <summary>
        /// The watermark shows over an empty editor; Hidden, not Collapsed, keeps its layout space
        /// when text is present.
        /// </summary>
        private void UpdateInstructionsWatermarkVisibility()
        {
            var callbackInstructions = callbackInstructionsRichTextBox.GetText(true);
            if (String.IsNullOrEmpty(callbackInstructions))
            {
                callbackInstructionsWatermark.Visibility = callbackInstructionsWatermark.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                callbackInstructionsWatermark.Visibility = callbackInstructionsWatermark.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Climbs from the child through visual parents, falling back to the logical parent when
        /// there is no visual one, and returns the first ancestor of type T, or null at the root.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //otherwise try the logical parent
            if (parentObject == null)
            {
                // Used when an element is not in a visual tree, for example before it is
                // displayed.
                var childElement = child as FrameworkElement;
                if (childElement != null)
                    parentObject = childElement.Parent;
            }

            //we've reached the end of the tree
            if (parentObject == null)
                return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            // The recursion ends at the first matching ancestor or when no parent is left.
            if (parent != null)
                return parent;
            else
                return FindParent<T>(parentObject);
        }

        private void ProcessClose()
        {
            // Closes the hosting container window; when the view has no such ancestor, nothing
            // happens.
            var newCallbackContainer = FindParent<NewCallbackContainerView>(this);
            if (newCallbackContainer != null)
            {
                newCallbackContainer.Close();
            }
        }

        private void SetFocusToControl(Control ctl)
        {
            if (ctl == null)
            {
                return;
            }

            // Sets both logical focus and keyboard focus, so the control receives key input at
            // once.
            ctl.Focus();
            Keyboard.Focus(ctl);
        }

    }
}
