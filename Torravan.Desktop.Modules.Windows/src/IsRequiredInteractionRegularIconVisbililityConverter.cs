/*
 * Decides whether the regular or the recorded call icon appears for an interaction, using the
 * binding parameter to choose the variant. Monitoring checks run first and hide both variants. The
 * recording flag then rules out one variant, and only after that is the container consulted for
 * the extension that supplies the image key. Exceptions are handled at two levels, which decides
 * whether a failure collapses the icon or moves on to the next bound value.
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
    public class IsRequiredInteractionRegularIconVisbililityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Shows the regular icon for the first interaction among the bound values, when its
        /// extension supplies an image key. With the parameter "Recorded" it tracks the recorded
        /// variant, which appears only for a recording call whose extension supplies a recorded image key.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A parameter that is null or not a string becomes a single space, which never equals
            // "Recorded", so the regular variant is used; every other string behaves the same way.
            string kind = parameter as string;
            if (kind == null)
            {
                kind = " ";
            }
            
            foreach (object v in values)
            {
                IInteraction interaction = v as IInteraction;
                if (interaction != null)
                {
                    try
                    {
                        // Silent monitoring is checked before recording, so neither variant shows
                        // for it.
                        if (interaction.IsSilentMonitoring)
                        {
                            return Visibility.Collapsed;
                        }
                        // The user's own barge-in or silent-monitoring session also hides both
                        // variants; other monitoring modes continue to the recording check.
                        if (interaction.IsMonitoredByMe)
                        {
                            if (interaction.MonitoringMode == SupervisorMode.BargeIn ||
                                interaction.MonitoringMode == SupervisorMode.SilentMonitoring)
                            {
                                return Visibility.Collapsed;
                            }
                        }
                        // A recording call hides the regular variant, and a call that is not
                        // recording hides the recorded one. The variant left goes on to ask the
                        // extension for its image key.
                        if (interaction.IsCallRecording)
                        {
                            if (kind != "Recorded")
                            {
                                return Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            if (kind == "Recorded")
                            {
                                return Visibility.Collapsed;
                            }
                        }

                        // Errors from resolving the extension or reading its key are swallowed and
                        // end in Collapsed for this interaction, instead of trying a later one. A
                        // null extension ends the same way.
                        try
                        {
                            IInteractionControlExtension extension =
                                ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);

                            if (extension != null)
                            {

                                string imageKey = null;


                                // Example: with parameter "Recorded" and IsCallRecording true, the
                                // recorded key is requested. If that key is null or empty, the
                                // icon collapses even when a regular key exists.
                                if (kind == "Recorded")
                                {
                                    imageKey = extension.GetImageRecordedDefinitionKey(interaction);
                                }
                                else
                                {
                                    imageKey = extension.GetImageDefinitionKey(interaction);
                                }

                                if (!string.IsNullOrEmpty(imageKey))
                                {
                                    return Visibility.Visible;
                                }

                            }
                        }
                        catch { }
                        return Visibility.Collapsed;
                    }
                    catch
                    {
                        // Only an exception from the interaction's own property reads skips to the
                        // next bound value.
                        continue;
                    }
                }
            }
            // Reached when no value is an interaction, or when all of them threw on their property
            // reads.
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { Binding.DoNothing };
        }
    }
}
