/*
 * Turns a whole number of seconds into a TimeSpan for display, so 90 becomes 1:30. Any non-int
 * value, null included, yields an empty string, and converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{
	public class IntToTimeSpanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is int)
			{
				int tsValue = (int)value;
				return (new TimeSpan(0, 0, tsValue));
			}
			else
			{
				return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
