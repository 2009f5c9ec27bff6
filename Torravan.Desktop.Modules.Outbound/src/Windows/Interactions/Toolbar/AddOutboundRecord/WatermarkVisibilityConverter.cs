/*
 * Multi-value converter that returns Visible only when it receives exactly three values typed
 * Visibility, bool and bool, with the first Visible and the second true. For example, (Visible,
 * true, false) gives Visible, while (Visible, false, true) or a wrong count gives Collapsed.
 */
#pragma warning disable 1591

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.AddOutboundRecord
{
	using System;
	using System.Windows;
	using System.Windows.Data;
	using System.Globalization;

	public class WatermarkVisibilityConverter : IMultiValueConverter
	{
		public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
		{
			if (values.Length == 3 && values[0] is Visibility && values[1] is bool && values[2] is bool)
			{
				if (((Visibility)values[0] == Visibility.Visible) && (bool)values[1] == true)
				{
					return Visibility.Visible;
				}
			}

			return Visibility.Collapsed;
		}

		/// <summary>
		/// Only the forward direction is supported; converting back always throws.
		/// </summary>
		public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
#pragma warning restore 1591
