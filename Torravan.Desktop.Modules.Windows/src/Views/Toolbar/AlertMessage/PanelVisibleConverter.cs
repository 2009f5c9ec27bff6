/*
 * Maps between Visibility and bool for two-way binding. Only Visible converts to true, while
 * Hidden, Collapsed or a non-Visibility value converts to false. Converting back, true gives
 * Visible, and false, null or any non-bool gives Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage
{
	public class PanelVisibleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is Visibility)
			{
				Visibility isVisible = (Visibility)value;
				if (isVisible == Visibility.Visible)
				{
					return true;
				}
			}
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is bool)
			{
				bool boolIsVisible = (bool)value;
				if (boolIsVisible)
				{
					return Visibility.Visible;
				}
			}
			// Collapsed rather than Hidden, so a hidden panel gives up its layout space.
			return Visibility.Collapsed;
		}
	}
}
