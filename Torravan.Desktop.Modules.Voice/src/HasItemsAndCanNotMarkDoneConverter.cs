namespace Torravan.Desktop.Modules.Voice
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Voice.Model.Agents;
    using Torravan.Desktop.Modules.Voice.Model.Interactions;

    /// <summary>
    /// Used to convert the HasItems interaction and the CanMarkDone property of the interaction in a
    /// visibility of the button.  The button must be enabled if the has item is false or the can mark done is true
    /// </summary>
    public class HasItemsAndCanNotMarkDoneConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert a HasItems boolean, the SupervisorMode, the voice interaction and the CanMarkDone boolean in Visiblity 
        /// </summary>
        /// <param name="values">the list of incoming values (boolean for hasItems, supervisorMode (can be null),
        /// the voice interaction and boolean for CanMarkDone (can be null))</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>the result value</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Incorect value return Visible
            if (values == null || values.Length != 4)
            {
                return Visibility.Visible;
            }

            // A missing or non-boolean HasItems value gives null and so Visible.
            bool? hasItem = values[0] as bool?;

            // No value return Visible
            if (hasItem == null)
            {
                return Visibility.Visible;
            }

            // With items return Collapsed
            if ((bool)hasItem)
            {
                // Collapsed as soon as there are items, before the supervisor mode is even read.
                return Visibility.Collapsed;
            }

            // The supervisor mode must be a SupervisorMode; null or any other type gives Visible
            // rather than being treated as no supervision.
            SupervisorMode? supervisor = values[1] as SupervisorMode?;

            // No value return Visible
            if (supervisor == null)
            {
                return Visibility.Visible;
            }

            // Supervisor and Monitoring CiscoCallMananger don't apply them
            bool toApply = true;
            // Same hiding rule as VisibilityToolbarVoiceConverter: Barge or Corporate mode, or a
            // call monitored by me on Cisco Call Manager media, means the normal Visible result
            // does not apply.
            if (supervisor.Value == SupervisorMode.BargeIn || supervisor.Value == SupervisorMode.Corporate)
            {
                toApply = false;
            }

            if (toApply)
            {
                IInteractionVoice interactionVoice = values[2] as IInteractionVoice;
                if (interactionVoice != null && interactionVoice.IsMonitoredByMe)
                {
                    IMediaVoice mediaVoice = interactionVoice.Media as IMediaVoice;
                    if (mediaVoice != null && mediaVoice.IsCiscoCallManagerMedia)
                    {
                        toApply = false;
                    }
                }
            }

            // No apply, return visible only when it can be marked done
            if (!toApply)
            {
                // When the rule does not apply, visibility depends on the fourth value alone; null
                // or a non-boolean counts as false and collapses.
                bool? isDone = values[3] as bool?;
                if (isDone != null && isDone == true)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            // No items, a known supervisor mode and no hiding rule: Visible regardless of the
            // fourth value.
            return Visibility.Visible;
        }

        /// <summary>
        /// not used
        /// </summary>
        /// <param name="values">not used</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>not used</returns>
        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
