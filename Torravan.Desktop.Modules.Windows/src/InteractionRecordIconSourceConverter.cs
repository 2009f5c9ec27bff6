/*
 * Picks an image resource key, not an image, for voice interactions: the recording variant when
 * the CoreOptions task flag for monitoring recordings is on, the plain voice key when it is off.
 * Non-voice interactions and other values give null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Core;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(IInteraction), typeof(string))]
    public class InteractionRecordIconSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = value as IInteraction;
            if (interaction != null && interaction.Type == "InteractionVoice")
            {
                // The flag is read on every conversion rather than cached, so a later
                // re-evaluation of the binding reflects the current setting.
                if (!CoreOptions.Default.Task["InteractionWorkspace.Voice.canMonitorRecording"])
                {
                    return "Common.Images.Media.Voice";
                }
                else
                {
                    return "Common.Images.Media.Voice.Recording";
                }
            }            

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
