using System;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{
	public class GMECallbackScheduleVisibilityConverter : IMultiValueConverter
	{
		/// <summary>
		/// Needs at least seven values, or the button is collapsed. values[3] is never read. It is
		/// visible only when the button is visible or enabled, the schedule type is not
		/// InteractionCallback, no event id is set, and the case holds no email or SMS interaction.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			bool isVisible = false;
			bool isEnabled = false;
			string scheduleType = "";
			string eventId = null;
			bool emailInteractionInCase = false;
			bool smsInteractionInCase = false;

			if (values != null && values.Length >= 7)
			{
				// Button Visibility
				if (values[0] is bool)
				{
					isVisible = (bool)values[0];
				}

				// Button IsEnabled
				if (values[1] is bool)
				{
					isEnabled = (bool)values[1];
				}

				// Schedule Type
				if (values[2] is string)
				{
					scheduleType = (string)values[2];
				}

				// Reschedule in progress on another interaction
				if (values[4] is string)
				{
					eventId = (string)values[4];
				}

				// there is an email interaction in the case
				if (values[5] is bool)
				{
					emailInteractionInCase = (bool)values[5];
				}

				// there is an sms interaction in the case (OS-1343)
				if (values[6] is bool)
				{
					smsInteractionInCase = (bool)values[6];
				}

				// Button final visibility
				if (isVisible || isEnabled)
				{
					// Computed only for VISIBLE or ENABLED Buttons
					if (scheduleType == "InteractionCallback" || !String.IsNullOrEmpty(eventId))
					{
						return Visibility.Collapsed;
					}

					// OS-1343: Always hide the Interaction ScheduleCallback if there is an email/SMS interaction which is going to be activated or is already in the case
					if (emailInteractionInCase || smsInteractionInCase)
					{
						return Visibility.Collapsed;
					}

					// OS-1343: Always show the new Interaction ScheduleCallback if there is no email/SMS interaction in the case
					return Visibility.Visible;
				}
			}
			return Visibility.Collapsed;
		}


		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// Nothing is written back to any source.
			return new object[] { System.Windows.Data.Binding.DoNothing };
		}
	}
}
