/*
 * Provides a WPF time entry control whose template supplies hour, minute, second and AM/PM text
 * boxes plus increase and decrease buttons. Typing, arrow keys and the buttons write the
 * SelectedHour, SelectedMinute, SelectedSecond and SelectedDesignator dependency properties. Their
 * change callbacks wrap out-of-range values and call SetNewTime, which combines them into
 * SelectedTime. SelectedTime is coerced into the MinTime–MaxTime range, and its change callback
 * copies the components back into the field properties while isUpdatingTime is set, so SetNewTime
 * does not rebuild the time during those writes; it then raises the bubbling SelectedTimeChanged
 * routed event. The text box fields are filled and their handlers hooked only in OnApplyTemplate,
 * so keyboard and button input works only once a template is applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// OnApplyTemplate looks up each named part and uses it straight away, so a template must
    /// supply all six parts with the listed types or the lookup yields null and throws.
    /// </summary>
    [TemplatePart(Name = "PART_DecrementTime", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_Seconds", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_IncreaseTime", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_Hours", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Minutes", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Designators", Type = typeof(TextBox))]
    public class TimePicker : Control, INotifyPropertyChanged
    {
        #region private

        /// <summary>
        /// Selects how SetNewTime reads SelectedHour. In Hours12 the hour is shifted by twelve to
        /// agree with SelectedDesignator; in Hours24 it is used as it stands. InitParameters picks
        /// the mode from the current culture.
        /// </summary>
        public enum ModeHour
        {
            /// <summary>
            /// Chosen when the culture's full date/time pattern contains a lowercase h, the 12-hour
            /// clock specifier.
            /// </summary>
            Hours12,
            Hours24
        }
        #region variables

        //start hour time
        private int HourMinValue;
        //Max hour time
        private int HourMaxValue = 23;

        //start minute time 
        private int MinuteMinValue;
        //Max minute time 
        private int MinuteMaxValue = 59;

        //start second time
        private int SecondMinValue;
        //Max second time
        private int SecondMaxValue = 59;

        //TextBox for Hour entry values
        private TextBox hours;
        //TextBox for Minute entry values
        private TextBox minutes;
        //TextBox for Second entry values
        private TextBox seconds;
        //TextBox for Period of day entry values (AM//PM)
        private TextBox designator;
        //varaiable for checking the textbox entry passed
        private TextBox currentlySelectedTextBox;
        #endregion

        #region dependency properties

        //Start time hour for TimePicker
        public static readonly DependencyProperty MinTimeProperty = DependencyProperty.Register("MinTime",
            typeof(TimeSpan), typeof(TimePicker),
            new UIPropertyMetadata(TimeSpan.MinValue, (sender, e) =>
            {
                // Runs only when MinTime changes, so until MinTime is set HourMinValue keeps its
                // initial 0 and not the hours of the TimeSpan.MinValue default.
                TimePicker timePicker = (TimePicker)sender;
                // Only the hour field is bounded by MinTime; minutes and seconds keep their full
                // range. MinTime 08:30:00 gives HourMinValue 8, MinuteMinValue 0 and SecondMinValue 0.
                timePicker.HourMinValue = timePicker.MinTime.Hours;
                // CoerceValue re-runs ForceValidSelectedTime, so a selected time below the new
                // minimum is raised to it at once.
                timePicker.CoerceValue(SelectedTimeProperty);
            }));

        //End time hour for TimePicker
        public static readonly DependencyProperty MaxTimeProperty = DependencyProperty.Register("MaxTime",
            typeof(TimeSpan), typeof(TimePicker),
            new UIPropertyMetadata(TimeSpan.MaxValue, (sender, e) =>
            {
                // Like MinTime, this runs only on change, so until MaxTime is set HourMaxValue
                // keeps 23. MaxTime 17:45:00 gives HourMaxValue 17, while minutes and seconds
                // still wrap over 0–59.
                TimePicker timePicker = (TimePicker)sender;
                timePicker.HourMaxValue = timePicker.MaxTime.Hours;
                // The coercion this triggers lowers a selected time of 18:10:00 to 17:45:00.
                timePicker.CoerceValue(SelectedTimeProperty);
            }));

        //selected time from TimePicker
        public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register(
            "SelectedTime", typeof(TimeSpan), typeof(TimePicker),
            new UIPropertyMetadata(new TimeSpan(0, 0, 0),
                SelectedTimePropertyChanged, ForceValidSelectedTime));

        /// <summary>
        /// Registered without metadata, so it defaults to false and has no change callback; its
        /// effect on the seconds box comes only from the CLR setter below.
        /// </summary>
        public static readonly DependencyProperty SecondNoUsedProperty =
          DependencyProperty.Register("SecondNoUsed", typeof(bool), typeof(TimePicker));

        /// <summary>
        /// InitParameters sets this from the culture's pattern; the control's own code only writes
        /// it.
        /// </summary>
        public static readonly DependencyProperty DesignatorVisibleProperty =
            DependencyProperty.Register("DesignatorVisible", typeof(Visibility), typeof(TimePicker));

        /// <summary>
        /// Enable to deal with the value of the Hour to display
        /// </summary>
        private ModeHour _ModeTimeHour;
		
        /// <summary>
        /// Gets/set the value of the Hour to display
        /// </summary>
        public ModeHour ModeTimeHour
        {
            get { return _ModeTimeHour; }
            set
            {
                // Plain CLR property with no change notification. Changing the mode does not
                // recompute SelectedTime; the new mode applies from the next SetNewTime.
                if (value != _ModeTimeHour)
                {
                    _ModeTimeHour = value;
                }
            }
        }

        /// <summary>
        /// Read from the current culture when the instance is created. ValidateAndSetDesignators
        /// also accepts the first character of this string as a one-key shortcut, so with AM,
        /// typing a or A selects it.
        /// </summary>
        public string _DesignatorAM = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
		
        /// <summary>
        /// Enable to deal with the value of the designator AM
        /// </summary>
        public string DesignatorAM
        {
            get { return _DesignatorAM; }
            set { _DesignatorAM = value; }
        }

        /// <summary>
        /// PM counterpart. In Hours12 mode SetNewTime adds twelve to a morning hour while
        /// SelectedDesignator equals this string.
        /// </summary>
        public string _DesignatorPM = CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
		
        /// <summary>
        /// Enable to deal with the value of the designator PM
        /// </summary>
        public string DesignatorPM
        {
            get { return _DesignatorPM; }
            set { _DesignatorPM = value; }
        }

        /// <summary>
        /// Enable to deal with the timespan  MinTime
        /// </summary>
        public TimeSpan MinTime
        {
            get { return (TimeSpan) GetValue(MinTimeProperty); }
            set { SetValue(MinTimeProperty, value); }
        }

        /// <summary>
        /// Enable to deal with the timespan  MaxTime
        /// </summary>
        public TimeSpan MaxTime
        {
            get { return (TimeSpan) GetValue(MaxTimeProperty); }
            set { SetValue(MaxTimeProperty, value); }
        }

        /// <summary>
        /// The seconds box is written only when true is assigned through this CLR setter. A binding
        /// or a direct SetValue call goes straight to the dependency property and skips it.
        /// </summary>
        public bool SecondNoUsed
        {
            get { return (bool)GetValue(SecondNoUsedProperty); }
            set {
                // seconds is assigned in OnApplyTemplate, so the box is written only once the
                // template has been applied.
                if (value == true && seconds != null)
                    seconds.Text = "0";

                SetValue(SecondNoUsedProperty, value);
            }
        }

        public Visibility DesignatorVisible
        {
            get { return (Visibility)GetValue(DesignatorVisibleProperty); }
            set
            {
                if (value != (Visibility)GetValue(DesignatorVisibleProperty))
                {
                    SetValue(DesignatorVisibleProperty, value);
                }
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Coerce callback for SelectedTime that clamps the value into MinTime–MaxTime. With
        /// MinTime 08:00:00, 07:15:00 becomes 08:00:00, and a value inside the range is returned
        /// unchanged. WPF runs it on every set and on CoerceValue, before the change callback sees
        /// the value.
        /// </summary>
        private static object ForceValidSelectedTime(DependencyObject sender, object value)
        {
            TimeSpan timeValue = (TimeSpan)value;
            TimePicker timePicker = sender as TimePicker;
            if (timePicker != null)
            {
                if (timeValue < timePicker.MinTime)
                    return timePicker.MinTime;
                if (timeValue > timePicker.MaxTime)
                    return timePicker.MaxTime;
            }
            return timeValue;
        }

        /// <summary>
        /// Change callback for SelectedTime. It copies hours, minutes and seconds into the field
        /// properties and, in Hours12 mode, picks the designator from the hour. For example,
        /// 15:20:00 gives SelectedHour 15, SelectedMinute 20 and PM, because the hour is not
        /// reduced to 3 here.
        /// </summary>
        private static void SelectedTimePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TimePicker timePicker = sender as TimePicker;
            TimeSpan newTime =(TimeSpan) e.NewValue; 
            TimeSpan oldTime =(TimeSpan) e.OldValue;

            // The flag check drops changes that arrive while the fields are already being written
            // from a time. The begin/end pair around the writes stops each field callback's
            // SetNewTime from building a new time out of half-updated fields.
            if (timePicker != null && !timePicker.isUpdatingTime)
            {
                timePicker.BeginUpdateSelectedTime();
                if (timePicker.SelectedHour != newTime.Hours)
                {
                    timePicker.SelectedHour = newTime.Hours;
                }
                if (timePicker.SelectedMinute != newTime.Minutes)
                {
                    timePicker.SelectedMinute = newTime.Minutes;
                }

                if (timePicker.SelectedSecond != newTime.Seconds)
                {
                    timePicker.SelectedSecond = newTime.Seconds;
                }
                
                // Only in Hours12 is the designator set from the time; in Hours24 it keeps its
                // previous value.
                if (timePicker.ModeTimeHour == ModeHour.Hours12)
                {
                    if (newTime.Hours >= 12)
                        timePicker.SelectedDesignator = timePicker.DesignatorPM;
                    else
                        timePicker.SelectedDesignator = timePicker.DesignatorAM;
                }
                timePicker.EndUpdateSelectedTime();

                // Raised after the flag is cleared, and it reports the coerced SelectedTime, so
                // handlers see the same value the property holds.
                timePicker.OnTimeSelectedChanged(timePicker.SelectedTime, oldTime);
            }
        }

        #endregion


        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimePicker"/> class.
        /// </summary>
        public TimePicker()
        {
            // InitParameters reads the culture at construction, so ModeTimeHour and
            // DesignatorVisible follow the culture that is current on the creating thread.
            InitParameters();
            TimeSpan elapsedTime = SelectedTime;
        }

        /// <summary>
        /// Initializes the <see cref="TimePicker"/> class.
        /// </summary>
        static TimePicker()
        {
            // Hour callback. A value outside HourMinValue–HourMaxValue wraps to the opposite
            // bound: with the default bounds 24 becomes 0 and -1 becomes 23. SetNewTime then folds
            // the hour into SelectedTime.
            SelectedHourProperty = DependencyProperty.Register("SelectedHour", typeof(int), typeof(TimePicker),
                new UIPropertyMetadata(0, (sender, e) =>
                {
                    TimePicker timePicker = (TimePicker)sender;
                    int selectedHour = timePicker.SelectedHour;
                    if (selectedHour < timePicker.HourMinValue)
                        selectedHour = timePicker.HourMaxValue;
                    else if (selectedHour > timePicker.HourMaxValue)
                        selectedHour = timePicker.HourMinValue;

                    // Setting the wrapped value re-enters this callback, which finds it in range
                    // and calls SetNewTime itself. The outer SetNewTime then finds SelectedTime
                    // already equal and changes nothing.
                    if (selectedHour != timePicker.SelectedHour)
                    {
                        timePicker.SelectedHour = selectedHour;
                    }
                    SetNewTime(timePicker);
                }));


            // Minutes wrap the same way over 0–59, so 60 becomes 0 and -1 becomes 59. MinTime and
            // MaxTime never change these bounds.
            SelectedMinuteProperty = DependencyProperty.Register("SelectedMinute", typeof(int), typeof(TimePicker),
                new UIPropertyMetadata(0, (sender, e) =>
                                               {
                                                   TimePicker timePicker = (TimePicker)sender;
                                                   int selectedMinute = timePicker.SelectedMinute;
                                                   if (selectedMinute < timePicker.MinuteMinValue)
                                                       selectedMinute = timePicker.MinuteMaxValue;
                                                   else if (selectedMinute > timePicker.MinuteMaxValue)
                                                       selectedMinute = timePicker.MinuteMinValue;

                                                   if (selectedMinute != timePicker.SelectedMinute)
                                                   {
                                                       timePicker.SelectedMinute = selectedMinute;
                                                   }
                                                   SetNewTime(timePicker);
                                               }));


            // Seconds wrap the same way over 0–59.
            SelectedSecondProperty = DependencyProperty.Register("SelectedSecond", typeof(int), typeof(TimePicker),
                new UIPropertyMetadata(0, (sender, e) =>
                {
                    TimePicker timePicker = (TimePicker)sender;
                    int selectedSecond = timePicker.SelectedSecond;
                    if (selectedSecond < timePicker.SecondMinValue)
                        selectedSecond = timePicker.SecondMaxValue;
                    else if (selectedSecond > timePicker.SecondMaxValue)
                        selectedSecond = timePicker.SecondMinValue;

                    if (selectedSecond != timePicker.SelectedSecond)
                    {
                        timePicker.SelectedSecond = selectedSecond;
                    }
                    SetNewTime(timePicker);
                }));


            // Designator callback. Any string other than DesignatorAM or DesignatorPM, null
            // included, is replaced with DesignatorAM before SetNewTime runs. The default is the
            // culture's AM string, read once when the type is initialized.
            SelectedDesignatorProperty = DependencyProperty.Register("SelectedDesignator", typeof(string), typeof(TimePicker),
                new UIPropertyMetadata(CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator,
                    (sender, e) =>
                                                                                           {
                                                                                               TimePicker timePicker = (TimePicker)sender;
                                                                                               string selectedPeriod = timePicker.SelectedDesignator;
                                                                                               if (selectedPeriod != timePicker.DesignatorAM && selectedPeriod != timePicker.DesignatorPM)
                                                                                                   selectedPeriod = timePicker.DesignatorAM;
                                                                                               if (selectedPeriod != timePicker.SelectedDesignator)
                                                                                               {
                                                                                                   timePicker.SelectedDesignator = selectedPeriod;
                                                                                               }
                                                                                               SetNewTime(timePicker);
                                                                                           }));

            // AutomationName serves as a composite format string. On each change its {0} receives
            // the translated hour, minute, second and AM/PM names, forming the four per-part
            // names. The default comes from the language dictionary once, when the type is
            // initialized.
            AutomationNameProperty = DependencyProperty.Register("AutomationName", typeof(string), typeof(TimePicker),
                new UIPropertyMetadata(Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("TimePicker.Time", "Name"),
                    (sender, e) =>
                    {
                        TimePicker timePicker = sender as TimePicker;
                        if (timePicker != null)
                        {
                            timePicker.HoursAutomationName = String.Format(timePicker.AutomationName, 
                                LanguageDictionary.Current.Translate<string>("TimePicker.Hour", "Name"));
                            timePicker.MinutesAutomationName = String.Format(timePicker.AutomationName,
                                LanguageDictionary.Current.Translate<string>("TimePicker.Minute", "Name"));
                            timePicker.SecondsAutomationName = String.Format(timePicker.AutomationName,
                                LanguageDictionary.Current.Translate<string>("TimePicker.Second", "Name"));
                            timePicker.AmPmAutomationName = String.Format(timePicker.AutomationName,
                                LanguageDictionary.Current.Translate<string>("TimePicker.AmPm", "Name"));
                        }
                    }));

            // The per-part defaults apply the same formatting at type initialization, so they
            // match what the AutomationName callback would produce for the default name.
            HoursAutomationNameProperty = DependencyProperty.Register("HoursAutomationName", typeof(string), typeof(TimePicker),
                new UIPropertyMetadata(String.Format(LanguageDictionary.Current.Translate<string>("TimePicker.Time", "Name"),
                        LanguageDictionary.Current.Translate<string>("TimePicker.Hour", "Name"))));

            MinutesAutomationNameProperty = DependencyProperty.Register("MinutesAutomationName", typeof(string), typeof(TimePicker),
                new UIPropertyMetadata(String.Format(LanguageDictionary.Current.Translate<string>("TimePicker.Time", "Name"),
                        LanguageDictionary.Current.Translate<string>("TimePicker.Minute", "Name"))));

            SecondsAutomationNameProperty = DependencyProperty.Register("SecondsAutomationName", typeof(string), typeof(TimePicker),
                new UIPropertyMetadata(String.Format(LanguageDictionary.Current.Translate<string>("TimePicker.Time", "Name"),
                        LanguageDictionary.Current.Translate<string>("TimePicker.Second", "Name"))));

            AmPmAutomationNameProperty = DependencyProperty.Register("AmPmAutomationName", typeof(string), typeof(TimePicker),
                new UIPropertyMetadata(String.Format(LanguageDictionary.Current.Translate<string>("TimePicker.Time", "Name"),
                        LanguageDictionary.Current.Translate<string>("TimePicker.AmPm", "Name"))));
            

            // RoutedEvent
            SelectedTimeChangedEvent = EventManager.RegisterRoutedEvent("SelectedTimeChanged", RoutingStrategy.Bubble, typeof(TimeSelectedChangedEventHandler), typeof(TimePicker));
            // Points the default style key at TimePicker, so the theme style for this type
            // supplies the template that OnApplyTemplate reads.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimePicker), new FrameworkPropertyMetadata(typeof(TimePicker)));
        }

        #endregion

        #region overriden methods

        /// <summary>
        /// Picks the clock mode from the culture's FullDateTimePattern. A lowercase h means a
        /// 12-hour clock, and the AM/PM box is shown only when the pattern also contains t. A
        /// pattern whose hours are written only as HH contains no lowercase h, so it gives Hours24
        /// and a collapsed designator.
        /// </summary>
        private void InitParameters()
        {
            DateTimeFormatInfo dateTimeInfo = CultureInfo.CurrentCulture.DateTimeFormat;
            string currentPattern = dateTimeInfo.FullDateTimePattern;
            if (currentPattern.Contains("h"))
            {
                ModeTimeHour = ModeHour.Hours12;
            }
            else
            {
                ModeTimeHour = ModeHour.Hours24;
            }

            if (currentPattern.Contains("t") && currentPattern.Contains("h"))
            {
                DesignatorVisible = Visibility.Visible;
            }
            else
            {
                DesignatorVisible = Visibility.Collapsed;
            }   
        }
        /// <summary>
        /// Fetches each part and hooks its handlers. PreviewTextInput takes over typed characters,
        /// PreviewKeyDown drives neighbour moves and arrow-key steps, and KeyUp revalidates the box
        /// text. Focus and mouse-capture events keep the whole entry selected and record the active
        /// box.
        /// </summary>
        public override void OnApplyTemplate()
        {
            hours = GetTemplateChild("PART_Hours") as TextBox;
            hours.PreviewTextInput += HoursTextChanged;
            hours.KeyUp += HoursKeyUp;
            hours.PreviewKeyDown += HoursKeyDown;
            hours.GotFocus += TextGotFocus;
            // GotMouseCapture also runs TextGotFocus, so clicking into a box that already has
            // focus still makes it the target of the buttons.
            hours.GotMouseCapture += TextGotFocus;
            hours.LostFocus += hours_LostFocus;

            hours.LostMouseCapture += TextBox_LostMouseCapture;
            hours.GotKeyboardFocus += TextBox_GotKeyboardFocus;

            minutes = GetTemplateChild("PART_Minutes") as TextBox;
            minutes.PreviewTextInput += MinutesTextChanged;
            minutes.KeyUp += MinutesKeyUp;
            minutes.PreviewKeyDown += MinutesKeyDown;
            minutes.GotFocus += TextGotFocus;
            minutes.GotMouseCapture += TextGotFocus;
            minutes.LostFocus += minutes_LostFocus;

            minutes.LostMouseCapture += TextBox_LostMouseCapture;
            minutes.GotKeyboardFocus += TextBox_GotKeyboardFocus;

            seconds = GetTemplateChild("PART_Seconds") as TextBox;
            seconds.PreviewTextInput += SecondsTextChanged;
            seconds.KeyUp += SecondsKeyUp;
            seconds.PreviewKeyDown += SecondsKeyDown;
            seconds.GotFocus += TextGotFocus;
            seconds.GotMouseCapture += TextGotFocus;
            seconds.LostFocus += seconds_LostFocus;

            seconds.LostMouseCapture += TextBox_LostMouseCapture;
            seconds.GotKeyboardFocus += TextBox_GotKeyboardFocus;

            designator = GetTemplateChild("PART_Designators") as TextBox;
            designator.PreviewTextInput += DesignatorsTextChanged;
            designator.KeyUp += DesignatorKeyUp;
            designator.PreviewKeyDown += DesignatorKeyDown;
            designator.GotFocus += TextGotFocus;
            designator.GotMouseCapture += TextGotFocus;
            designator.LostFocus += designator_LostFocus;

            designator.LostMouseCapture += TextBox_LostMouseCapture;
            designator.GotKeyboardFocus += TextBox_GotKeyboardFocus;

            // The buttons step whichever box TextGotFocus last recorded, falling back to the hour
            // box.
            ButtonBase increaseTime = GetTemplateChild("PART_IncreaseTime") as ButtonBase;
            increaseTime.Click += IncreaseTime;

            ButtonBase decrementTime = GetTemplateChild("PART_DecrementTime") as ButtonBase;
            decrementTime.Click += DecrementTime;
        }

        #endregion

        #region public

        /// <summary>
        /// Gets or sets the selected time.
        /// </summary>
        /// <value>The selected time.</value>
        public TimeSpan SelectedTime
        {
            get { return (TimeSpan)GetValue(SelectedTimeProperty); }
            set { SetValue(SelectedTimeProperty, value); }
        }

        /// <summary>

        /// Gets or sets the selected hour.
        /// </summary>
        /// <value><Hour property</value>
        public static readonly DependencyProperty SelectedHourProperty;
        /// <summary>
        /// The setter raises PropertyChanged after SetValue. This happens only through the CLR
        /// setter, not when a binding or a direct SetValue call changes the value.
        /// </summary>
        public int SelectedHour
        {
            get { return (int)GetValue(SelectedHourProperty); }
            set { SetValue(SelectedHourProperty, value);
                  OnPropertyChanged("SelectedHour");
                }
        }

        /// <summary>
        /// Gets or sets the selected Minute.
        /// </summary>
        /// <value><Minute property</value>
        public static readonly DependencyProperty SelectedMinuteProperty;
        public int SelectedMinute
        {
            get { return (int)GetValue(SelectedMinuteProperty); }
            set { SetValue(SelectedMinuteProperty, value);
                  OnPropertyChanged("SelectedMinute");
                }
        }

        /// <summary>
        /// Gets or sets the selected Second.
        /// </summary>
        /// <value><Second property</value>
        public static readonly DependencyProperty SelectedSecondProperty;
        /// <summary>
        /// This setter raises no PropertyChanged, so INotifyPropertyChanged listeners hear about
        /// seconds only from seconds_LostFocus.
        /// </summary>
        public int SelectedSecond
        {
            get { return (int)GetValue(SelectedSecondProperty); }
            set { SetValue(SelectedSecondProperty, value); }
        }

        public static readonly DependencyProperty SelectedDesignatorProperty;
        /// <summary>
        /// Gets or sets the selected designator.
        /// </summary>
        /// <value >AM//PM</value>
        public string SelectedDesignator
        {
            get { return (string)GetValue(SelectedDesignatorProperty); }
            set { SetValue(SelectedDesignatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the automation name.
        /// </summary>
        /// <value>The automation name.</value>
        public static readonly DependencyProperty AutomationNameProperty;
        public string AutomationName
        {
            get { return (string)GetValue(AutomationNameProperty); }
            set { SetValue(AutomationNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hours automation name.
        /// </summary>
        /// <value>The hours automation name.</value>
        public static readonly DependencyProperty HoursAutomationNameProperty;
        public string HoursAutomationName
        {
            get { return (string)GetValue(HoursAutomationNameProperty); }
            set { SetValue(HoursAutomationNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minutes automation name.
        /// </summary>
        /// <value>The Minutes automation name.</value>
        public static readonly DependencyProperty MinutesAutomationNameProperty;
        public string MinutesAutomationName
        {
            get { return (string)GetValue(MinutesAutomationNameProperty); }
            set { SetValue(MinutesAutomationNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the seconds automation name.
        /// </summary>
        /// <value>The seconds automation name.</value>
        public static readonly DependencyProperty SecondsAutomationNameProperty;
        public string SecondsAutomationName
        {
            get { return (string)GetValue(SecondsAutomationNameProperty); }
            set { SetValue(SecondsAutomationNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the AM/PM automation name.
        /// </summary>
        /// <value>The AM/PM automation name.</value>
        public static readonly DependencyProperty AmPmAutomationNameProperty;
        public string AmPmAutomationName
        {
            get { return (string)GetValue(AmPmAutomationNameProperty); }
            set { SetValue(AmPmAutomationNameProperty, value); }
        }


        /// <summary>
        /// Bubbling routed event, raised through OnTimeSelectedChanged each time
        /// SelectedTimePropertyChanged runs outside an update.
        /// </summary>
        public static readonly RoutedEvent SelectedTimeChangedEvent;

        /// <summary>
        /// Occurs when time is changed.
        /// </summary>
        public event TimeSelectedChangedEventHandler SelectedTimeChanged
        {
            add { AddHandler(SelectedTimeChangedEvent, value); }
            remove { RemoveHandler(SelectedTimeChangedEvent, value); }
        }

        #endregion

        #region testing

        /// <summary>
        /// Pairs the key being held with the box it was pressed in, so the timer callback can
        /// repeat the same action.
        /// </summary>
        private class InfoRepeat
        {
            public Key RepeatKey { get; set; }
            public TextBox RepeatOnTextBox { get; set; }
        }
        /// <summary>
        /// Key and text box to repeat while key is pressed
        /// </summary>
        private InfoRepeat MemoInfoRepeat;
        /// <summary>
        /// Timer for repeat direction keys while key is pressed
        /// </summary>
        private Timer showContactInformationTimer = null;

        #region KeyboardActions Related Methods

        /// <summary>
        /// Maps Up to a step up and Down to a step down on the recorded box. Any other key returns
        /// false, so the caller falls back to revalidating the text.
        /// </summary>
        private bool IncrementDecrementTime(Key selectedKey)
        {
            if (selectedKey == Key.Up)
            {
                IncrementDecrementTime(true);
            }
            else if (selectedKey == Key.Down)
            {
                IncrementDecrementTime(false);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Releasing any key clears MemoInfoRepeat, so a pending timer callback finds nothing to
        /// repeat. The text is then parsed again, which picks up edits such as Backspace or Delete
        /// that PreviewTextInput never sees.
        /// </summary>
        private void HoursKeyUp(object sender, KeyEventArgs e)
        {
            MemoInfoRepeat = null;
            ValidateAndSetHour(hours.Text);
        }

        private void MinutesKeyUp(object sender, KeyEventArgs e)
        {
            MemoInfoRepeat = null;
            ValidateAndSetMinute(minutes.Text);
        }

        private void SecondsKeyUp(object sender, KeyEventArgs e)
        {
            MemoInfoRepeat = null;
            ValidateAndSetSeconds(seconds.Text);
        }

        /// <summary>
        /// Revalidates the designator text; text matching neither designator nor its first letter
        /// leaves SelectedDesignator unchanged.
        /// </summary>
        private void DesignatorKeyUp(object sender, KeyEventArgs e)
        {
            MemoInfoRepeat = null;
            ValidateAndSetDesignators(designator.Text);
        }

        /// <summary>
        /// Runs before the TextBox handles the key. Left at the start or Right at the end moves
        /// focus to the neighbouring box (the hour box has none on its left), and the key is then
        /// applied once and recorded for repeat. The key is not marked handled, so the TextBox
        /// still processes it.
        /// </summary>
        private void HoursKeyDown(object sender, KeyEventArgs e)
        {
            TryFocusNeighbourControl(hours, null, minutes, e.Key);
            TimerRepeatIncreDecre(new InfoRepeat {RepeatKey = e.Key, RepeatOnTextBox = hours});
            
        }
        private void MinutesKeyDown(object sender, KeyEventArgs e)
        {
            TryFocusNeighbourControl(minutes, hours, seconds, e.Key);
            TimerRepeatIncreDecre(new InfoRepeat { RepeatKey = e.Key, RepeatOnTextBox = minutes });
        }

        private void SecondsKeyDown(object sender, KeyEventArgs e)
        {
            TryFocusNeighbourControl(seconds, minutes, designator, e.Key);
            TimerRepeatIncreDecre(new InfoRepeat { RepeatKey = e.Key, RepeatOnTextBox = seconds });
        }

        private void DesignatorKeyDown(object sender, KeyEventArgs e)
        {
            TryFocusNeighbourControl(designator, seconds, null, e.Key);
            TimerRepeatIncreDecre(new InfoRepeat { RepeatKey = e.Key, RepeatOnTextBox = designator });
        }

        /// <summary>
        /// Enable to manage the delay betwee 2 timer function
        /// </summary>
        /// <param name="infoRepeat">The repeat direction.</param>
        private void TimerRepeatIncreDecre(InfoRepeat infoRepeat)
        {
            if (showContactInformationTimer == null)
            {
                showContactInformationTimer = new Timer(ProcessRepeatAction,
                    null, 500, //500 milli seconde between 2 event
                    0);
            }
            MemoInfoRepeat = infoRepeat;

            // For keys other than Up and Down the box's current text is validated. At
            // PreviewKeyDown time that text does not yet include the key's own edit.
            if(MemoInfoRepeat != null)
            {
                // Just To see if apply the decrement or increment is makes sense...
                if(! IncrementDecrementTime(MemoInfoRepeat.RepeatKey)) // Try to increment / decrement only if the content 
                        ValidateAndSetGeneric(MemoInfoRepeat.RepeatOnTextBox, MemoInfoRepeat.RepeatOnTextBox.Text);  //Validate if is correct value into time entry controls 
            }
        }

        /// <summary>
        /// Event handler for repeat directiontimer while key is pressed
        /// </summary>
        /// <param name="state">The repeat direction.</param>
        private delegate void ProcessRepeatActionDelegate(object state);
        /// <summary>
        /// Timer callback, which runs on a thread-pool thread. It re-posts itself to the control's
        /// Dispatcher at Send priority, because the dependency properties and text boxes may only
        /// be touched on their owning thread. It then repeats the held key, unless KeyUp has
        /// already cleared MemoInfoRepeat.
        /// </summary>
        private void ProcessRepeatAction(object state)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                       new ProcessRepeatActionDelegate(ProcessRepeatAction), state);
                return;
            }

            //then process the repeat mode
            if (MemoInfoRepeat != null)
            {
                if (!IncrementDecrementTime(MemoInfoRepeat.RepeatKey)) // Try to increment / decrement only if the content 
                    ValidateAndSetGeneric(MemoInfoRepeat.RepeatOnTextBox, MemoInfoRepeat.RepeatOnTextBox.Text);  //Validate if is correct value into time entry controls 
            }
        }

        #endregion

        #region IncreaseDecrementButtons Related Methods

        /// <summary>
        /// Button clicks step the recorded box down or up, exactly as the Down and Up keys do.
        /// </summary>
        private void DecrementTime(object sender, RoutedEventArgs e)
        {
            IncrementDecrementTime(false);
        }

        private void IncreaseTime(object sender, RoutedEventArgs e)
        {
            IncrementDecrementTime(true);
        }

        /// <summary>
        /// Steps the active box by one with wrap-around. If no box is recorded, or it does not take
        /// keyboard focus, the hour box becomes the target. Either way the target is focused and
        /// its text selected, so the next keystroke replaces it; the Focus() call in the condition
        /// runs for its effect as well as its result.
        /// </summary>
        private void IncrementDecrementTime(bool increment)
        {
            if (currentlySelectedTextBox == null || !currentlySelectedTextBox.Focus() || !currentlySelectedTextBox.IsKeyboardFocused)
            {
                currentlySelectedTextBox = hours;
                currentlySelectedTextBox.Focus();
                Keyboard.Focus(currentlySelectedTextBox);
                currentlySelectedTextBox.SelectAll();
            }
            else
            {
                currentlySelectedTextBox.Focus();
                Keyboard.Focus(currentlySelectedTextBox);
                currentlySelectedTextBox.SelectAll();
            }

            

            if (hours == currentlySelectedTextBox)
            {
                // An empty box is first filled from the property so the parse has a value. Text
                // that is not an integer makes int.Parse throw.
                if (String.IsNullOrEmpty(hours.Text))
                {
                    hours.Text = SelectedHour.ToString();
                }
                // With the default bounds, text 23 stepped up gives 24, which is above
                // HourMaxValue, so the result is 0. With MinTime 08:00:00, text 8 stepped down
                // gives 7, below HourMinValue 8, so the result is 23.
                int value = increment ? int.Parse(hours.Text) + 1 : int.Parse(hours.Text) - 1;
                if (value < HourMinValue) value = HourMaxValue;
                else if (value > HourMaxValue) value = HourMinValue;
                SelectedHour = value;
            }
            else if (minutes == currentlySelectedTextBox)
            {
                if (String.IsNullOrEmpty(minutes.Text))
                {
                    minutes.Text = SelectedMinute.ToString();
                }
                // Minutes wrap the same way: 59 stepped up gives 0, and 0 stepped down gives 59.
                int value = increment ? int.Parse(minutes.Text) + 1 : int.Parse(minutes.Text) - 1;
                if (value < MinuteMinValue) value = MinuteMaxValue;
                else if (value > MinuteMaxValue) value = MinuteMinValue;
                SelectedMinute = value;
            }
            else if (seconds == currentlySelectedTextBox)
            {
                if (String.IsNullOrEmpty(seconds.Text))
                {
                    seconds.Text = SelectedSecond.ToString();
                }
                int value = increment ? int.Parse(seconds.Text) + 1 : int.Parse(seconds.Text) - 1;
                if (value < SecondMinValue) value = SecondMaxValue;
                else if (value > SecondMaxValue) value = SecondMinValue;
                SelectedSecond = value;
            }
            else if (designator == currentlySelectedTextBox)
            {
                if (String.IsNullOrEmpty(designator.Text))
                {
                    designator.Text = SelectedDesignator.ToString();
                }
                // Any step on the designator toggles it regardless of direction. Text equal to
                // DesignatorAM, ignoring case, becomes PM, and anything else becomes AM.
                SelectedDesignator = string.Compare(designator.Text, DesignatorAM, true) == 0
                                         ? DesignatorPM
                                         : DesignatorAM;
            }
        }

        #endregion


        #endregion

        #region private

        #region Lost focuses

        /// <summary>
        /// When the designator box loses focus, empty text is refilled from SelectedDesignator. Any
        /// other text is matched again, and text matching neither designator leaves
        /// SelectedDesignator unchanged.
        /// </summary>
        private void designator_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox designatorTextBox = sender as TextBox;
            
            if (designatorTextBox != null) 
            {
                if (string.IsNullOrEmpty(designatorTextBox.Text))
                {
                    designatorTextBox.Text = SelectedDesignator.ToString();
                }
                else
                {
                    ValidateAndSetDesignators(designatorTextBox.Text);
                }
            }
        }


        /// <summary>
        /// A numeric box left empty is not written back here. PropertyChanged is raised for the
        /// matching property so listeners can re-read its unchanged value.
        /// </summary>
        private void seconds_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox secondsTextBox = sender as TextBox;
            if ((secondsTextBox != null) && (string.IsNullOrEmpty(secondsTextBox.Text)))
            {
                OnPropertyChanged("SelectedSecond");
            }
        }


        private void minutes_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox minutesTextBox = sender as TextBox;
            if ((minutesTextBox != null) && (string.IsNullOrEmpty(minutesTextBox.Text)))
            {
                OnPropertyChanged("SelectedMinute");
 
            }
        }


        private void hours_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox hoursTextBox = sender as TextBox;
            if ((hoursTextBox != null) && (string.IsNullOrEmpty(hoursTextBox.Text)))
            {
                OnPropertyChanged("SelectedHour");
            }
        }

        #endregion


        #region GotFocus/LostfocusLostMouseCaptureMouseCapture

        /// <summary>
        /// Selecting the whole entry on keyboard focus means the next digit replaces it, since
        /// TrimSelectedText removes the selection before the new text is built.
        /// </summary>
        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                textBox.Select(0, textBox.Text.Length);
            }
        }

        /// <summary>
        /// A mouse click can move the caret and undo the selection made on focus, so the text is
        /// selected again when the mouse is released. The Tag marks the box afterwards and is never
        /// cleared, so this happens only on the first release for each box.
        /// </summary>
        private void TextBox_LostMouseCapture(object sender, MouseEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null
                    && textBox.Tag != "JustGotFocus")
            {
                textBox.Select(0, textBox.Text.Length);
                textBox.Tag = "JustGotFocus";
            }
        }

        /// <summary>
        /// Records the box that the buttons and the Up/Down keys act on.
        /// </summary>
        private void TextGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox selectedTextBox = sender as TextBox;
            if (selectedTextBox != null)
            {
                currentlySelectedTextBox = selectedTextBox;
                selectedTextBox.SelectAll();
            }
        }

        #endregion

        #region Text Changed

        /// <summary>
        /// Typed characters never reach the TextBox directly. The selection is removed, AdjustText
        /// merges the character into the text, the result is parsed and range-checked into
        /// SelectedHour, the caret or focus advances, and Handled stops the default insertion. For
        /// example, text 12 fully selected after focus is trimmed to empty, and typing 7 then
        /// builds 7.
        /// </summary>
        private void HoursTextChanged(object sender, TextCompositionEventArgs e)
        {
            TrimSelectedText(hours);
            string numericText = AdjustText(hours, e.Text);
            ValidateAndSetHour(numericText);
            AdjustCarretIndexOrMoveToNeighbour(hours, minutes);
            e.Handled = true;
        }

        private void MinutesTextChanged(object sender, TextCompositionEventArgs e)
        {
            TrimSelectedText(minutes);
            string numericText = AdjustText(minutes, e.Text);
            ValidateAndSetMinute(numericText);
            AdjustCarretIndexOrMoveToNeighbour(minutes, seconds);
            e.Handled = true;
        }

        /// <summary>
        /// The seconds box passes no neighbour, so typing never moves focus on to the designator.
        /// </summary>
        private void SecondsTextChanged(object sender, TextCompositionEventArgs e)
        {
            TrimSelectedText(seconds);
            string numericText = AdjustText(seconds, e.Text);
            ValidateAndSetSeconds(numericText);
            AdjustCarretIndexOrMoveToNeighbour(seconds, null);
            e.Handled = true;
        }

        /// <summary>
        /// Only the typed character is matched, not merged text, so with the designator PM, typing
        /// p or P selects it.
        /// </summary>
        private void DesignatorsTextChanged(object sender, TextCompositionEventArgs e)
        {
            TrimSelectedText(designator);
            ValidateAndSetDesignators(e.Text);
            AdjustCarretIndexOrMoveToNeighbour(designator, null);
            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Routes text to the validator for the given box; any box other than the three numeric
        /// ones is treated as the designator. Callers here ignore the return value.
        /// </summary>
        private object ValidateAndSetGeneric(TextBox textBox, string text)
        {
            if (textBox == hours)
                return ValidateAndSetHour(text);
            else if (textBox == minutes)
                return ValidateAndSetMinute(text);
            else if (textBox == seconds)
                return ValidateAndSetSeconds(text);
            else 
                return ValidateAndSetDesignators(text);
        }

        #region Validate Text

        /// <summary>
        /// MathUtil.ValidateNumber receives the text together with the hour bounds. Its result goes
        /// to SelectedHour, whose callback then wraps it and folds it into SelectedTime.
        /// </summary>
        private int ValidateAndSetHour(string text)
        {
            int selectedHour = MathUtil.ValidateNumber(text, HourMinValue, HourMaxValue);

            SelectedHour = selectedHour;
            return selectedHour;
        }

        private int ValidateAndSetMinute(string text)
        {
            int selectedMinute = MathUtil.ValidateNumber(text, MinuteMinValue, MinuteMaxValue);

            SelectedMinute = selectedMinute;
            return selectedMinute;
        }

        private int ValidateAndSetSeconds(string text)
        {
            int selectedSeconds = MathUtil.ValidateNumber(text, SecondMinValue, SecondMaxValue);
            
            SelectedSecond = selectedSeconds;
            return selectedSeconds;
        }

        /// <summary>
        /// Accepts the exact designator, compared case-sensitively, or its first character in any
        /// case: with AM and PM, both a and AM select AM. Remove(1, Length - 1) keeps just that
        /// first character. Text matching neither leaves SelectedDesignator as it was, and the
        /// current value is returned.
        /// </summary>
        private string ValidateAndSetDesignators(string text)
        {
            if (string.Compare(text, DesignatorAM) == 0 || string.Compare(text, DesignatorAM.Remove(1, DesignatorAM.Length - 1), true) == 0)
            {
                SelectedDesignator = DesignatorAM;
            }
            else if (string.Compare(text, DesignatorPM) == 0 || string.Compare(text, DesignatorPM.Remove(1, DesignatorPM.Length - 1), true) == 0)
            {
                SelectedDesignator = DesignatorPM;
            }

            return SelectedDesignator;
        }

        #endregion

        #region Movement

        /// <summary>
        /// Focus moves only when the caret is already at the edge: Left at index 0, or Right at the
        /// text length. A null neighbour means there is no box on that side.
        /// </summary>
        private static void TryFocusNeighbourControl(TextBox currentControl, TextBox leftControl, TextBox rightControl, Key keyPressed)
        {
            if (keyPressed == Key.Left && leftControl != null && currentControl.CaretIndex == 0)
            {
                leftControl.Focus();
            }
            else if (keyPressed == Key.Right && rightControl != null && currentControl.CaretIndex == currentControl.Text.Length)
            {
                rightControl.Focus();
            }
        }

        /// <summary>
        /// Builds the candidate text for a typed character, where two-character text has one
        /// character replaced. With text 12, caret 0 and input 5 it gives 52; with the caret
        /// anywhere else it gives 15. With text 1 it gives 15 when the caret is past the digit and
        /// 51 at the start. With empty text it gives the input alone.
        /// </summary>
        private static string AdjustText(TextBox textBox, string newText)
        {
            if (textBox.Text.Length == 2)
            {
                // Display/replace the first character of the textbox
                return textBox.CaretIndex == 0 ? newText + textBox.Text[1] : textBox.Text[0] + newText;
            }

            // If no text is present, just add it
            return textBox.CaretIndex != 0 ? textBox.Text + newText : newText + textBox.Text;
        }


        private static string AdjustDesignator(TextBox textBox, string newText)
        {
            if (textBox.Text.Length == 2)
            {
                // Display/replace the first character of the textbox
                return textBox.CaretIndex == 0 ? newText + textBox.Text[1] : textBox.Text[0] + newText;
            }

            // If no text is present, just add it
            return textBox.CaretIndex != 0 ? textBox.Text + newText : newText + textBox.Text;
        }

        /// <summary>
        /// After a character is handled, a caret at index 1 with a neighbour hands focus to that
        /// neighbour, and a caret at 0 is moved past the first character. Any other caret position
        /// is left as it is.
        /// </summary>
        private static void AdjustCarretIndexOrMoveToNeighbour(TextBox current, TextBox neighbour)
        {
            if (current.CaretIndex == 1 && neighbour != null)
            {
                neighbour.Focus();
            }
            else if (current.CaretIndex == 0)
            {
                current.CaretIndex++;
            }
        }

        #endregion

        /// <summary>
        /// Removes the selected span so typed input replaces it; with nothing selected the text is
        /// unchanged. Selecting all of 45 leaves an empty box.
        /// </summary>
        private static void TrimSelectedText(TextBox textBox)
        {
            if (textBox.SelectionLength > 0)
            {
                textBox.Text = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength);
            }
        }

        /// <summary>
        /// Builds SelectedTime from the field properties, and is skipped while
        /// SelectedTimePropertyChanged is writing them. In Hours12 mode the hour is made to agree
        /// with the designator: SelectedHour 15 with AM gives 3, and 3 with PM gives 15. Setting
        /// SelectedTime goes through the MinTime/MaxTime coercion, and if the time changes its
        /// callback copies the result back into the fields.
        /// </summary>
        private static void SetNewTime(TimePicker timePicker)
        {
            if (!timePicker.isUpdatingTime)
            {
                int selectedHour = timePicker.SelectedHour;
                if (timePicker.ModeTimeHour == ModeHour.Hours12)
                {
                    if (selectedHour >= 12 && timePicker.SelectedDesignator == timePicker.DesignatorAM)
                        selectedHour -= 12;
                    if (selectedHour < 12 && timePicker.SelectedDesignator == timePicker.DesignatorPM)
                        selectedHour += 12;
                }
                TimeSpan selectedTime = new TimeSpan(selectedHour, timePicker.SelectedMinute, timePicker.SelectedSecond);
                // Comparing first skips SetValue when the fields already describe the current
                // time, as happens when a wrapped field callback runs twice.
                if (timePicker.SelectedTime != selectedTime)
                {
                    timePicker.SelectedTime = selectedTime;
                }
            }
        }

        private void BeginUpdateSelectedTime()
        {
            isUpdatingTime = true;
        }

        private void EndUpdateSelectedTime()
        {
            isUpdatingTime = false;
        }

        /// <summary>
        /// Only SelectedTimePropertyChanged sets and clears this flag; SetNewTime and that callback
        /// both do nothing while it is set.
        /// </summary>
        private bool isUpdatingTime = false;


        /// <summary>
        /// Raises SelectedTimeChanged from this control with the new and previous times; as a
        /// bubbling event it also reaches handlers on ancestor elements.
        /// </summary>
        private void OnTimeSelectedChanged(TimeSpan newTime, TimeSpan oldTime)
        {
            RoutedEventArgs args = new TimeSelectedChangedRoutedEventArgs(SelectedTimeChangedEvent) { NewTime = newTime, OldTime = oldTime };
            RaiseEvent(args);
        }


        #region Notify Property Interface
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when anyone is subscribed. Names are passed
        /// as plain strings, so they must match the property names exactly.
        /// </summary>
        void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion

        #endregion


        #region TestOnly Methods

        /// <summary>
        /// Conditional removes calls to these wrappers from any caller compiled without the
        /// UNIT_TESTS symbol. The wrappers give tests access to the private static helpers.
        /// </summary>
        [Conditional("UNIT_TESTS")]
        public static void ExposeTryFocusNeighbourControl(TextBox currentControl, TextBox leftControl, TextBox rightControl, Key keyPressed)
        {
            TryFocusNeighbourControl(currentControl, leftControl, rightControl, keyPressed);
        }

        [Conditional("UNIT_TESTS")]
        public static void ExposeAdjustCarretIndexOrMoveToNeighbour(TextBox current, TextBox neighbour)
        {
            AdjustCarretIndexOrMoveToNeighbour(current, neighbour);
        }

        [Conditional("UNIT_TESTS")]
        public static void ExposeTrimSelectedText(TextBox textBox)
        {
            TrimSelectedText(textBox);
        }

        #endregion
    }
}
