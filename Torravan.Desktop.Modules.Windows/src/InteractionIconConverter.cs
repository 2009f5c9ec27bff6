/*
 * Supplies the image for an interaction by asking the control extension registered under the
 * interaction's Type for its PNG media icon. A non-interaction value, no extension, a null icon or
 * any exception gives null, leaving the bound image empty.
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
    [ValueConversion(typeof(IInteraction), typeof(ImageSource))]
    public class InteractionIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = value as IInteraction;
            if (interaction != null)
            {
                try 
                { 

                // Resolution is keyed by the Type string, so each interaction type needs its own
                // named registration; a failure here is swallowed by the catch below and shows as
                // no icon.
                var studioExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                if (studioExtension != null)
                {
                    ImageSource icon = studioExtension.GetInteractionMediaIcon(interaction, InteractionMediaIconSource.Png);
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
}
