/*
 * Value converter that returns the double 0.0 for a null value and 1.0 for anything else.
 * ConvertBack hands the value back unchanged.
 */
using System;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage
{
	public class LastAlertIsEmpty : IValueConverter
	{

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
				return 0.0;
			return 1.0;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value;
		}
	}
}
