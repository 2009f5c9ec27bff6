/*
 * Decides whether the detail icon shown on mouse-over appears for an interaction. The icon is
 * collapsed for silent monitoring and for interactions this user monitors in barge-in or
 * silent-monitoring mode. Otherwise it shows only when the extension registered for the
 * interaction's Type returns a non-empty image key.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(IInteraction), typeof(Visibility))]
    public class IsRequiredInteractionRegularIconMouseOverDetailVisbililityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first interaction is decided. The loop moves past it only when reading its
            // properties throws.
            foreach (object v in values)
            {
                IInteraction interaction = v as IInteraction;
                if (interaction != null)
                {
                    try
                    {
                        if (interaction.IsSilentMonitoring)
                        {
                            return Visibility.Collapsed;
                        }
                       if (interaction.IsMonitoredByMe)
                        {
                            if (interaction.MonitoringMode == SupervisorMode.BargeIn ||
                                interaction.MonitoringMode == SupervisorMode.SilentMonitoring)
                            {
                                return Visibility.Collapsed;
                            }
                        }
                        // Failures in resolving the extension or fetching its key are swallowed
                        // here, so they collapse the icon rather than moving on to a later
                        // interaction.
                        try
                        {
                            IInteractionControlExtension extension =
                                ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                            if (extension != null && !string.IsNullOrEmpty(extension.GetImageDefinitionKey(interaction)))
                            {
                                return Visibility.Visible;
                            }
                        }
                        catch { }
                        return Visibility.Collapsed;
                    }
                    catch
                    {
                        // Example: for values [interaction A whose IsSilentMonitoring throws,
                        // interaction B], the result is decided by B.
                        continue;
                    }
                }
            }

            // Reached when no value is an interaction, or when every interaction's property reads
            // threw.
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { Binding.DoNothing };
        }
    }
}
