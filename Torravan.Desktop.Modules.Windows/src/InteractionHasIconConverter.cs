/*
 * Maps an interaction to Visible only when the control extension registered in the shared
 * container under the interaction's Type returns a PNG media icon for it. Any other value, no
 * extension, a null icon or an exception yields Collapsed. It performs the same lookup as
 * InteractionIconConverter, so visibility and the image agree.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.Windows
{
    /// <summary>
    /// Convert interaction object to Visible if its interaction control extension provides a media icon
    /// </summary>
    [ValueConversion(typeof(IInteraction), typeof(Visibility))]
    public class InteractionHasIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = value as IInteraction;
            if (interaction != null)
            {
                try 
                { 

                // Errors from resolving the extension or building the icon fall into the empty
                // catch and end as Collapsed; the icon itself is discarded, since only its
                // presence matters.
                var studioExtension = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                if (studioExtension != null)
                {
                    var icon = studioExtension.GetInteractionMediaIcon(interaction, InteractionMediaIconSource.Png);                    
                    if (icon != null)
                    {
                        return Visibility.Visible;
                    }
                }

                } catch  {}
                
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
