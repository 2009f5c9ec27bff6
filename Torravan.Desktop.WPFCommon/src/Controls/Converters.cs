/*
 * Value converters for WPF bindings: one halves a positive double, one maps a bool to Visibility,
 * and a multi-binding converter halves a width only while a bool flag is true. Each falls back to
 * 0.0 or Collapsed on null or wrongly typed input rather than throwing. None of them convert back;
 * ConvertBack returns null for any input.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
	/// <summary>
	/// Halves a bound double, e.g. 300.0 gives 150.0; non-double input, zero and negative values
	/// all give 0.0, so the result is never negative.
	/// </summary>
	public class DivideByTwo : IValueConverter
	{
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if ((value == null) || (value is double == false))
			{
				return 0.0;
			}

			if ((double)value > 0.0)
			{
				return (double)value / 2.0;
			}

			return 0.0;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Only a boxed true gives Visible; false, null or any other type gives Collapsed, which also
	/// frees the element's layout space.
	/// </summary>
	public class BoolToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if ((value == null) || (value is bool == false))
			{
				return Visibility.Collapsed;
			}

			if ((bool)value == true)
			{
				return Visibility.Visible;
			}

			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Expects values[0] as a bool flag and values[1] as a double width, e.g. (true, 240.0) gives
	/// 120.0 and (false, 240.0) gives 0.0.
	/// </summary>
	public class VisibilityColumnHistoryMultiConverter : System.Windows.Data.IMultiValueConverter
	{
		public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The flag's type is checked before the width's; a wrong type in either slot yields
			// 0.0.
			if ((values == null) || (values[0] is bool == false))
			{
				return 0.0;
			}
            
            if ((values == null) || (values[1] is double == false))
            {
                return 0.0;
            }

            bool visibility = (bool)values[0];
            double valueHistoryColumnWidth = (double)values[1];

            if (visibility == false)
            {
                return 0.0;
            }

            // A zero or negative width gives 0.0, as in DivideByTwo.
            if ((double)values[1] > 0.0)
            {
                return (double)values[1] / 2.0;
            }

            return 0.0;
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
    
}
