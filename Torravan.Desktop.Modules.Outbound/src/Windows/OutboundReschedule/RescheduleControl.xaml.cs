/*
 * A WPF user control with a popup where the user picks a reschedule date and time, an optional
 * from/until time window, and either an existing phone number or a new number with its type. The
 * host binds the dependency properties, and their change callbacks push values into the named XAML
 * elements. User edits in the calendar, date text box and time picker all go through
 * SetCurrentDateTime, which writes SelectedDateTime back; that write fires the callback again and
 * resynchronises the other widgets. The phone list shown is PhonesSourceOrNewPhone, rebuilt from
 * PhonesSource with an optional separator and the add-new label. The record's time zone in
 * recordTzi drives the blacked-out past days and the local-time tooltip, and the popup and
 * reschedule switch report state through two events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Services;
using Tomers.WPF.Localization;
using System.Windows.Threading;
using System.Windows.Media;
using System.Globalization;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundReschedule
{
    public partial class RescheduleControl : UserControl, IDisposable
	{
		/// <summary>
		/// Localized once, when the type is initialised, with an English fallback when the
		/// dictionary returns null. The same string is added to the phone list by
		/// UpdatePhonesSourceOrNewPhone and is compared against selections to detect new-number
		/// mode.
		/// </summary>
		public static string ADD_NEW_NUMBER_LABEL = LanguageDictionary.Current.Translate<string>(
			"Outbound.RescheduleControl.AddNewNumber", "Content" ) ?? "New Phone Number...";

		#region PopupOpened Callback pattern realization

		/// <summary>
		/// Signature used by SetCurrentDateTime to requeue itself on the UI dispatcher when it is
		/// called from another thread.
		/// </summary>
		private delegate void SetCurrentDateTimeDelegate( object sender );

        /// Occurs when the Popup was opened or closed.
        /// To be able to close the popup if it loses focus (becomes a top window).
		public event Action<bool> PopupOpened;
		
		#endregion

		#region RescheduleInProgress Callback pattern realization
		/// Occurs when somebody toggle the reschedule switch on or off.
		public event Action<bool> RescheduleInProgress;

		#endregion
		
        /// <summary>
        /// Resolved from the container as a field initialiser, so each instance gets its child
        /// logger before the constructor body runs.
        /// </summary>
        private readonly ILogger log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("OutboundRescheduleControl");

        #region Rescheduled BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty RescheduledProperty =
            DependencyProperty.Register("Rescheduled", typeof(bool), typeof(RescheduleControl),
            new UIPropertyMetadata(false)
        );

        #endregion

        #region SelectedDateTime BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty SelectedDateTimeProperty =
            DependencyProperty.Register("SelectedDateTime", typeof(DateTime), typeof(RescheduleControl),
            new UIPropertyMetadata(  onSelectedDateTimeChanged ) 
        );
        #endregion

        #region RecordTimeZone Offset BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty RecordTZOffsetProperty =
            DependencyProperty.Register("RecordTZOffset", typeof(int), typeof(RescheduleControl),
            new UIPropertyMetadata() 
        );
        /// <summary>
        /// Time zone of the record being rescheduled, defaulting to the machine's zone.
        /// UpdateCalendarBlackOutDates, the date text box validation and UpdateLocalTimeTooltip all
        /// read it, so it must be set before they run for results in the record's zone.
        /// </summary>
        public TimeZoneInfo recordTzi = TimeZoneInfo.Local;

        #endregion

        #region IsPersonalCallbackCheckBoxVisible BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty IsPersonalCallbackCheckBoxVisibleProperty =
            DependencyProperty.Register("IsPersonalCallbackCheckBoxVisible", typeof(bool), typeof(RescheduleControl),
            new UIPropertyMetadata() 
        );
        #endregion

        #region IsPersonalCallbackOnlyChoice BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty IsPersonalCallbackOnlyChoiceProperty =
            DependencyProperty.Register("IsPersonalCallbackOnlyChoice", typeof(bool), typeof(RescheduleControl),
            new UIPropertyMetadata() 
        );
        #endregion

        #region PersonalCallback BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty PersonalCallbackProperty =
            DependencyProperty.Register("PersonalCallback", typeof (bool), typeof(RescheduleControl),
            new UIPropertyMetadata(false)
        );
        #endregion

        #region PhonesSource BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty PhonesSourceProperty =
            DependencyProperty.Register("PhonesSource", typeof(ObservableCollection<string>), typeof(RescheduleControl),
            new UIPropertyMetadata( onPhonesSourceChanged ) 
        );
        #endregion

        #region New BO to include or not the AddNewNumberOption to the phonesComboBox of List<string>
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty PhonesSourceOrNewPhoneProperty =
    DependencyProperty.Register("PhonesSourceOrNewPhone", typeof(ObservableCollection<object>), typeof(RescheduleControl),
    new UIPropertyMetadata()
);
        #endregion

        #region SavedSelectedPhoneValue BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty SavedSelectedPhoneValueProperty =
            DependencyProperty.Register("SavedSelectedPhoneValue", typeof(string), typeof(RescheduleControl),
            new UIPropertyMetadata( onSavedSelectedPhoneValueChanged ) 
        );
        #endregion

        #region SelectedPhoneValue BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty SelectedPhoneValueProperty =
            DependencyProperty.Register("SelectedPhoneValue", typeof(string), typeof(RescheduleControl),
            new UIPropertyMetadata()
        );
        #endregion

        #region IsNewNumberEnabled BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty IsNewNumberEnabledProperty =
            DependencyProperty.Register("IsNewNumberEnabled", typeof(bool), typeof(RescheduleControl),
            new UIPropertyMetadata()
        );
        #endregion

        #region NewPhoneNumber BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty NewPhoneNumberProperty =
            DependencyProperty.Register("NewPhoneNumber", typeof(string), typeof(RescheduleControl),
            new UIPropertyMetadata()
        );
        #endregion

        #region SavedNewPhoneNumber BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty SavedNewPhoneNumberProperty =
            DependencyProperty.Register("SavedNewPhoneNumber", typeof(string), typeof(RescheduleControl),
            new UIPropertyMetadata( onSavedNewPhoneNumberChanged ) 
        );
        #endregion

        #region AddPhoneAsNewNumber BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty AddPhoneAsNewNumberProperty =
            DependencyProperty.Register("AddPhoneAsNewNumber", typeof (bool), typeof(RescheduleControl),
            new UIPropertyMetadata(false)
        );
        #endregion

        #region Possible PhoneTypes BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty StringPhoneTypesSortedListProperty =
            DependencyProperty.Register("StringPhoneTypesSortedList", typeof(SortedList<string, PhoneType>), typeof(RescheduleControl),
            new UIPropertyMetadata()
        );
        #endregion

        #region SelectedTypeValue BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty SelectedTypeValueProperty =
            DependencyProperty.Register("SelectedTypeValue", typeof(PhoneType), typeof(RescheduleControl),
            new UIPropertyMetadata()
        );
        #endregion

        #region SavedSelectedTypeValue BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty SavedSelectedTypeValueProperty =
            DependencyProperty.Register("SavedSelectedTypeValue", typeof(PhoneType), typeof(RescheduleControl),
            new UIPropertyMetadata( onSavedSelectedTypeValueChanged ) 
        );
        #endregion

        #region SelectedFromValue BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty SelectedFromValueProperty =
            DependencyProperty.Register("SelectedFromValue", typeof(TimeSpan), typeof(RescheduleControl),
            new UIPropertyMetadata( onSelectedFromValueChanged ) 
        );

        /// <summary>
        /// Stores only the hours, minutes and seconds of value, and clamps each negative component
        /// to zero. For example, the sentinel -00:00:01 has Seconds of -1 and becomes 00:00:00. A
        /// value of 1.02:30:00 loses its day part and becomes 02:30:00.
        /// </summary>
        private void SetDate( DependencyProperty dependencyProperty, TimeSpan value )
        {
            int hours = value.Hours < 0 ? 0 : value.Hours;
            int minutes = value.Minutes < 0 ? 0 : value.Minutes;
            int seconds = value.Seconds < 0 ? 0 : value.Seconds;

            TimeSpan timeOfDay = new TimeSpan( hours, minutes, seconds );
            SetValue( dependencyProperty, timeOfDay );
        }
        #endregion

        #region SelectedUntilValue BO
        /// Expose the Bindable Dependency Property
        public static readonly DependencyProperty SelectedUntilValueProperty =
            DependencyProperty.Register("SelectedUntilValue", typeof(TimeSpan), typeof(RescheduleControl),
            new UIPropertyMetadata( onSelectedUntilValueChanged ) 
        );
        #endregion

        public RescheduleControl()
		{
			InitializeComponent();
                       
            // Maps each display string to its enum value. typesComboBox selections are strings,
            // and GetNewPhoneNumberSelectedType and typesComboBox_SelectionChanged look them up
            // here. SortedList.Add throws if two enum values convert to the same string.
            StringPhoneTypesSortedList = new SortedList<string, PhoneType>();
            foreach (PhoneType ptype in Enum.GetValues(typeof(PhoneType)))
            {
                StringPhoneTypesSortedList.Add(OutboundFieldsConversion.IntToPhoneTypeString((int)ptype), ptype);
            }
        }

        #region BO Callback on Change

        public bool Rescheduled
        {
            get
            {
                return (bool)GetValue(RescheduledProperty);
            }
            set
            {
                SetValue(RescheduledProperty, value);
            }
        }

        public DateTime SelectedDateTime
        {
            get
            {
                return (DateTime)GetValue(SelectedDateTimeProperty);
            }
            set
            {
                SetValue(SelectedDateTimeProperty, value);
            }
        }

        /// <summary>
        /// Pushes a new SelectedDateTime into the date text box, calendar and time picker, then
        /// refreshes the tooltip. The element null check skips all widget updates if the callback
        /// fires before InitializeComponent has assigned the named elements.
        /// </summary>
        private static void onSelectedDateTimeChanged( DependencyObject source, DependencyPropertyChangedEventArgs e )
        {
            RescheduleControl myCompo = source as RescheduleControl;

            if (myCompo != null)
            {
                // This flag brackets the widget writes below, which can raise the widgets' own
                // change events.
                myCompo.isDateTimeBeingUpdated = true;

                if (myCompo.rescheduleDateTextBox != null && myCompo.selectedDateCalendar != null && myCompo.rescheduleTimePicker != null)
                {
                    string shortDateStr = DateTimeToShortDateConverter.DateTimeToShortDateStr( myCompo.SelectedDateTime );

                    string currentText = "";
                    // The current text is normalised through the same short-date conversion so
                    // that equivalent spellings compare equal. If the text does not parse,
                    // currentText stays empty and the text is overwritten.
                    if (!string.IsNullOrEmpty( myCompo.rescheduleDateTextBox.Text ))
                    {
                        try
                        {
                            DateTime currentDateTime = DateTime.Parse( myCompo.rescheduleDateTextBox.Text );
                            currentText = DateTimeToShortDateConverter.DateTimeToShortDateStr( currentDateTime );
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (!string.IsNullOrEmpty( shortDateStr ))
                    {
                        // The text is rewritten only when the date differs. Setting Text raises
                        // TextChanged, which validates again and calls SetCurrentDateTime, and it
                        // would also move the caret while the user is typing.
                        if (currentText != shortDateStr)
                        {
                            myCompo.rescheduleDateTextBox.Text = shortDateStr;
                        }
                    }

                    myCompo.selectedDateCalendar.SelectedDate = myCompo.SelectedDateTime;
                    myCompo.rescheduleTimePicker.SelectedTime = myCompo.SelectedDateTime.TimeOfDay;

                    myCompo.UpdateLocalTimeTooltip();
                }
                myCompo.isDateTimeBeingUpdated = false;
            }
        }

        public int RecordTZOffset
        {
            get
            {
                return (int)GetValue(RecordTZOffsetProperty);
            }
            set
            {
                SetValue(RecordTZOffsetProperty, value);
            }
        }

        public bool IsPersonalCallbackCheckBoxVisible
        {
            get
            {
                return (bool)GetValue(IsPersonalCallbackCheckBoxVisibleProperty);
            }
            set
            {
                SetValue(IsPersonalCallbackCheckBoxVisibleProperty, value);
            }
        }

        public bool IsPersonalCallbackOnlyChoice
        {
            get
            {
                return (bool)GetValue(IsPersonalCallbackOnlyChoiceProperty);
            }
            set
            {
                SetValue(IsPersonalCallbackOnlyChoiceProperty, value);
            }
        }

        public bool PersonalCallback
        {
            get
            {
                return (bool)GetValue(PersonalCallbackProperty);
            }
            set
            {
                SetValue(PersonalCallbackProperty, value);
            }
        }

        public ObservableCollection<string> PhonesSource
        {
            get
            {
                return (ObservableCollection<string>)GetValue(PhonesSourceProperty);
            }
            set
            {
                SetValue(PhonesSourceProperty, value);
            }
        }

        /// <summary>
        /// Rebuilds the combined list only when the PhonesSource property itself is replaced. Items
        /// added to or removed from the same collection do not reach this callback.
        /// </summary>
        private static void onPhonesSourceChanged( DependencyObject source, DependencyPropertyChangedEventArgs e )
        {
            RescheduleControl myCompo = source as RescheduleControl;

            if (myCompo != null)
            {
                myCompo.UpdatePhonesSourceOrNewPhone();
            }
        }

        public ObservableCollection<object> PhonesSourceOrNewPhone
        {
            get
            {
                return (ObservableCollection<object>)GetValue(PhonesSourceOrNewPhoneProperty);
            }
            set
            {
                SetValue(PhonesSourceOrNewPhoneProperty, value);
            }
        }

        public string SavedSelectedPhoneValue
        {
            get
            {
                return (string)GetValue(SavedSelectedPhoneValueProperty);
            }
            set
            {
                SetValue(SavedSelectedPhoneValueProperty, value);
            }
        }

        /// <summary>
        /// Restores a saved phone selection and keeps AddPhoneAsNewNumber in step with it. It is
        /// true only when the saved value is the add-new label. A null saved value is ignored, so
        /// clearing it leaves the current selection and mode unchanged.
        /// </summary>
        private static void onSavedSelectedPhoneValueChanged( DependencyObject source, DependencyPropertyChangedEventArgs e )
        {
            RescheduleControl myCompo = source as RescheduleControl;

            if (myCompo != null)
            {
                if (myCompo.SavedSelectedPhoneValue != null)
                {
                    myCompo.phonesComboBox.SelectedValue = myCompo.SavedSelectedPhoneValue;

                    if (myCompo.SavedSelectedPhoneValue == ADD_NEW_NUMBER_LABEL)
                    {
                        if (!myCompo.AddPhoneAsNewNumber)
                        {
                            myCompo.AddPhoneAsNewNumber = true;
                        }
                    }
                    else
                    {
                        if (myCompo.AddPhoneAsNewNumber)
                        {
                            myCompo.AddPhoneAsNewNumber = false;
                        }
                    }
                }
            }
        }

        public string SelectedPhoneValue
        {
            get
            {
                return (string)GetValue(SelectedPhoneValueProperty);
            }
            set
            {
                SetValue(SelectedPhoneValueProperty, value);
            }
        }

        public bool IsNewNumberEnabled
        {
            get
            {
                return (bool)GetValue(IsNewNumberEnabledProperty);
            }
            set
            {
                SetValue(IsNewNumberEnabledProperty, value);
            }
        }

        public string NewPhoneNumber
        {
            get
            {
                return (string)GetValue(NewPhoneNumberProperty);
            }
            set
            {
                SetValue(NewPhoneNumberProperty, value);
            }
        }

        public string SavedNewPhoneNumber
        {
            get
            {
                return (string)GetValue(SavedNewPhoneNumberProperty);
            }
            set
            {
                SetValue(SavedNewPhoneNumberProperty, value);
            }
        }

        /// <summary>
        /// Copies a saved new number into the text box. Setting it to null leaves the existing text
        /// in place.
        /// </summary>
        private static void onSavedNewPhoneNumberChanged( DependencyObject source, DependencyPropertyChangedEventArgs e )
        {
            RescheduleControl myCompo = source as RescheduleControl;

            if (myCompo != null)
            {
                if (myCompo.SavedNewPhoneNumber != null)
                {
                    myCompo.newPhoneNumberTextBox.Text = myCompo.SavedNewPhoneNumber;
                }
            }
        }

        public bool AddPhoneAsNewNumber
        {
            get
            {
                return (bool)GetValue(AddPhoneAsNewNumberProperty);
            }
            set
            {
                SetValue(AddPhoneAsNewNumberProperty, value);
            }
        }

        public SortedList<string, PhoneType> StringPhoneTypesSortedList
        {
            get
            {
                return (SortedList<string, PhoneType>)GetValue(StringPhoneTypesSortedListProperty);
            }
            set
            {
                SetValue(StringPhoneTypesSortedListProperty, value);
            }
        }

        public PhoneType SelectedTypeValue
        {
            get
            {
                return (PhoneType)GetValue(SelectedTypeValueProperty);
            }
            set
            {
                SetValue(SelectedTypeValueProperty, value);
            }
        }

        public PhoneType SavedSelectedTypeValue
        {
            get
            {
                return (PhoneType)GetValue(SavedSelectedTypeValueProperty);
            }
            set
            {
                SetValue(SavedSelectedTypeValueProperty, value);
            }
        }

        /// <summary>
        /// Converts the saved enum to its display string and selects it. Nothing is selected while
        /// the types combo has no ItemsSource or when the conversion yields an empty string.
        /// </summary>
        private static void onSavedSelectedTypeValueChanged( DependencyObject source, DependencyPropertyChangedEventArgs e )
        {
            RescheduleControl myCompo = source as RescheduleControl;

            if (myCompo != null)
            {
                string savedSelectedTypeString = OutboundFieldsConversion.PhoneTypeToString(myCompo.SavedSelectedTypeValue);

                if (!string.IsNullOrEmpty( savedSelectedTypeString ))
                {
                    if (myCompo.typesComboBox.ItemsSource != null)
                    {
                        myCompo.typesComboBox.SelectedValue = savedSelectedTypeString;
                    }
                }
            }
        }

        public TimeSpan SelectedFromValue
        {
            get
            {
                return (TimeSpan)GetValue(SelectedFromValueProperty);
            }
            set
            {
                SetValue(SelectedFromValueProperty, value);
            }
        }

        /// <summary>
        /// A value of -00:00:01 means there is no lower bound: the label and picker are hidden. Any
        /// other value is shown in the picker, and both are made visible. Hidden keeps their layout
        /// space, and GetSelectedFromValue reports 0 while the picker is hidden.
        /// </summary>
        private static void onSelectedFromValueChanged( DependencyObject source, DependencyPropertyChangedEventArgs e )
        {
            RescheduleControl myCompo = source as RescheduleControl;

            if (myCompo != null)
            {
                TimeSpan length = new TimeSpan( 0, 0, -1 );

                if (!myCompo.SelectedFromValue.Equals( length ))
                {
                    myCompo.fromTimePicker.SelectedTime = myCompo.SelectedFromValue;
                    myCompo.fromLabel.Visibility = Visibility.Visible;
                    myCompo.fromTimePicker.Visibility = Visibility.Visible;
                }
                else
                {
                    myCompo.fromLabel.Visibility = Visibility.Hidden;
                    myCompo.fromTimePicker.Visibility = Visibility.Hidden;
                }
            }
        }

        public TimeSpan SelectedUntilValue
        {
            get
            {
                return (TimeSpan)GetValue(SelectedUntilValueProperty);
            }
            set
            {
                SetValue(SelectedUntilValueProperty, value);
            }
        }

        /// <summary>
        /// Same rule as the from bound. -00:00:01 hides the until label and picker, and any other
        /// value shows it in tillTimePicker and makes it visible, which GetSelectedUntilValue
        /// checks.
        /// </summary>
        private static void onSelectedUntilValueChanged( DependencyObject source, DependencyPropertyChangedEventArgs e )
        {
            RescheduleControl myCompo = source as RescheduleControl;

            if (myCompo != null)
            {
                TimeSpan length = new TimeSpan( 0, 0, -1 );

                if (!myCompo.SelectedUntilValue.Equals( length ))
                {
                    myCompo.tillTimePicker.SelectedTime = myCompo.SelectedUntilValue;
                    myCompo.tillLabel.Visibility = Visibility.Visible;
                    myCompo.tillTimePicker.Visibility = Visibility.Visible;
                }
                else
                {
                    myCompo.tillLabel.Visibility = Visibility.Hidden;
                    myCompo.tillTimePicker.Visibility = Visibility.Hidden;
                }
            }
        }
        #endregion
		
		/// <summary>
		/// Runs after the template exists, so the phone list and type selection are applied here as
		/// well as in the property callbacks. The callbacks may have run before the combo boxes
		/// were ready.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

            // The time picker's minimum and maximum follow the time-of-day parts of this control's
            // MinDate and MaxDate, resolved through the binding path with this control as source.
            rescheduleTimePicker.SetBinding(
					TimePicker.MinTimeProperty, new Binding( "MinDate.TimeOfDay" )
					{ Source = this }
			);

			rescheduleTimePicker.SetBinding(
					TimePicker.MaxTimeProperty, new Binding( "MaxDate.TimeOfDay" )
					{ Source = this }
			);

			UpdatePhonesSourceOrNewPhone();

			typesComboBox.SelectedValue = OutboundFieldsConversion.PhoneTypeToString(SelectedTypeValue);
		}

        /// <summary>
        /// Fills PhonesSourceOrNewPhone from PhonesSource. It returns immediately while
        /// PhonesSource is null. An existing collection is cleared and reused rather than replaced,
        /// so anything bound to that instance keeps working. For example, sources "A" and "B" with
        /// IsNewNumberEnabled give the four items A, B, a separator and the add-new label.
        /// IsNewNumberEnabled has no change callback, so toggling it takes effect only on the next
        /// rebuild.
        /// </summary>
        public void UpdatePhonesSourceOrNewPhone()
		{
			if (this.PhonesSource == null)
			{
				return;
			}

			if (this.PhonesSourceOrNewPhone == null)
			{
				this.PhonesSourceOrNewPhone = new ObservableCollection<object>();
			}
			else
			{
				this.PhonesSourceOrNewPhone.Clear();
			}

			foreach (string s in this.PhonesSource)
			{
				this.PhonesSourceOrNewPhone.Add(s);
			}

			if (this.IsNewNumberEnabled)
			{
				// The separator is a disabled, one-pixel-high grey item, so it cannot be selected.
				// It is not a string, so phonesComboBox_SelectionChanged never copies it into
				// SelectedPhoneValue.
				var separator = new ComboBoxItem();

				separator.IsEnabled = false;
				separator.Height = 1;
				separator.Margin = new Thickness( 0, 2, 0, 2 );
				separator.Background = Brushes.LightGray;

				PhonesSourceOrNewPhone.Add( separator );
				this.PhonesSourceOrNewPhone.Add( ADD_NEW_NUMBER_LABEL );
			}

			// Clearing the collection drops the combo's selection, so the last known value is
			// reselected after the rebuild.
			if (SelectedPhoneValue != null)
			{
				phonesComboBox.SelectedValue = SelectedPhoneValue;
			}
		}

		/// <summary>
		/// Returns the typed new number, or an empty string when the text box has not been created
		/// yet.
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
		/// Returns the combo's current value as text, or null when there is no selection. If the
		/// user chose the add-new entry, the result is the add-new label itself.
		/// </summary>
		public string GetSelectedPhoneNumber()
		{
			if (phonesComboBox != null)
			{
				if (phonesComboBox.SelectedValue!=null)
				{
					return phonesComboBox.SelectedValue.ToString();
				}
			}
			return null;
		}

		/// <summary>
		/// Looks up the selected display string in StringPhoneTypesSortedList. With no selection or
		/// no match it returns default(PhoneType), which cannot be told apart from a real selection
		/// of that value.
		/// </summary>
		public PhoneType GetNewPhoneNumberSelectedType()
		{
			if (typesComboBox != null)
			{
				if (typesComboBox.SelectedValue!=null)
				{
					string stringValue = typesComboBox.SelectedValue.ToString();

					if (StringPhoneTypesSortedList.ContainsKey(stringValue))
					{
						PhoneType type = StringPhoneTypesSortedList[stringValue];

						return type;
					}
				}
			}

			return default(PhoneType);
		}

		/// <summary>
		/// Merges a change from one widget into SelectedDateTime, branching on the sender's type: a
		/// TimePicker changes the time, a Calendar changes the day, and a TextBox changes the day
		/// from typed text. Each branch keeps the other half of the current value.
		/// </summary>
		private void SetCurrentDateTime( object sender )
		{
			if (Application.Current != null && Application.Current.Dispatcher != null)
			{
				// Off the UI thread, the call is requeued at Send priority with the same sender
				// and this invocation returns. The widget access below needs the dispatcher's
				// thread.
				if (!Application.Current.Dispatcher.CheckAccess())
				{
					Application.Current.Dispatcher.BeginInvoke( DispatcherPriority.Send, new SetCurrentDateTimeDelegate( SetCurrentDateTime ), sender );

					return;
				}
			}

			if (sender is TimePicker)
			{
				if (rescheduleTimePicker != null)
				{
					try
					{
						// Keeps the current day and takes the picker's hour and minute, with
						// seconds forced to 0. For example, a value of 14:30:45 with the picker at
						// 09:15 becomes 09:15:00 on the same day. The chained assignment also
						// fires onSelectedDateTimeChanged.
						this.selectedDateCalendar.SelectedDate = this.SelectedDateTime = new DateTime(
								 this.SelectedDateTime.Year,
								 this.SelectedDateTime.Month,
								 this.SelectedDateTime.Day,
								 rescheduleTimePicker.SelectedHour,
												 rescheduleTimePicker.SelectedMinute,
												 0
						);
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						log.Debug( "Calendar.SelectedDate from time change... so set it to NULL, Exception", ex );
						this.selectedDateCalendar.SelectedDate = null;
					}
				}

				// Keeps the analogue clock display on the same hour and minute.
				if (selectedTimeClock != null)
				{
					selectedTimeClock.Hour = SelectedDateTime.Hour;
					selectedTimeClock.Minute = SelectedDateTime.Minute;
				}
			}

			if (sender is System.Windows.Controls.Calendar)
			{
				// Handled only when the calendar's date differs from SelectedDateTime. Callers
				// reach this branch only with a non-null SelectedDate, which makes the .Value
				// below valid.
				if (this.selectedDateCalendar.SelectedDate != this.SelectedDateTime)
				{
					DateTime selectedDate = this.selectedDateCalendar.SelectedDate.Value;

					// Takes the clicked day and keeps the current hour, minute and second. For
					// example, 14:30:00 stays 14:30:00 on the new day. The date text box is then
					// updated only if its text differs, which avoids a redundant TextChanged.
					this.selectedDateCalendar.SelectedDate = this.SelectedDateTime = new DateTime(
							selectedDate.Year,
							selectedDate.Month,
							selectedDate.Day,
							this.SelectedDateTime.Hour,
							this.SelectedDateTime.Minute,
                            this.SelectedDateTime.Second
					);

					string shortDateStr = DateTimeToShortDateConverter.DateTimeToShortDateStr( SelectedDateTime );
					if (!string.IsNullOrEmpty( shortDateStr ))
					{
						if (rescheduleDateTextBox.Text != shortDateStr)
						{
							rescheduleDateTextBox.Text = shortDateStr;
						}
					}
				}
			}

			if (sender is TextBox)
			{
				// The text branch does nothing when the last TextChanged found the text
				// unparseable. Both flags are written by rescheduleDateTextBox_TextChanged just
				// before it calls this method.
				if (DateTextBoxIsValidFormat)
				{
					string dateStr = rescheduleDateTextBox.Text;

					DateTime currentDateTime = this.SelectedDateTime;

					try
					{
						DateTime newDateTime = DateTime.Parse( dateStr );

						// Combines the typed day with the current time of day. The calendar
						// selection is moved only when DateIsValid, because a day up to and
						// including yesterday falls in the blackout range and would throw.
						this.SelectedDateTime = new DateTime(
								newDateTime.Year,
								newDateTime.Month,
								newDateTime.Day,
								 currentDateTime.Hour,
								  currentDateTime.Minute,  
                                  currentDateTime.Second );

						if (DateIsValid)
						{
							this.selectedDateCalendar.SelectedDate = this.SelectedDateTime;
						}

                        // The calendar's displayed month follows the typed date only while the
                        // keyboard focus is in a TextBox, that is, while the user is typing.
                        var focusedElement = Keyboard.FocusedElement as UIElement;

						// if the text has changed change the calendar display date
						if (focusedElement is TextBox)
						{
							this.selectedDateCalendar.DisplayDate = this.SelectedDateTime;
						}
					}
					catch (FormatException ex)
					{
						if (ex != null)
						{
							log.Error(  "SetCurrentDateTime '" + dateStr + "', Exception", ex );
						}
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						if (ex != null)
						{
							log.Debug( "Calendar.SelectedDate '" + dateStr + "'... so set it to NULL, Exception", ex );
						}
						// An out-of-range date clears the calendar selection instead of
						// propagating the exception.
						this.selectedDateCalendar.SelectedDate = null;
					}
				}
			}
		}

		/// <summary>
		/// Calendar date captured on mouse-down over a day button, compared with SelectedDateTime
		/// on the following mouse-up.
		/// </summary>
		public DateTime interimSelectedDate = new DateTime();

		/// <summary>
		/// Lets the mouse-up continue only when the date captured at mouse-down equals
		/// SelectedDateTime exactly, including the time. Otherwise it is marked handled. A midnight
		/// calendar date against a 14:30 SelectedDateTime, for example, compares unequal and the
		/// event is handled.
		/// </summary>
		private void CalendarDayButton_PreviewMouseUp( object sender, MouseButtonEventArgs e )
		{
			if (this.interimSelectedDate == this.SelectedDateTime)
			{
				return;
			}

			e.Handled = true;
		}

		private void CalendarDayButton_PreviewMouseDown( object sender, MouseButtonEventArgs e )
		{
			if (this.selectedDateCalendar.SelectedDate != null)
			{
				this.interimSelectedDate = this.selectedDateCalendar.SelectedDate.Value;
			}
		}

		/// <summary>
		/// Sets both logical focus and keyboard focus, so the control receives typed input
		/// immediately.
		/// </summary>
		private void SetFocusToControl( Control ctl )
		{
			ctl.Focus();
			Keyboard.Focus( ctl );
		}

		/// <summary>
		/// Returns the from bound as whole seconds since midnight, with fractions truncated. For
		/// example, 08:30 gives 30600. Returns 0 while the picker is hidden by the -00:00:01
		/// sentinel.
		/// </summary>
		public int GetSelectedFromValue()
		{
			if (this.fromTimePicker.Visibility == Visibility.Visible)
			{
				return (int)this.SelectedFromValue.TotalSeconds;
			}
			return 0;
		}

		/// <summary>
		/// Same conversion for the until bound. For example, 17:45 gives 63900, and the result is 0
		/// while tillTimePicker is hidden.
		/// </summary>
		public int GetSelectedUntilValue()
		{
			if (this.tillTimePicker.Visibility == Visibility.Visible)
			{
				return (int)this.SelectedUntilValue.TotalSeconds;
			}
			return 0;
		}

		private bool isDateTimeBeingUpdated = false;
		/// <summary>
		/// Validation results of the date text box, written on each TextChanged and read by
		/// SetCurrentDateTime. Both start true, so the text branch runs before any text change has
		/// occurred.
		/// </summary>
		public bool DateTextBoxIsValidFormat = true;
		public bool DateIsValid = true;

		/// <summary>
		/// Replaces the calendar's blackout range with every day up to and including yesterday,
		/// with yesterday taken in the record's time zone. For example, if it is Wednesday in the
		/// record's zone, Tuesday and all earlier days are blocked. Any exception is logged and
		/// leaves the calendar as it stands after the clear.
		/// </summary>
		public void UpdateCalendarBlackOutDates()
		{
			try
			{
				if (this.selectedDateCalendar.BlackoutDates != null)
				{
					this.selectedDateCalendar.BlackoutDates.Clear();

					DateTime minDateLocal = TimeZoneInfo.ConvertTime( default( DateTime ), TimeZoneInfo.Utc, recordTzi );
					DateTime maxDateLocal = TimeZoneInfo.ConvertTime( DateTime.UtcNow.AddDays( -1 ), TimeZoneInfo.Utc, recordTzi );

					// A selected day inside the new range is cleared first, because adding a
					// blackout range that contains the current SelectedDate throws
					// ArgumentOutOfRangeException.
					if (selectedDateCalendar.SelectedDate != null)
					{
						if (selectedDateCalendar.SelectedDate.Value.Date.CompareTo( maxDateLocal.Date ) <= 0)
						{
							log.Debug(
								   "[.Outbound.Reschedule.TZ.] updateCalendarBlackOutDates... selected date earlier than yesterday... reset it to null " + maxDateLocal );
							selectedDateCalendar.SelectedDate = null;
						}
					}

					this.selectedDateCalendar.BlackoutDates.Add( new CalendarDateRange( minDateLocal, maxDateLocal ) );

					log.Debug( "[.Outbound.Reschedule.TZ.] updateCalendarBlackOutDates... change Calendar.BlackoutDates until yesterday : " + maxDateLocal );
				}
			}
			catch (Exception ex)
			{
				log.Debug( "[.Outbound.Reschedule.TZ.] updateCalendarBlackOutDates... can't change TZ of selected date Calendar!! " + ex );
			}
		}

		/// <summary>
		/// When the local zone's rules differ from the record's, both date and time tooltips show
		/// SelectedDateTime converted to local time. The localized format receives the short date
		/// and short time as its two arguments. For example, 09:00 in a UTC-5 record zone shows as
		/// 15:00 on a UTC+1 machine. With matching rules the tooltip is set to null, which removes
		/// it.
		/// </summary>
		public void UpdateLocalTimeTooltip()
		{
			string toolTip = null;

			if (!TimeZoneInfo.Local.HasSameRules( recordTzi ))
			{
				var dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
				string shortTimePattern = dateTimeFormat.ShortTimePattern;

				DateTime selectedDateTimeLocal = TimeZoneInfo.ConvertTime( SelectedDateTime, recordTzi, TimeZoneInfo.Local );
				string shortDateLocal = DateTimeToShortDateConverter.DateTimeToShortDateStr( selectedDateTimeLocal );
				string shorTimeLocal = selectedDateTimeLocal.ToString( shortTimePattern );

				toolTip = string.Format( LanguageDictionary.Current.Translate<string>(
						"Outbound.RescheduleControl.ScheduleLocalDateTime", "Name"
						),
						 shortDateLocal, shorTimeLocal );
			}

			rescheduleDateTextBox.ToolTip = toolTip;
			rescheduleTimePicker.ToolTip = toolTip;
		}

		/// <summary>
		/// Opens the popup and makes it its own focus scope, so focus inside it is tracked
		/// separately from the host window. It then gives the reschedule switch both logical and
		/// keyboard focus.
		/// </summary>
		private void rescheduleToggleButton_Checked( object sender, RoutedEventArgs e )
		{
			reschedulePopup.IsOpen = true;

			FocusManager.SetIsFocusScope( reschedulePopup, true );

			schreduledCheckBox.Focus();
			Keyboard.Focus( schreduledCheckBox );
		}

		/// <summary>
		/// Hosts listen for true/false here to know when the popup is shown or closed.
		/// </summary>
		private void reschedulePopup_Opened( object sender, EventArgs e )
		{
            PopupOpened?.Invoke(true);
		}

		private void reschedulePopup_Closed( object sender, EventArgs e )
		{
            PopupOpened?.Invoke(false);
		}

		private void reschedulePopup_KeyDown( object sender, KeyEventArgs e )
		{
		}

		/// <summary>
		/// The preview phase sees Escape before the popup's child controls can handle it, so Escape
		/// closes the popup from any field.
		/// </summary>
		private void reschedulePopup_PreviewKeyDown( object sender, KeyEventArgs e )
		{
			if (e.Key == Key.Escape)
			{
				this.reschedulePopup.IsOpen = false;
			}
		}

		/// <summary>
		/// Marking mouse-up handled keeps clicks inside the popup from bubbling to elements outside
		/// it.
		/// </summary>
		private void reschedulePopup_MouseUp( object sender, MouseButtonEventArgs e )
		{
			e.Handled = true;
		}

		/// <summary>
		/// Reports the switch state to subscribers. An indeterminate (null) IsChecked is reported
		/// as false, and nothing is raised when there are no subscribers.
		/// </summary>
		private void schreduledCheckBox_SwitchChecked( object sender, RoutedEventArgs e )
		{
            if (RescheduleInProgress != null)
            {
                if (schreduledCheckBox.IsChecked == true)
                {
                    RescheduleInProgress(true);
                }
                else
                {
                    RescheduleInProgress(false);
                }
            }
        }

        private void buttonCloseReschedulePopup_Click( object sender, RoutedEventArgs e )
        {
            this.reschedulePopup.IsOpen = false;
        }

        /// <summary>
        /// Selection changes that leave no date, such as the clears after blackout or range errors,
        /// are ignored. SetCurrentDateTime's calendar branch reads SelectedDate.Value.
        /// </summary>
        private void selectedDateCalendar_SelectedDatesChanged( object sender, SelectionChangedEventArgs e )
        {
            if (selectedDateCalendar.SelectedDate != null)
            {
                SetCurrentDateTime( sender );
            }
        }

        /// <summary>
        /// Validates the typed date, colours the box, stores the result in the two flags, then
        /// merges the text through SetCurrentDateTime. Empty or unparseable text fails the parse,
        /// is logged and gives a coral box. A parsed date is valid only if it is after yesterday in
        /// the record's zone: on a Wednesday there, Tuesday is flagged and Wednesday passes.
        /// </summary>
        private void rescheduleDateTextBox_TextChanged( object sender, TextChangedEventArgs args )
        {
            bool isDateTextBoxValidFormat = false;
            bool isDateValid = false;

            string txtDateTime = rescheduleDateTextBox.Text;

            try
            {
                DateTime dateTimeDateFieldText = DateTime.Parse( txtDateTime );

                log.Debug( "rescheduleDateTextBox_TextChanged... date text box has not a valid date format" );
                isDateTextBoxValidFormat = true;

                DateTime minDateLocal = TimeZoneInfo.ConvertTime( DateTime.UtcNow.AddDays( -1 ), TimeZoneInfo.Utc, recordTzi );

                if (dateTimeDateFieldText.Date.CompareTo( minDateLocal.Date ) > 0)
                {
                    isDateValid = true;
                }
            }
            catch (Exception ex)
            {
                if (ex != null)
                {
                    if (log != null)
                    {
                        log.Error( "RescheduleDateTextBoxTextChanged '" + txtDateTime + "', Exception", ex );
                    }
                }
            }

            if (isDateTextBoxValidFormat && isDateValid != false)
            {
                // ClearValue removes the local background so the style's or default background
                // applies again, rather than fixing a colour.
                rescheduleDateTextBox.ClearValue( TextBox.BackgroundProperty );
            }
            else
            {
                rescheduleDateTextBox.Background = Brushes.LightCoral;
            }

            this.DateTextBoxIsValidFormat = isDateTextBoxValidFormat;
            this.DateIsValid = isDateValid;


            SetCurrentDateTime( sender );
        }

        /// <summary>
        /// When a CalendarItem still holds mouse capture after a click, the capture is released so
        /// later mouse input reaches other elements directly. A Click event is then raised on the
        /// element under the pointer and bubbles from there.
        /// </summary>
        protected override void OnPreviewMouseUp( MouseButtonEventArgs e )
        {
            base.OnPreviewMouseUp(e);

            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture( null );

                FrameworkElement fe = e.OriginalSource as FrameworkElement;
                if (fe != null)
                {
                    fe.RaiseEvent( new RoutedEventArgs( Button.ClickEvent ) ); // Bubbling
                }
            }
        }

        /// <summary>
        /// The sender is a TimePicker, so SetCurrentDateTime takes its time-of-day branch.
        /// </summary>
        private void selectedTimePicker_SelectedTimeChanged( object sender, TimeSelectedChangedRoutedEventArgs e )
        {
            SetCurrentDateTime( sender );
        }

        #region Handled events
        /// <summary>
        /// Choosing the add-new label switches to new-number mode and moves focus to the number
        /// text box. Any other choice leaves that mode. Only string selections are copied to
        /// SelectedPhoneValue, so the separator or an empty selection leaves the last value in
        /// place, and the label itself is stored when chosen.
        /// </summary>
        private void phonesComboBox_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			ComboBox comboBox = sender as ComboBox;

			if (comboBox == null)
			{
				return;
			}

			if (comboBox.SelectedValue == ADD_NEW_NUMBER_LABEL)
			{
				AddPhoneAsNewNumber = true;

				SetFocusToControl( newPhoneNumberTextBox );
			}
			else
			{
				if (AddPhoneAsNewNumber)
				{
					AddPhoneAsNewNumber = false;
				}
			}

			string selectedValueStr = comboBox.SelectedValue as string;

			if (selectedValueStr != null)
			{
				SelectedPhoneValue = selectedValueStr;
			}
		}

		private void addPhoneAsNewNumberCheckBox_Changed( object sender, RoutedEventArgs e )
		{
		}

		/// <summary>
		/// Maps the chosen display string back to its enum through StringPhoneTypesSortedList. A
		/// null selection, missing list or unknown string leaves SelectedTypeValue unchanged.
		/// </summary>
		private void typesComboBox_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
            Console.WriteLine("RescheduleControl::typesComboBox_SelectionChanged\n");
            ComboBox comboBox = sender as ComboBox;

			if (comboBox == null || comboBox.SelectedValue == null)
			{
				return;
			}

			string stringValue = comboBox.SelectedValue.ToString();

			if (StringPhoneTypesSortedList != null && StringPhoneTypesSortedList.ContainsKey(stringValue))
			{
				SelectedTypeValue = StringPhoneTypesSortedList[stringValue];
			}
		}

		/// <summary>
		/// Writing the dependency property runs onSelectedFromValueChanged, which sets the same
		/// time back on the picker and makes the bound visible.
		/// </summary>
		private void fromTimePicker_SelectedTimeChanged( object sender, TimeSelectedChangedRoutedEventArgs e )
		{
			SelectedFromValue = fromTimePicker.SelectedTime;
		}

		/// <summary>
		/// Writing SelectedUntilValue runs onSelectedUntilValueChanged, which sets the same time
		/// back on tillTimePicker and makes the bound visible.
		/// </summary>
		private void tillTimePicker_SelectedTimeChanged( object sender, TimeSelectedChangedRoutedEventArgs e )
		{
			SelectedUntilValue = tillTimePicker.SelectedTime;
		}

        #endregion
		
        /// <summary>
        /// Implemented explicitly, so callers must go through IDisposable. It clears and drops the
        /// phone-type lookup. Lookups that use StringPhoneTypesSortedList after this will not find
        /// the types.
        /// </summary>
        void IDisposable.Dispose()
        {
			if (StringPhoneTypesSortedList != null)
			{
				StringPhoneTypesSortedList.Clear();
				StringPhoneTypesSortedList = null;
			}
		}
	}
}
