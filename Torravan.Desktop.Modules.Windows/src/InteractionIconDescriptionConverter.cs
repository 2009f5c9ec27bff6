/*
 * Produces the text describing an interaction's icon, by priority: the media name when Media
 * exists and has a non-empty name, a translated label for the two preview types, otherwise the raw
 * Type string. A value that is not an interaction gives null.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows
{
    [ValueConversion(typeof(IInteraction), typeof(string))]
    public class InteractionIconDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = value as IInteraction;
            if (interaction != null)
            {
                if (interaction.Media != null && !string.IsNullOrEmpty(interaction.Media.Name))
                {
                    return interaction.Media.Name;
                }
                else if (interaction.Type == "InteractionPullPreview")
                {
                    return LanguageDictionary.Current.Translate<string>("Outbound.InteractionPullPreview.Type", "Text");
                }
                else if (interaction.Type == "InteractionGMECallbackPreview")
                {
                    return LanguageDictionary.Current.Translate<string>("Outbound.InteractionPullPreview.Type", "Text");
                }

                // Any other type without a media name shows its Type string untranslated.
                return interaction.Type;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
