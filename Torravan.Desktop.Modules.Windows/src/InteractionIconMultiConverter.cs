/*
 * Holds two multi-binding converters over interactions. InteractionIconMultiConverter returns the
 * first icon that any bound interaction's type-specific control extension yields, asking for the
 * silent-monitoring icon when the interaction is silently monitored and the PNG media icon
 * otherwise. IsRequiredInteractionSilentIconVisbililityConverter shows a monitoring indicator
 * based on the first bound interaction whose checks complete, with the parameter "Recorded"
 * selecting the variant for recorded calls. Both skip values that throw, and ConvertBack does
 * nothing.
 */
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(IInteraction), typeof(ImageSource))]
    public class InteractionIconMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values are scanned in order and the first non-null icon wins; a value that is not an
            // interaction, has no extension, yields no icon or throws is skipped, so with values
            // [null, an interaction] the second decides.
            foreach (var value in values)
            {
                IInteraction interaction = value as IInteraction;
                if (interaction != null)
                {
                    try
                    {

                        var studioExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                        if (studioExtension != null)
                        {
                            ImageSource icon = null;
                            // A silently monitored interaction gets only the silent icon; if that
                            // is null, the value is skipped without trying the normal media icon.
                            if (interaction.IsSilentMonitoring)
                            {
                                icon = studioExtension.GetInteractionSilentMonitoringMediaIcon(interaction);
                            }
                            else
                            {
                                icon = studioExtension.GetInteractionMediaIcon(interaction, InteractionMediaIconSource.Png);
                            }
                            
                            if (icon != null)
                            {
                                return icon;
                            }
                        }

                    }
                    catch { }

                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { System.Windows.Data.Binding.DoNothing };
        }
    }

    [ValueConversion(typeof(IInteraction), typeof(System.Windows.Visibility))]
    public class IsRequiredInteractionSilentIconVisbililityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {           
            // A missing or non-string parameter becomes a single space, which never equals
            // "Recorded" and so selects the unrecorded variant.
            string parameterString = parameter as string;
            if (parameterString == null)
            {
                parameterString = " ";
            }
            
            System.Windows.Visibility retVal = System.Windows.Visibility.Collapsed;

            // Every path inside the try returns, so the first interaction whose checks do not
            // throw decides; later values are read only after non-interaction values or
            // exceptions.
            foreach (var value in values)

            {
                IInteraction interaction = value as IInteraction;
                 if (interaction != null)
                {

                    try
                    {
                        if (interaction.IsSilentMonitoring)
                        {
                            retVal = System.Windows.Visibility.Visible;
                        }
                        else if (interaction.IsMonitoredByMe)
                        {
                            // Being monitored by this user counts only in Coaching or BargeIn
                            // mode; any other mode leaves the result Collapsed.
                            if (interaction.MonitoringMode == SupervisorMode.Coaching ||
                                interaction.MonitoringMode == SupervisorMode.BargeIn)
                            {
                                retVal = System.Windows.Visibility.Visible;
                            }
                        }

                        // With parameter "Recorded" the indicator can appear only for recorded
                        // calls, and with any other parameter only for unrecorded ones; a silently
                        // monitored recorded call gives Visible for "Recorded" and Collapsed
                        // otherwise.
                        if (interaction.IsCallRecording)
                        {
                            if (parameterString == "Recorded")
                            {
                                return retVal;
                            }

                            return System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            if (parameterString == "Recorded")
                            {
                                return System.Windows.Visibility.Collapsed;
                            }

                        }

                        return retVal;

                    }
                    catch
                    {
                    }
                }
            }

            // Reached when no value is an interaction or each one threw.
            return System.Windows.Visibility.Collapsed;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { System.Windows.Data.Binding.DoNothing };
        }
    }
}
