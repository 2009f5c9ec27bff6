/*
 * Binding converters for the chat view: one decides whether the message send area is shown from
 * the bound chat view model and its interaction's state, the other returns the bound value
 * unchanged.
 */
using System;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Data;
using Microsoft.Practices.Unity;
using System.Windows;
using Torravan.Desktop.Modules.OpenMedia.Interactions.Chat;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Threading;
using System.Windows.Controls;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView
{
	public class SendAreaVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			IChatViewModel chatViewModel = null;
			// Values are scanned in order, and a view model that matches no rule does not end the
			// scan, so a later value can still decide.
			foreach (object o in values)
			{
				chatViewModel = o as IChatViewModel;
				if (chatViewModel != null)
				{
					if (chatViewModel.Interaction != null)
					{
						// An idle interaction hides the send area before any supervision check.
						if (chatViewModel.Interaction.IsIdle)
						{
							return Visibility.Collapsed;
						}
						IInteractionChat interactionChat1 = chatViewModel.Interaction as IInteractionChat;
						// When this user monitors the chat, only Coaching or Intrusion mode shows
						// the send area; any other mode hides it.
						if ((interactionChat1 != null) && (interactionChat1.IsMonitoredByMe))
						{
							if ((interactionChat1.MonitoringMode == SupervisorMode.Coaching) || (interactionChat1.MonitoringMode == SupervisorMode.Intrusion))
							{
								return Visibility.Visible;
							}
							else
							{
								return Visibility.Collapsed;
							}
						}
					}
					// A supervision room shows the area; otherwise it shows when IsMyVisibilityInt
					// is false, and when that is true the scan moves on.
					if (chatViewModel.IsSupervisionRoom)
					{
						return Visibility.Visible;
					}
					else if (!chatViewModel.IsMyVisibilityInt)
					{
						return Visibility.Visible;
					}
				}
			}
			// With no view model among the values, or none matching a rule, the area is collapsed.
			return Visibility.Collapsed;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
	public class TestConverter :IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
