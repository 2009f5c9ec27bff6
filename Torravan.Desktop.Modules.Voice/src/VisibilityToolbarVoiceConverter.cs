/*
 * Multi-value converter that collapses a voice toolbar when the supervisor mode is BargeIn or
 * Corporate, or when the interaction is IsMonitoredByMe over Cisco Call Manager media. Every other
 * case, including malformed input or a thrown exception, yields Visible.
 */
namespace Torravan.Desktop.Modules.Voice
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Voice.Model.Agents;
    using Torravan.Desktop.Modules.Voice.Model.Interactions;

    public class VisibilityToolbarVoiceConverter : IMultiValueConverter
    {
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Expects exactly two values, a SupervisorMode first and the interaction second;
                // any other shape skips the checks and falls through to Visible.
                if (values != null && values.Length == 2 && values[0] is SupervisorMode)
                {
                    var supervisorMode = (SupervisorMode)values[0];
                    if (supervisorMode == SupervisorMode.BargeIn || supervisorMode == SupervisorMode.Corporate)
                    {
                        return Visibility.Collapsed;
                    }

                    var interactionVoice = values[1] as IInteractionVoice;
                    if (interactionVoice != null && interactionVoice.IsMonitoredByMe)
                    {
                        // Media that is not an IMediaVoice leaves the toolbar visible.
                        IMediaVoice mediaVoice = interactionVoice.Media as IMediaVoice;
                        if (mediaVoice != null && mediaVoice.IsCiscoCallManagerMedia)
                        {
                            return Visibility.Collapsed;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An exception from reading the interaction or its media gives Visible rather than
                // reaching the binding.
                return Visibility.Visible;
            }

            return Visibility.Visible;
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
