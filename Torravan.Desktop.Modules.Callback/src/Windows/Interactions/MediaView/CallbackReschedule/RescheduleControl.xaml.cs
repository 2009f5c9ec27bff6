/*
 * Provides a WPF popup control for rescheduling a callback. It keeps a from/till time window and a
 * phone choice in dependency properties, in step with a date text box, a calendar and two time
 * pickers. Input from the text box, calendar or from-time picker goes through SetCurrentDateTime,
 * which rebuilds SelectedFromDateTime and SelectedTillDateTime from that control's value. The
 * property-changed callbacks then push values back into the controls and recompute contactTzi, the
 * blackout dates and the local-time tooltip. The phone list is rebuilt from PhonesSource,
 * optionally followed by a separator and the add-new label; picking the label switches
 * AddPhoneAsNewNumber on. PopupOpened and RescheduleInProgress report popup and check box state to
 * the host.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using Tomers.WPF.Localization;
using System.Globalization;


namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule
{
    /// <summary>
    /// Interaction logic for RescheduleControl.xaml
    /// </summary>
    public partial class RescheduleControl : UserControl, IDisposable
    {
        /// <summary>
        /// Signature used to re-queue SetCurrentDateTime on the application dispatcher when it is
        /// called from another thread.
        /// </summary>
        private delegate void SetCurrentDateTimeDelegate(object sender);
        /// <summary>
        /// Translated once when the type is initialised, with a fixed English fallback when the
        /// lookup returns null. The same string instance is appended to PhonesSourceOrNewPhone, so
        /// it can be matched both by value and by reference.
        /// </summary>
        public static string ADD_NEW_NUMBER_LABEL = LanguageDictionary.Current.Translate<string>("Callback.RescheduleControl.AddNewNumber", "Content") ?? "New Phone Number...";

        /// <summary>
        /// Raised with true when the popup opens and false when it closes; nothing is raised when
        /// no handler is attached.
        /// </summary>
        public event Action<bool> PopupOpened;
        /// <summary>
        /// Carries the scheduled check box state, with an indeterminate (null) state reported as
        /// false.
        /// </summary>
        public event Action<bool> RescheduleInProgress;
        public static readonly DependencyProperty RescheduledProperty = DependencyProperty.Register("Rescheduled", typeof(bool), typeof(RescheduleControl), new UIPropertyMetadata(false));
        public bool Rescheduled
        {
            get { return (bool)GetValue(RescheduledProperty); }
            set
            {
                SetValue(RescheduledProperty, value);
            }
        }

        /// <summary>
        /// Resolved from the container when each instance is constructed, so the container must be
        /// ready before the control is created.
        /// </summary>
        private ILogger log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("RescheduleControl");
        /// <summary>
        /// Time zone of the contact. It starts as the local zone and is recomputed from
        /// ContactTimeShift and SelectedFromDateTime. The blackout range, the text box past-date
        /// check and the tooltip all read it, so they follow the last recomputation.
        /// </summary>
        public TimeZoneInfo contactTzi = TimeZoneInfo.Local;
        /// <summary>
        /// Set to true only while a change callback is writing the new value into the child
        /// controls, and reset afterwards.
        /// </summary>
        bool isFromDateTimeBeingUpdated = false;
        bool isTillDateTimeBeingUpdated = false;
        /// <summary>
        /// Calendar date captured on mouse down, compared with SelectedFromDateTime on the matching
        /// mouse up.
        /// </summary>
        public DateTime interimSelectedDate = new DateTime();
        /// <summary>
        /// Set on every date text change. While false, SetCurrentDateTime ignores text box input,
        /// so unparsable text never reaches the properties.
        /// </summary>
        public bool DateTextBoxIsValidFormat = true;
        /// <summary>
        /// True only when the typed date falls after yesterday in the contact's time zone; it does
        /// not gate SetCurrentDateTime.
        /// </summary>
        public bool DateIsValid = true;

        //----------------------------------------------------------------|   SelectedFromDateTime
        public static readonly DependencyProperty SelectedFromDateTimeProperty
                     = System.Windows.DependencyProperty.Register("SelectedFromDateTime", typeof(DateTime), typeof(RescheduleControl), new UIPropertyMetadata(onSelectedFromDateTimeChanged));
        public DateTime SelectedFromDateTime
        {
            get { return (DateTime)GetValue(SelectedFromDateTimeProperty); }
            set { SetValue(SelectedFromDateTimeProperty, value); }
        }
        /// <summary>
        /// Pushes a new from value into the text box, the calendar and the from-time picker. This
        /// is skipped while any of them is still null, for example before InitializeComponent has
        /// created them. The contact zone is recomputed because GetTimeZoneInfo takes the date as
        /// well as the shift, and the tooltip is refreshed afterwards.
        /// </summary>
        private static void onSelectedFromDateTimeChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var rescheduleControl = source as RescheduleControl;
            if (rescheduleControl != null)
            {
                rescheduleControl.isFromDateTimeBeingUpdated = true;
                if (rescheduleControl.rescheduleDateTextBox != null && rescheduleControl.selectedDateCalendar != null && rescheduleControl.rescheduleFromTimePicker != null)
                {
                    // An empty short-date string leaves the text box as it is rather than blanking
                    // it.
                    string newDateStr = DateTimeToShortDateConverter.DateTimeToShortDateStr(rescheduleControl.SelectedFromDateTime);
                    if (!string.IsNullOrEmpty(newDateStr))
                        rescheduleControl.SetRescheduleDateTextBoxText(newDateStr);
                    
                    rescheduleControl.selectedDateCalendar.SelectedDate = rescheduleControl.SelectedFromDateTime;
                    rescheduleControl.rescheduleFromTimePicker.SelectedTime = rescheduleControl.SelectedFromDateTime.TimeOfDay;
                    rescheduleControl.contactTzi =  CallbackHelper.GetTimeZoneInfo(rescheduleControl.ContactTimeShift, rescheduleControl.SelectedFromDateTime);
                    rescheduleControl.updateLocalTimeTooltip();
                }
                rescheduleControl.isFromDateTimeBeingUpdated = false;
            }
        }

        //----------------------------------------------------------------|   SelectedTillDateTime
        public static readonly DependencyProperty SelectedTillDateTimeProperty
                     = System.Windows.DependencyProperty.Register("SelectedTillDateTime", typeof(DateTime), typeof(RescheduleControl), new UIPropertyMetadata(onSelectedTillDateTimeChanged));
        public DateTime SelectedTillDateTime
        {
            get { return (DateTime)GetValue(SelectedTillDateTimeProperty); }
            set { SetValue(SelectedTillDateTimeProperty, value); }
        }
        /// <summary>
        /// Only the time of day reaches the till picker; the date part of SelectedTillDateTime has
        /// no control of its own.
        /// </summary>
        private static void onSelectedTillDateTimeChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var rescheduleControl = source as RescheduleControl;
            if (rescheduleControl != null)
            {
                rescheduleControl.isTillDateTimeBeingUpdated = true;
                if (rescheduleControl.rescheduleTillTimePicker != null)
                {
                    rescheduleControl.rescheduleTillTimePicker.SelectedTime = rescheduleControl.SelectedTillDateTime.TimeOfDay;

                    rescheduleControl.updateLocalTimeTooltip();
                }
                rescheduleControl.isTillDateTimeBeingUpdated = false;
            }
        }

        //----------------------------------------------------------------|   PhonesSource
        public static readonly DependencyProperty PhonesSourceProperty
                     = System.Windows.DependencyProperty.Register("PhonesSource", typeof(ObservableCollection<string>), typeof(RescheduleControl), new UIPropertyMetadata(onPhonesSourceChanged));
        public ObservableCollection<string> PhonesSource
        {
            get { return (ObservableCollection<string>)GetValue(PhonesSourceProperty); }
            set
            {
                SetValue(PhonesSourceProperty, value);
            }
        }
        /// <summary>
        /// Any new phone list rebuilds the combined list at once, including the separator and the
        /// add-new entry when enabled.
        /// </summary>
        private static void onPhonesSourceChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var rescheduleControl = source as RescheduleControl;
            if (rescheduleControl != null)
            {
                rescheduleControl.UpdatePhonesSourceOrNewPhone();
            }
        }


        //----------------------------------------------------------------|   PhonesSourceOrNewPhone
        public static readonly DependencyProperty PhonesSourceOrNewPhoneProperty
                     = System.Windows.DependencyProperty.Register("PhonesSourceOrNewPhone", typeof(ObservableCollection<object>), typeof(RescheduleControl), new UIPropertyMetadata());
        /// <summary>
        /// No change callback: this list is filled only by UpdatePhonesSourceOrNewPhone and is
        /// bound as the combo box items.
        /// </summary>
        public ObservableCollection<object> PhonesSourceOrNewPhone
        {
            get { return (ObservableCollection<object>)GetValue(PhonesSourceOrNewPhoneProperty); }
            set
            {
                SetValue(PhonesSourceOrNewPhoneProperty, value);
            }
        }

        //----------------------------------------------------------------|   SavedSelectedPhoneValue
        public static readonly DependencyProperty SavedSelectedPhoneValueProperty
                     = System.Windows.DependencyProperty.Register("SavedSelectedPhoneValue", typeof(string), typeof(RescheduleControl), new UIPropertyMetadata(onSavedSelectedPhoneValueChanged));
        public string SavedSelectedPhoneValue
        {
            get { return (string)GetValue(SavedSelectedPhoneValueProperty); }
            set
            {
                SetValue(SavedSelectedPhoneValueProperty, value);
            }
        }
        /// <summary>
        /// Restores a saved phone selection into the combo box and brings AddPhoneAsNewNumber in
        /// line with it: true for the add-new label, false for anything else. A null value changes
        /// nothing. AddPhoneAsNewNumber is written only when it differs, to avoid a redundant
        /// property change.
        /// </summary>
        private static void onSavedSelectedPhoneValueChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var rescheduleControl = source as RescheduleControl;
            if (rescheduleControl != null)
            {
                if (rescheduleControl.SavedSelectedPhoneValue != null)
                {
                    rescheduleControl.phonesComboBox.SelectedValue = rescheduleControl.SavedSelectedPhoneValue;

                    if (rescheduleControl.SavedSelectedPhoneValue == RescheduleControl.ADD_NEW_NUMBER_LABEL)
                    {
                        if (!rescheduleControl.AddPhoneAsNewNumber)
                        {
                            rescheduleControl.AddPhoneAsNewNumber = true;
                        }
                    }
                    else if (rescheduleControl.AddPhoneAsNewNumber)
                    {
                        rescheduleControl.AddPhoneAsNewNumber = false;
                    }
                }
            }
        }


        //----------------------------------------------------------------|   SelectedPhoneValue
        public static readonly DependencyProperty SelectedPhoneValueProperty
                     = System.Windows.DependencyProperty.Register("SelectedPhoneValue", typeof(string), typeof(RescheduleControl), new UIPropertyMetadata());
        /// <summary>
        /// Written by the combo box selection handler only when the selected item is a string, so
        /// the separator item is never stored here. It is reapplied after each list rebuild.
        /// </summary>
        public string SelectedPhoneValue
        {
            get { return (string)GetValue(SelectedPhoneValueProperty); }
            set
            {
                SetValue(SelectedPhoneValueProperty, value);
            }
        }


        //----------------------------------------------------------------|   IsNewNumberEnabled
        public static readonly DependencyProperty IsNewNumberEnabledProperty
                     = System.Windows.DependencyProperty.Register("IsNewNumberEnabled", typeof(bool), typeof(RescheduleControl), new UIPropertyMetadata());
        /// <summary>
        /// Read only while the phone list is rebuilt. Changing it later has no effect until
        /// PhonesSource changes or UpdatePhonesSourceOrNewPhone is called again.
        /// </summary>
        public bool IsNewNumberEnabled
        {
            get { return (bool)GetValue(IsNewNumberEnabledProperty); }
            set
            {
                SetValue(IsNewNumberEnabledProperty, value);
            }
        }


        //----------------------------------------------------------------|   ContactTimeShift
        public static readonly DependencyProperty ContactTimeShiftProperty
                     = System.Windows.DependencyProperty.Register("ContactTimeShift", typeof(int), typeof(RescheduleControl), new UIPropertyMetadata(onContactTimeShiftChanged));
        public int ContactTimeShift
        {
            get { return (int)GetValue(ContactTimeShiftProperty); }
            set
            {
                SetValue(ContactTimeShiftProperty, value);
            }
        }
        /// <summary>
        /// A new time shift recomputes the contact zone for the current from date, then rebuilds
        /// the calendar blackout range and the tooltip. The blackout update must follow the zone
        /// update because it reads contactTzi.
        /// </summary>
        private static void onContactTimeShiftChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var rescheduleControl = source as RescheduleControl;
            if (rescheduleControl != null)
            {
                DateTime contactDate = rescheduleControl.SelectedFromDateTime;
                rescheduleControl.contactTzi = CallbackHelper.GetTimeZoneInfo(rescheduleControl.ContactTimeShift, rescheduleControl.SelectedFromDateTime);
                rescheduleControl.updateCalendarBlackOutDates();

                rescheduleControl.updateLocalTimeTooltip();
            }
        }


        //----------------------------------------------------------------|   NewPhoneNumber
        public static readonly DependencyProperty NewPhoneNumberProperty
                     = System.Windows.DependencyProperty.Register("NewPhoneNumber", typeof(string), typeof(RescheduleControl), new UIPropertyMetadata());
        public string NewPhoneNumber
        {
            get { return (string)GetValue(NewPhoneNumberProperty); }
            set
            {
                SetValue(NewPhoneNumberProperty, value);
            }
        }

        //----------------------------------------------------------------|   SavedNewPhoneNumber
        public static readonly DependencyProperty SavedNewPhoneNumberProperty
                     = System.Windows.DependencyProperty.Register("SavedNewPhoneNumber", typeof(string), typeof(RescheduleControl), new UIPropertyMetadata(onSavedNewPhoneNumberChanged));
        public string SavedNewPhoneNumber
        {
            get { return (string)GetValue(SavedNewPhoneNumberProperty); }
            set
            {
                SetValue(SavedNewPhoneNumberProperty, value);
            }
        }
        /// <summary>
        /// Copies a saved new number into the text box; a null value leaves the box text unchanged.
        /// </summary>
        private static void onSavedNewPhoneNumberChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var rescheduleControl = source as RescheduleControl;
            if (rescheduleControl != null)
            {
                if (rescheduleControl.SavedNewPhoneNumber != null)
                {
                    rescheduleControl.newPhoneNumberTextBox.Text = rescheduleControl.SavedNewPhoneNumber;
                }
            }
        }

        //----------------------------------------------------------------|   AddPhoneAsNewNumber
        public static readonly DependencyProperty AddPhoneAsNewNumberProperty
                     = System.Windows.DependencyProperty.Register("AddPhoneAsNewNumber", typeof(bool), typeof(RescheduleControl), new UIPropertyMetadata(false));
        /// <summary>
        /// True while the add-new label is selected; set from both the saved-selection callback and
        /// the combo box handler.
        /// </summary>
        public bool AddPhoneAsNewNumber
        {
            get { return (bool)GetValue(AddPhoneAsNewNumberProperty); }
            set
            {
                SetValue(AddPhoneAsNewNumberProperty, value);
            }
        }

        #region constructor

        /// <summary>
        /// All named child controls used by the callbacks exist only after InitializeComponent has
        /// run.
        /// </summary>
        public RescheduleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes a TimeSpan into the given property after dropping the day part and clamping
        /// negative components to zero. For example, 1 day 02:30:00 becomes 02:30:00, and -01:30:00
        /// (hours -1, minutes -30) becomes 00:00:00.
        /// </summary>
        private void SetDate(DependencyProperty dependencyProperty, TimeSpan value)
        {
            int h = value.Hours < 0 ? 0 : value.Hours;
            int m = value.Minutes < 0 ? 0 : value.Minutes;
            int s = value.Seconds < 0 ? 0 : value.Seconds;

            TimeSpan timespan = new TimeSpan(h, m, s);
            this.SetValue(dependencyProperty, timespan);
        }

        // need template in order to get timepicker
        public override void OnApplyTemplate()
        {
            // Binds the from-time picker's minimum and maximum to the time of day of MinDate and
            // MaxDate, resolved by path on this control.
            base.OnApplyTemplate();
            Binding newMinDateBinding = new Binding("MinDate.TimeOfDay");
            newMinDateBinding.Source = this;
            rescheduleFromTimePicker.SetBinding(TimePicker.MinTimeProperty, newMinDateBinding);

            Binding newMaxDateBinding = new Binding("MaxDate.TimeOfDay");
            newMaxDateBinding.Source = this;
            rescheduleFromTimePicker.SetBinding(TimePicker.MaxTimeProperty, newMaxDateBinding);
        }

        #endregion

        /// <summary>
        /// Rebuilds the combo box items: every phone, then, when IsNewNumberEnabled, a separator
        /// and the add-new label. For example, two phones with the option on give four items. The
        /// existing collection is cleared rather than replaced when it already exists, so a binding
        /// to it keeps working. Nothing happens while PhonesSource is null.
        /// </summary>
        public void UpdatePhonesSourceOrNewPhone()
        {
            if (PhonesSource == null)
                return;

            if (PhonesSourceOrNewPhone == null)
                PhonesSourceOrNewPhone = new ObservableCollection<object>();
            else
                PhonesSourceOrNewPhone.Clear();

            foreach (var item in PhonesSource)
                PhonesSourceOrNewPhone.Add(item);

            if (IsNewNumberEnabled)
            {
                // A disabled, one-pixel, gray ComboBoxItem serves as a divider. It is not a
                // string, so selecting it never updates SelectedPhoneValue.
                var seperator = new ComboBoxItem();
                seperator.IsEnabled = false;
                seperator.Height = 1;
                seperator.Margin = new Thickness(0, 2, 0, 2);
                seperator.Background = Brushes.LightGray;
                PhonesSourceOrNewPhone.Add(seperator);

                PhonesSourceOrNewPhone.Add(ADD_NEW_NUMBER_LABEL);
            }

            // Clearing the list drops the combo box selection, so the last stored value is
            // selected again.
            if (SelectedPhoneValue != null)
                phonesComboBox.SelectedValue = SelectedPhoneValue;
        }

        /// <summary>
        /// Returns the typed new number, or an empty string when the text box has not been created.
        /// </summary>
        public string GetNewNumberToAdd()
        {
            if (newPhoneNumberTextBox != null)
            {
                return newPhoneNumberTextBox.Text;
            }

            return "";
        }

        /// <summary>
        /// Returns the selected item as text, which is the label itself when the add-new entry is
        /// selected, or null when nothing is selected.
        /// </summary>
        public string GetSelectedPhoneNumber()
        {
            if (phonesComboBox != null && phonesComboBox.SelectedValue != null)
                return phonesComboBox.SelectedValue.ToString();

            return null;
        }

        #region Misc
        /// <summary>
        /// Treats a till time at or before the from time as the next day and stores the result. For
        /// example, from 22:00 and till 02:00 on the same date gives till 02:00 the following day;
        /// equal times also add a day. Only times of day are compared, so every call made while the
        /// condition still holds adds one more day.
        /// </summary>
        public DateTime GetSelectedTillDateTime()
        {
            DateTime fromTime = SelectedFromDateTime;
            if (fromTime.TimeOfDay >= SelectedTillDateTime.TimeOfDay)
                SelectedTillDateTime = SelectedTillDateTime.AddDays(1);
            return SelectedTillDateTime;
        }

        /// <summary>
        /// Rebuilds the from/till values from whichever control raised the change, chosen by the
        /// sender's type. Off the UI thread, the call is queued at Send priority with the same
        /// sender and returns at once.
        /// </summary>
        private void SetCurrentDateTime(object sender)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new SetCurrentDateTimeDelegate(SetCurrentDateTime), sender);
                    return;
                }
            }

            DateTime dtFrom = SelectedFromDateTime;

            // Keeps the from date and takes hour and minute from the picker, with seconds set to
            // zero; the calendar gets the same value. For example, from 09:15 on day D plus a
            // picked 14:30 gives 14:30:00 on day D.
            if (sender is TimePicker)
            {
                if (rescheduleFromTimePicker != null)
                {
                    selectedDateCalendar.SelectedDate = SelectedFromDateTime = new DateTime(dtFrom.Year, dtFrom.Month, dtFrom.Day, rescheduleFromTimePicker.SelectedHour, rescheduleFromTimePicker.SelectedMinute, 0);
                }

                if (selectedTimeClock != null)
                {
                    selectedTimeClock.Hour = SelectedFromDateTime.Hour;
                    selectedTimeClock.Minute = SelectedFromDateTime.Minute;
                }
            }

            // Only a calendar date that differs from the current from value is applied. Both from
            // and till move onto that date and keep their times of day, so the window keeps its
            // length.
            if (sender is System.Windows.Controls.Calendar && selectedDateCalendar.SelectedDate != SelectedFromDateTime)
            {
                DateTime currDate = (DateTime)selectedDateCalendar.SelectedDate;
                SelectedFromDateTime = new DateTime(currDate.Year, currDate.Month, currDate.Day, SelectedFromDateTime.Hour, SelectedFromDateTime.Minute, SelectedFromDateTime.Second);
                SelectedTillDateTime = new DateTime(currDate.Year, currDate.Month, currDate.Day, SelectedTillDateTime.Hour, SelectedTillDateTime.Minute, SelectedTillDateTime.Second);

                selectedDateCalendar.SelectedDate = SelectedFromDateTime;
                string dateOnlyStr = DateTimeToShortDateConverter.DateTimeToShortDateStr(SelectedFromDateTime);

                // The text box is rewritten only when its text differs, which avoids a needless
                // TextChanged round trip.
                if (!string.IsNullOrEmpty(dateOnlyStr) && rescheduleDateTextBox.Text != dateOnlyStr)
                    SetRescheduleDateTextBoxText(dateOnlyStr);
            }

            // Text box input is applied only when the last text change parsed. DateTime.Parse uses
            // the current culture, so the accepted formats follow the user's locale.
            if (sender is TextBox && DateTextBoxIsValidFormat)
            {
                string textBoxStr = rescheduleDateTextBox.Text;
                try
                {
                    DateTime currDate = DateTime.Parse(textBoxStr);
                    SelectedFromDateTime = new DateTime(currDate.Year, currDate.Month, currDate.Day, SelectedFromDateTime.Hour, SelectedFromDateTime.Minute, SelectedFromDateTime.Second);
                    SelectedTillDateTime = new DateTime(currDate.Year, currDate.Month, currDate.Day, SelectedTillDateTime.Hour, SelectedTillDateTime.Minute, SelectedTillDateTime.Second);

                    selectedDateCalendar.SelectedDate = SelectedFromDateTime;
                    // The calendar view scrolls to the typed date only while keyboard focus is in
                    // a text box, that is, while the user is typing.
                    UIElement focusedElement = Keyboard.FocusedElement as UIElement;
                    if (focusedElement is TextBox)
                        selectedDateCalendar.DisplayDate = SelectedFromDateTime;
                }
                catch (FormatException ex)
                {
                    log.Error("SetCurrentDateTime '" + textBoxStr + "', Exception", ex);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    log.Debug("Calendar.SelectedDate '" + textBoxStr + "'... so set it to NULL, Exception", ex);
                    selectedDateCalendar.SelectedDate = null;
                }
            }
        }

        /// <summary>
        /// Marks the mouse up as handled when the date under the press differs from
        /// SelectedFromDateTime, so the release goes no further up the route.
        /// </summary>
        private void CalendarDayButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (interimSelectedDate != SelectedFromDateTime)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Records the calendar's date at press time for the check in
        /// CalendarDayButton_PreviewMouseUp.
        /// </summary>
        private void CalendarDayButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (selectedDateCalendar.SelectedDate != null)
                interimSelectedDate = (DateTime)selectedDateCalendar.SelectedDate;
        }

        /// <summary>
        /// Compares the new date with the box text in normalised short-date form and writes only
        /// when they differ. A date already shown in another accepted format is therefore left as
        /// typed. Text that does not parse counts as different and is replaced.
        /// </summary>
        private void SetRescheduleDateTextBoxText(string newDateStr)
        {
            string textBoxStr = "";
            if (!string.IsNullOrEmpty(rescheduleDateTextBox.Text))
            {
                try
                {
                    DateTime currDate = DateTime.Parse(rescheduleDateTextBox.Text);
                    textBoxStr = DateTimeToShortDateConverter.DateTimeToShortDateStr(currDate);
                }
                catch (Exception)
                {
                }
            }
            if (!string.IsNullOrEmpty(newDateStr) && textBoxStr != newDateStr)
                rescheduleDateTextBox.Text = newDateStr;
        }

        /// <summary>
        /// Sets both logical and keyboard focus, so the control takes keystrokes even inside the
        /// popup's focus scope.
        /// </summary>
        private void SetFocusToControl(Control ctl)
        {
            ctl.Focus();
            Keyboard.Focus(ctl);

            return;
        }


        #endregion

        #region Publish functions
        /// <summary>
        /// Returns a constant zero whatever the selection.
        /// </summary>
        public int GetSelectedFromValue()
        {
            return 0;
        }

        /// <summary>
        /// Returns a constant zero whatever the selection.
        /// </summary>
        public int GetSelectedUntilValue()
        {
            return 0;
        }

        #endregion

        #region TimeShifts handling

        /// <summary>
        /// Black out past dates in the selected date Calendar.
        /// Only future dates should be active
        /// </summary>
        private void updateCalendarBlackOutDates()
        {
            // Clears the blackout dates and blacks out everything from the earliest representable
            // date up to this moment yesterday in the contact's zone. A selected date on or before
            // that moment is cleared first, because the WPF Calendar rejects a blackout range that
            // contains its selected date. Any failure here, including the zone conversion, is
            // caught and only logged.
            try
            {
                if (selectedDateCalendar.BlackoutDates != null)
                {
                    selectedDateCalendar.BlackoutDates.Clear();

                    DateTime baseTime = System.TimeZoneInfo.ConvertTime(new DateTime(), System.TimeZoneInfo.Utc, contactTzi);
                    DateTime yesterday = System.TimeZoneInfo.ConvertTime(DateTime.UtcNow.AddDays(-1), System.TimeZoneInfo.Utc, contactTzi);

                    if (selectedDateCalendar.SelectedDate != null && selectedDateCalendar.SelectedDate.Value.CompareTo(yesterday) <= 0)
                    {
                        log.Debug("[.Callback.Reschedule.TZ.] updateCalendarBlackOutDates... selected date earlier than yesterday... reset it to null " + yesterday);
                        selectedDateCalendar.SelectedDate = null;
                    }

                    // Black Out until yesterday.
                    selectedDateCalendar.BlackoutDates.Add(new System.Windows.Controls.CalendarDateRange(baseTime, yesterday));
                    log.Debug("[.Callback.Reschedule.TZ.] updateCalendarBlackOutDates... change Calendar.BlackoutDates until yesterday : " + yesterday);
                }
            }
            catch (Exception E)
            {
                log.Debug("[.Callback.Reschedule.TZ.] updateCalendarBlackOutDates... can't change TZ of selected date Calendar!! " + E);
            }
        }

        /// <summary>
        /// Shows the window converted to the user's local time as a tooltip on the date box and
        /// both pickers. When the local zone has the same rules as the contact's, the tooltip is
        /// set to null, which removes it. For example, with the contact three hours ahead, 14:00 to
        /// 15:00 appears as 11:00 to 12:00. The format receives date, from and until as arguments
        /// 0, 1 and 2.
        /// </summary>
        private void updateLocalTimeTooltip()
        {
            string tp = null;
            if (!TimeZoneInfo.Local.HasSameRules(contactTzi))
            {
                DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
                string timeFormat = dtfi.ShortTimePattern;

                DateTime dtFrom = TimeZoneInfo.ConvertTime(SelectedFromDateTime, contactTzi, TimeZoneInfo.Local);
                string localDateStr = DateTimeToShortDateConverter.DateTimeToShortDateStr(dtFrom);
                string localFromStr = dtFrom.ToString(timeFormat);
                DateTime dtTill = TimeZoneInfo.ConvertTime(SelectedTillDateTime, contactTzi, TimeZoneInfo.Local);
                string localUntilStr = dtTill.ToString(timeFormat);

                tp = String.Format(LanguageDictionary.Current.Translate<string>("Callback.RescheduleControl.ScheduleLocalDateTime", "Name"),  localDateStr, localFromStr, localUntilStr);
            }

            rescheduleDateTextBox.ToolTip = tp;
            rescheduleFromTimePicker.ToolTip = tp;
            rescheduleTillTimePicker.ToolTip = tp;
        }
        #endregion

        #region Popup handlers
        /// <summary>
        /// Opening the popup makes it a focus scope and moves keyboard focus to the scheduled check
        /// box, so keys go to the popup content.
        /// </summary>
        private void rescheduleToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            reschedulePopup.IsOpen = true;

            FocusManager.SetIsFocusScope(reschedulePopup, true);
            schreduledCheckBox.Focus();
            Keyboard.Focus(schreduledCheckBox);

        }

        // Called when the popup window opens up
        private void reschedulePopup_Opened(object sender, EventArgs e)
        {
            if (PopupOpened != null)
            {
                PopupOpened(true); 
            }

        }

        // Called when the popup window closes
        private void reschedulePopup_Closed(object sender, EventArgs e)
        {
            if (PopupOpened != null)
            {
                PopupOpened(false);
            }
        }

        private void reschedulePopup_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Escape is caught in the preview phase so the popup closes before any child control
        /// handles the key.
        /// </summary>
        private void reschedulePopup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                reschedulePopup.IsOpen = false;
        }

        private void reschedulePopup_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // so we absorb events and don't allow Popup to close on MouseUp
            e.Handled = true;
        }

        /// <summary>
        /// Forwards the check box state only when a handler is attached.
        /// </summary>
        private void schreduledCheckBox_SwitchChecked(object sender, RoutedEventArgs e)
        {
            if (RescheduleInProgress != null)
            {
                var checkBoxChecked = schreduledCheckBox.IsChecked;
                if (checkBoxChecked ?? false)
                    RescheduleInProgress(true);
                else
                    RescheduleInProgress(false);
            }
        }

        /// <summary>
        /// Closing the popup raises reschedulePopup_Closed, which reports false through
        /// PopupOpened.
        /// </summary>
        private void buttonCloseReschedulePopup_Click(object sender, RoutedEventArgs e)
        {
            reschedulePopup.IsOpen = false;
        }
        #endregion


        #region Calendar events handlers

        /// <summary>
        /// The calendar can keep mouse capture after a day is picked, so the next click elsewhere
        /// would still go to it. Releasing capture and raising Click on the element under the
        /// pointer lets that click take effect.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);

            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
                FrameworkElement source = e.OriginalSource as FrameworkElement;
                if (source != null)
                    source.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        /// <summary>
        /// Selection changes to no date, such as the reset done by updateCalendarBlackOutDates, are
        /// ignored.
        /// </summary>
        private void selectedDateCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (selectedDateCalendar.SelectedDate.HasValue)
            {
                SetCurrentDateTime(sender);
            }
        }

        #endregion


        #region Text box events handlers

        /// <summary>
        /// Validates each text change. A parsable date after yesterday's date in the contact's zone
        /// keeps the default background; anything else turns it light coral. For example, if it is
        /// day D for the contact, D-1 shows red and D shows normal. The flags are stored before
        /// SetCurrentDateTime runs because it reads DateTextBoxIsValidFormat. A parsable past date
        /// is still applied to the properties.
        /// </summary>
        private void rescheduleDateTextBox_TextChanged(object sender, TextChangedEventArgs args)
        {
            bool dateValid = false;
            bool dateInFuture = false;
            string textBoxStr = rescheduleDateTextBox.Text;

            try
            {
                DateTime currDate = DateTime.Parse(textBoxStr);
                log.Debug("rescheduleDateTextBox_TextChanged... date text box has a valid date format");

                dateValid = true;
                DateTime yesterday = System.TimeZoneInfo.ConvertTime(DateTime.UtcNow.AddDays(-1), System.TimeZoneInfo.Utc, contactTzi);
                if (currDate.Date.CompareTo(yesterday.Date) > 0)
                {
                    dateInFuture = true;
                }
            }
            catch (Exception ex)
            {
                // The null check covers a text change raised before the logger is in place.
                if (log != null)
                    log.Error("RescheduleDateTextBoxTextChanged '" + textBoxStr + "', Exception", ex);
            }

            if (dateValid && dateInFuture!=false)
            {
                rescheduleDateTextBox.ClearValue(Control.BackgroundProperty);
            }
            else
            {
                rescheduleDateTextBox.Background = Brushes.LightCoral;
            }

            DateTextBoxIsValidFormat = dateValid;
            DateIsValid = dateInFuture;
            SetCurrentDateTime(sender);
        }

        #endregion

        #region Time Picker events handlers
        /// <summary>
        /// From-time changes take the shared path, which also updates the calendar and the clock
        /// display.
        /// </summary>
        private void rescheduleFromTimePicker_SelectedTimeChanged(object sender, TimeSelectedChangedRoutedEventArgs e)
        {
            SetCurrentDateTime(sender);
        }

        /// <summary>
        /// The till value is built on the from date with the picked hour and minute and zero
        /// seconds. An overnight window is only moved to the next day by GetSelectedTillDateTime.
        /// </summary>
        private void rescheduleTillTimePicker_SelectedTimeChanged(object sender, TimeSelectedChangedRoutedEventArgs e)
        {
            SelectedTillDateTime = new DateTime(SelectedFromDateTime.Year, SelectedFromDateTime.Month, SelectedFromDateTime.Day,
                rescheduleTillTimePicker.SelectedHour, rescheduleTillTimePicker.SelectedMinute, 0);
        }
        #endregion


        #region ComboBox events handlers
        /// <summary>
        /// Selecting the add-new label switches AddPhoneAsNewNumber on and focuses the new number
        /// box; any other selection switches it off. The reference comparison matches because the
        /// list holds the same label instance. Only string items are copied to SelectedPhoneValue,
        /// so the separator is skipped.
        /// </summary>
        private void phonesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox phoneComboBox = sender as ComboBox;
            if (phoneComboBox == null)
                return;

            if (phoneComboBox.SelectedValue == (object)ADD_NEW_NUMBER_LABEL)
            {
                AddPhoneAsNewNumber = true;

                SetFocusToControl(newPhoneNumberTextBox);
            }
            else if (AddPhoneAsNewNumber)
            {
                AddPhoneAsNewNumber = false;
            }

            string sSelectedPhoneValue = phoneComboBox.SelectedValue as string;
            if (sSelectedPhoneValue != null)
                SelectedPhoneValue = sSelectedPhoneValue;
        }
        #endregion


        #region CheckBox events handlers
        private void addPhoneAsNewNumberCheckBox_Changed(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        private void fromTimePicker_SelectedTimeChanged(object sender, Torravan.Desktop.WPFCommon.Controls.TimeSelectedChangedRoutedEventArgs e)
        {

        }

        private void tillTimePicker_SelectedTimeChanged(object sender, Torravan.Desktop.WPFCommon.Controls.TimeSelectedChangedRoutedEventArgs e)
        {

        }



        /// <summary>
        /// Explicit interface implementation, so callers must cast to IDisposable; it releases
        /// nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
        }
    }
}
