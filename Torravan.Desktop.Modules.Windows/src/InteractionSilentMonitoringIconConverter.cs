/*
 * Four single-value converters that each resolve the control extension registered under an
 * interaction's Type and forward to one of its silent-monitoring methods: the icon, the icon's
 * definition key, the recorded icon, or the recorded icon's definition key. The two image
 * converters are marked Obsolete. In each one a non-interaction value, an unresolved extension or
 * any exception gives null, and ConvertBack does nothing.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Windows
{
    /// <summary>
    /// Converter to requested silent monitoring icon in the according interaction control extension
    /// </summary>
    [Obsolete("Since 8.5")]
    [ValueConversion(typeof(IInteraction), typeof(ImageSource))]
    public class InteractionSilentMonitoringIconConverter : IValueConverter
    {
        /// <summary>
        /// Returns the extension's silent-monitoring image; a null image and a swallowed failure
        /// both reach the null at the end.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = value as IInteraction;
            if(interaction != null)
            {
                 try 
                 { 
                    // The extension is resolved anew on every conversion; nothing is cached
                    // between calls.
                    var dynamicExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                    if(dynamicExtension != null)
                    {
                        ImageSource icon = dynamicExtension.GetInteractionSilentMonitoringMediaIcon(interaction);
                        if (icon != null)
                        {
                            return icon;
                        }
                    }
                } catch  {}
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>
    /// Converter to requested silent monitoring icon definition key in the according interaction control extension
    /// </summary>
    [ValueConversion(typeof(IInteraction), typeof(string))]
    public class InteractionSilentMonitoringIconKeyConverter : IValueConverter
    {
        /// <summary>
        /// Unlike the image converters, this hands back the extension's key directly, so a null key
        /// passes through as null and the target receives a string key rather than an image.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = value as IInteraction;
            if (interaction != null)
            {
                try
                {
                    // Failures in resolving the extension or in building the key are swallowed, so
                    // a broken extension looks the same as a missing key.
                    var dynamicExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                    if (dynamicExtension != null)
                    {
                        return dynamicExtension.GetInteractionSilentMonitoringMediaIconDefinitionKey(interaction);
                    }
                }
                catch { }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }



    /// <summary>
    /// Converter to requested silent monitoring record icon in the according interaction control extension
    /// </summary>
    [System.Obsolete("Sinece 8.5")]
    [ValueConversion(typeof(IInteraction), typeof(ImageSource))]
    public class InteractionRecordSilentMonitoringIconConverter : IValueConverter
    {
        /// <summary>
        /// Same lookup as the silent-monitoring icon converter, but asks the extension for the
        /// recorded variant of the icon.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = value as IInteraction;
            if (interaction != null)
            {
                try
                {
                    var dynamicExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                    if (dynamicExtension != null)
                    {
                        ImageSource icon = dynamicExtension.GetInteractionSilentMonitoringMediaIconRecorded(interaction);
                        if (icon != null)
                        {
                            return icon;
                        }
                    }
                }
                catch { }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }


    /// <summary>
    /// Converter to requested silent monitoring recordicon definition KEY in the according interaction control extension
    /// </summary>
    [ValueConversion(typeof(IInteraction), typeof(string))]
    public class InteractionRecordSilentMonitoringIconKeyConverter : IValueConverter
    {
        /// <summary>
        /// String-key counterpart of the recorded icon converter; as with the other key converter,
        /// the extension's result is returned without a null check.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = value as IInteraction;
            if (interaction != null)
            {
                try
                {
                    // Keyed by the interaction's Type, so a type with no registered extension ends
                    // either in the catch or in the null below.
                    var dynamicExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                    if (dynamicExtension != null)
                    {
                        return dynamicExtension.GetInteractionSilentMonitoringMediaIconRecordedDefinitionKey(interaction);
                    }
                }
                catch { }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

}
