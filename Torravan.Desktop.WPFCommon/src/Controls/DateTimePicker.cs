/*
 * Keeps a nullable date and time in DateTimeSelected while the inherited SelectedDate holds only
 * its date part. Each change to one pushes into the other, and the date comparison in the
 * SelectedDateChanged handler stops the two from feeding each other forever.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Date picker whose value is a date and time: picking a day keeps the time of day of the
    /// value. IsDropDownOpened is raised when its calendar opens or closes.
    /// </summary>
    public class DateTimePicker : DatePicker
    {
        /// <summary>
        /// Only the date part reaches SelectedDate. For example, 3 May 14:30 shows as 3 May.
        /// </summary>
        public static readonly DependencyProperty DateTimeSelectedProperty = DependencyProperty.Register("DateTimeSelected", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).SelectedDate = ((DateTime?)e.NewValue)?.Date));

        public event DependencyPropertyChangedEventHandler IsDropDownOpened;

        public DateTimePicker()
        {
            SelectedDateChanged += (sender, e) =>
            {
                var date = SelectedDate;
                var time = DateTimeSelected.HasValue ? DateTimeSelected.Value.TimeOfDay : TimeSpan.Zero;
                // When the property callback has just set SelectedDate, the dates already match,
                // so nothing is written back and the time of day survives. Picking 5 May while the
                // value is 3 May 14:30 gives 5 May 14:30. Picking a day with no prior value gives
                // midnight, and clearing the day gives null.
                if (date.HasValue != DateTimeSelected.HasValue || (date.HasValue && date.Value.Date != DateTimeSelected.Value.Date))
                    DateTimeSelected = date.HasValue ? date.Value.Date + time : (DateTime?)null;
            };
            // The event args reuse IsDropDownOpenProperty with old and new open states.
            CalendarOpened += (sender, e) => OnIsDropDownOpened(false, true);
            CalendarClosed += (sender, e) => OnIsDropDownOpened(true, false);
        }

        public DateTime? DateTimeSelected
        {
            get { return (DateTime?)GetValue(DateTimeSelectedProperty); }
            set { SetValue(DateTimeSelectedProperty, value); }
        }

        private void OnIsDropDownOpened(bool oldValue, bool newValue)
        {
            var handler = IsDropDownOpened;
            if (handler != null) handler(this, new DependencyPropertyChangedEventArgs(IsDropDownOpenProperty, oldValue, newValue));
        }
    }
}
