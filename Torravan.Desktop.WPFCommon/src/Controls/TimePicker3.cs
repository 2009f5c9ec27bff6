using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Torravan.Desktop.WPFCommon.Controls
{
	/// <summary>
	/// Represents a TimePicker using the WPFToolkit TimePicker as a starting point
	/// </summary>
	[TemplatePart(Name = "PART_ListMinutes", Type = typeof(ListView))]
	[TemplatePart(Name = "PART_ListHours", Type = typeof(ListView))]
	public class TimePicker3 : Control, INotifyPropertyChanged
	{
		/// <summary>
		/// These bounds are the hour, minute and second parts of MinTime and MaxTime. The hour callback
		/// wraps around inside them; the minute callback does so only in the first and last hours,
		/// and wraps within 0 to 59 in the hours between. Until MinTime or MaxTime is set, its callback
		/// never runs, so the bounds keep these defaults of 0, 23 and 59.
		/// </summary>
		private int HourMaxValue = 23;
		private int HourMinValue;
        private int MinuteMaxValue = 59; 
		private int MinuteMinValue;
        private int SecondMaxValue = 59;
		private int SecondMinValue;

		private ListView listHours;
		private ListView listMinutes;

		#region Public Dependency properties

		/// <summary>
		/// Minimum display time (in case user wants to limit the range that can be selected)
		/// </summary>
		public static readonly DependencyProperty MinTimeProperty =
			DependencyProperty.Register("MinTime",
										typeof(TimeSpan),
										typeof(TimePicker3),
										new UIPropertyMetadata(TimeSpan.MinValue, (sender, e) =>
																					{
																						var control = (TimePicker3)sender;
																						// Only the hour, minute and second parts are copied,
																						// so any days part of MinTime is not reflected in
																						// the wrap-around bounds.
																						control.HourMinValue = control.MinTime.Hours;
																						control.MinuteMinValue = control.MinTime.Minutes;
																						control.SecondMinValue = control.MinTime.Seconds;
																						// Re-running coercion clamps an existing
																						// SelectedTime into the new range straight away,
																						// rather than waiting for its next change.
																						control.CoerceValue(SelectedTimeProperty);
																					})
			);

		/// <summary>
		/// Max display time (in case user wants to limit the range that can be selected). Needs to include the seconds
		/// as one can't rely on the physical Max time being "23:59:59" as it will always revert back to 00:00:00
		/// due to a null check in this control (still not sure why this is done)
		/// </summary>
		public static readonly DependencyProperty MaxTimeProperty =
			DependencyProperty.Register("MaxTime",
										typeof(TimeSpan),
										typeof(TimePicker3),
									   new UIPropertyMetadata(TimeSpan.MaxValue,
															 (sender, e) =>
															 {
																 var control = (TimePicker3)sender;
                                                                 control.HourMaxValue = control.MaxTime.Hours;
                                                                 control.MinuteMaxValue = control.MaxTime.Minutes;
                                                                 control.SecondMaxValue = control.MaxTime.Seconds;
                                                                 // The bounds fields must be updated before coercing,
                                                                 // because the hour and minute callbacks triggered by
                                                                 // the coerced time wrap against them.
                                                                 control.CoerceValue(SelectedTimeProperty);
															 })
			);


		/// <summary>
		/// The main property being exposed to the outside world
		/// </summary>
		public static readonly DependencyProperty SelectedTimeProperty =
			DependencyProperty.Register("SelectedTime",
										typeof(TimeSpan),
										typeof(TimePicker3),
										new UIPropertyMetadata(new TimeSpan(0, 0, 0),
															  SelectedTimePropertyChanged,
															  ForceValidSelectedTime)
			);

		public TimeSpan MinTime
		{
			get { return (TimeSpan)GetValue(MinTimeProperty); }
			set { SetValue(MinTimeProperty, value); }
		}

		public TimeSpan MaxTime
		{
			get { return (TimeSpan)GetValue(MaxTimeProperty); }
			set { SetValue(MaxTimeProperty, value); }
		}

		// Ensure the value being set is within the correct range. If not, let the caller know what they were set...
		private static object ForceValidSelectedTime(DependencyObject sender, object value)
		{
			// This clamps to the whole TimeSpan, seconds included, rather than wrapping. For
			// example, with MinTime 08:30, entering 07:00 yields 08:30.
			var enteredValue = (TimeSpan)value;
			var timeSpan = sender as TimePicker3;
			if (timeSpan != null)
			{
				if (enteredValue < timeSpan.MinTime)
				{
					return timeSpan.MinTime;
				}
				if (enteredValue > timeSpan.MaxTime)
				{
					return timeSpan.MaxTime;
				}
			}
			return enteredValue;
		}

		public TimeSpan SelectedTime
		{
			get { return (TimeSpan)GetValue(SelectedTimeProperty); }
			set { SetValue(SelectedTimeProperty, value); }
		}

	    private static void SelectedTimePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var timePicker = sender as TimePicker3;
			var newTime = (TimeSpan)e.NewValue;
			var oldTime = (TimeSpan)e.OldValue;

			// The flag keeps the hour and minute callbacks' SetNewTime from rebuilding
			// SelectedTime from a half-updated pair, such as a new hour with the old minute.
			if (timePicker != null && !timePicker.isUpdatingTime)
			{
				timePicker.BeginUpdateSelectedTime();
				if (timePicker.SelectedHour != newTime.Hours)
					timePicker.SelectedHour = newTime.Hours;
				if (timePicker.SelectedMinute != newTime.Minutes)
					timePicker.SelectedMinute = newTime.Minutes;
				timePicker.EndUpdateSelectedTime();
                // The event carries the coerced SelectedTime. Seconds in the new value are not
                // pushed to any hour or minute part.
                timePicker.OnTimeSelectedChanged(timePicker.SelectedTime, oldTime);
			}
		}

		public int SelectedHour
		{
			get { return (int)GetValue(SelectedHourProperty); }
			set
			{
				// Bindings and SetValue go straight to the property and skip this setter, so
				// PropertyChanged fires only for CLR assignments.
				SetValue(SelectedHourProperty, value);
				OnPropertyChanged("SelectedHour");
			}
		}

	    public static readonly DependencyProperty SelectedHourProperty =
			DependencyProperty.Register("SelectedHour",
										typeof(int),
										typeof(TimePicker3),
										new UIPropertyMetadata(0,
															  (sender, e) =>
															  {
																  var picker = (TimePicker3)sender;
																  int newHourValue = picker.SelectedHour;
																  // Out-of-range hours wrap instead of clamping. With
																  // the default bounds, -1 becomes 23 and 24 becomes
																  // 0. Reassigning re-enters this callback with an
																  // in-range value, so SetNewTime runs twice; the
																  // second run finds nothing changed.
																  if (newHourValue < picker.HourMinValue)
																  {
																	  newHourValue = picker.HourMaxValue;
																  }
																  else if (newHourValue > picker.HourMaxValue)
																  {
																	  newHourValue = picker.HourMinValue;
																  }
																  if (newHourValue != picker.SelectedHour)
																  {
																	  picker.SelectedHour = newHourValue;
																  }

																  SetNewTime(picker);
															  })
			);

	    public int SelectedMinute
		{
			get { return (int)GetValue(SelectedMinuteProperty); }
			set
			{
				SetValue(SelectedMinuteProperty, value);
				OnPropertyChanged("SelectedMinute");

			}
		}

	    public static readonly DependencyProperty SelectedMinuteProperty =
			DependencyProperty.Register("SelectedMinute",
										typeof(int),
										typeof(TimePicker3),
										new UIPropertyMetadata(0,
															  (sender, e) =>
															  {
																  var picker = (TimePicker3)sender;
																  int newMinuteValue = picker.SelectedMinute;
																  // Minutes wrap the same way as hours: with the
																  // default bounds, 60 becomes 0 and -1 becomes 59.
																  int minuteMin = picker.SelectedHour == picker.HourMinValue ? picker.MinuteMinValue : 0;
																  int minuteMax = picker.SelectedHour == picker.HourMaxValue ? picker.MinuteMaxValue : 59;
																  if (newMinuteValue < minuteMin)
																  {
																	  newMinuteValue = minuteMax;
																  }
																  else if (newMinuteValue > minuteMax)
																  {
																	  newMinuteValue = minuteMin;
																  }
																  if (newMinuteValue != picker.SelectedMinute)
																  {
																	  picker.SelectedMinute = newMinuteValue;
																  }
																  SetNewTime(picker);
															  })
			);


		#endregion

    //Define a Custom Routed Event 
    public static readonly RoutedEvent SelectedTimeChangedEvent = EventManager.RegisterRoutedEvent(
        "SelectedTimeChanged", RoutingStrategy.Bubble, typeof(TimeSelectedChangedEventHandler), typeof(TimePicker3));

    //Provide CLR accessors for the event 
    public event TimeSelectedChangedEventHandler SelectedTimeChanged
    {
        add { AddHandler(SelectedTimeChangedEvent, value); }
        remove { RemoveHandler(SelectedTimeChangedEvent, value); }
    }

	static TimePicker3()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TimePicker3), new FrameworkPropertyMetadata((typeof(TimePicker3))));
		}

		public TimePicker3()
		{
			TimeSpan dummy = SelectedTime; // Ensure the Getter is initialised correctly in the Styling....
		}

    #region GUI Plumbing	

		public override void OnApplyTemplate()
		{
			// Both template parts must exist, because the handlers are attached without a null
			// check.
			listHours = GetTemplateChild("PART_ListHours") as ListView;
			listHours.SelectionChanged += listHours_SelectionChanged;

			listMinutes = GetTemplateChild("PART_ListMinutes") as ListView;
			listMinutes.SelectionChanged += listMinutes_SelectionChanged;

			// Items are selected by their unpadded number text, for example "5" and not "05", so
			// the list values must match that form.
			listHours.SelectedValue = SelectedHour.ToString();
			listMinutes.SelectedValue = SelectedMinute.ToString();
		}

		void listHours_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (listHours.SelectedValue != null)
			{
				// The selected value must be integer text, or Parse throws.
				SelectedHour = Int32.Parse(listHours.SelectedValue.ToString());
			}

			// Marking the event handled stops the list's SelectionChanged from bubbling out as if
			// the picker itself were a selector.
			e.Handled = true; 
		}

		void listMinutes_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (listMinutes.SelectedValue != null)
			{
				SelectedMinute = Int32.Parse(listMinutes.SelectedValue.ToString());
			}

			e.Handled = true; 
		}

		/// <summary>
		/// Validates the new user entered hour is within the proper range and sets the appropiate value
		/// </summary>
		/// <returns>An int of the newly entered hour</returns>
		private int ValidateAndSetHour(string text)
		{
			int newHour = MathUtil.ValidateNumber(text, HourMinValue, HourMaxValue);
			SelectedHour = newHour;
			return newHour;
		}


		/// <summary>
		/// Validates the new user entered minutes is within the proper range and sets the appropiate value
		/// </summary>
		/// <returns>An int of the newly entered minutes</returns>
		private int ValidateAndSetMinute(string text)
		{
			int newMinute = MathUtil.ValidateNumber(text, MinuteMinValue, MinuteMaxValue);
			SelectedMinute = newMinute;
			return newMinute;
		}

		/// <summary>
		/// When a datapart (hours or minutes ( or seconds)) is full, it should try to focus on the next/previous one
		/// </summary>
		private static void TryFocusNeighbourControl(TextBox currentControl, TextBox leftControl, TextBox rightControl, Key keyPressed)
		{
			// If the user is pressing the Left arrow, but not at the start, don't try to move, 
			// instead just give the user time to type their next key
			//hours <- minutes
			if (keyPressed == Key.Left)
			{
				// Focus moves only when the caret is at the edge facing the neighbour; with a null
				// neighbour nothing moves.
				if (leftControl != null && currentControl.CaretIndex == 0)
				{
					leftControl.Focus();
				}
			}
			else if (keyPressed == Key.Right)
			{
				if (rightControl != null && currentControl.CaretIndex == currentControl.Text.Length)
				{
					rightControl.Focus();
				}
			}
		}


		private enum typeOperatorTime
		{
			Hour,
			Minute
		};

		///// <summary>
		///// Adjust the text if it has an overflow
		///// </summary>
		///// <returns>An string with the newText integrated</returns>
		private static string AdjustText(TextBox textBox, string newText)
		{
			// With two digits already present, one is replaced. For "12" with the caret at 0,
			// typing "3" gives "32"; with the caret elsewhere it gives "13".
			if (textBox.Text.Length == 2)
			{
				// if the caret is on the start, then put it before the old text, else put it after
				if (textBox.CaretIndex == 0)
				{
					// swallow the sighing digit
					return newText + textBox.Text[1];
				}
				else
				{
					// swallow the LEADING digit
					return textBox.Text[0] + newText;
				}
			}
			// With fewer than two digits, new text is appended unless the caret is at 0. For "5"
			// with the caret at 1, "3" gives "53".
			if (textBox.CaretIndex != 0)
			{
				return textBox.Text + newText;
			}
			else
			{
				return newText + textBox.Text;
			}
		}

		private static void AdjustCarretIndexOrMoveToNeighbour(TextBox current, TextBox neighbour)
		{
			// move the carret to the left if needed
			if (current.CaretIndex == 1)
			{
				if (neighbour != null)
				{
					neighbour.Focus();
					// ignore the callback carret and index cause they are to specific, we are 
					// interested about the ratio
				}
			}
			else if (current.CaretIndex == 0)
			{
				current.CaretIndex++;
			}
			// keep the carret on the same index
		}

		/// <summary>
		/// get the selected item (if selected) and removes it
		/// </summary>
		private static void TrimSelectedText(TextBox textBox)
		{
			//user has something selected
			if (textBox.SelectionLength > 0)
			{
				textBox.Text = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength);
			}
		}
		#endregion	

		#region Implementation details

		/// <summary>
		/// Set only between BeginUpdateSelectedTime and EndUpdateSelectedTime. It is a plain flag,
		/// so updates must not nest.
		/// </summary>
		private bool isUpdatingTime = false;

		/// <summary>
		/// Sets the new time. no check of validity is done here.
		/// </summary>
		private static void SetNewTime(TimePicker3 timePicker)
		{
			if (!timePicker.isUpdatingTime)
			{
				// Seconds are always 0 here. Assigning goes through coercion, so with MaxTime
				// 17:30, picking 18 and 00 yields 17:30, which the changed callback then pushes
				// back into the hour and minute.
				var newtime = new TimeSpan(timePicker.SelectedHour, timePicker.SelectedMinute, 0);
				if (timePicker.SelectedTime != newtime)
				{
					timePicker.SelectedTime = newtime;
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

        private void OnTimeSelectedChanged(TimeSpan newTime, TimeSpan oldTime)
        {
            var args = new TimeSelectedChangedRoutedEventArgs(SelectedTimeChangedEvent);
            args.NewTime = newTime;
            args.OldTime = oldTime;
            // The event bubbles, so ancestors can handle it without a direct reference to the
            // picker.
            RaiseEvent(args);
        }

		#endregion

        #region Unit Testing Entry points

        // Calls to these are only compiled if UnitTesting is active -- 
        // make the implementation static and inputs parameterized, so there 
        // is no illusion that internal state is somehow being verified by
        // these tests (when that isn't the case)
        [System.Diagnostics.Conditional("UNIT_TESTS")]
        public static void ExposeTryFocusNeighbourControl(TextBox currentControl, TextBox leftControl, TextBox rightControl, Key keyPressed)
        {
            TryFocusNeighbourControl(currentControl, leftControl, rightControl, keyPressed);
        }

        [System.Diagnostics.Conditional("UNIT_TESTS")]
	    public static void ExposeAdjustCarretIndexOrMoveToNeighbour(TextBox current, TextBox neighbour)
		{
			AdjustCarretIndexOrMoveToNeighbour(current,  neighbour);
		}

        [System.Diagnostics.Conditional("UNIT_TESTS")]
        public static void ExposeTrimSelectedText(TextBox textBox)
    {
            TrimSelectedText(textBox);
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }        

        #endregion
    }
}
