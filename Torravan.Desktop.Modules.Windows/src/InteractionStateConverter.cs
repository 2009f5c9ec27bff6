/*
 * Produces the state label for an interaction by handing it to the interaction control extension
 * registered under the interaction's Type in the shared container. Any party from a bound party
 * view model goes along with it. With no interaction among the values, it returns the translated
 * unknown-state text instead.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView.Party;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows
{
    public class InteractionStateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IInteraction interaction = null;
            BundleParty party = null;
            IPartyViewModel pvm = null;
            // Later values overwrite earlier ones of the same kind, so the last interaction and
            // the last party view model win. A value that is both kinds counts only as an
            // interaction, and null values match neither.
            foreach (object v in values)
            {
                if (v is IInteraction)
                {
                    interaction = v as IInteraction;
                }
                else if (v is IPartyViewModel)
                {
                    pvm = v as IPartyViewModel;
                    if (pvm != null)
                    {
                        party = pvm.Party;
                    }
                }
            }

            if (interaction != null)
            {
                IInteractionControlExtension interactionExt =
                    ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interaction.Type);
                // party is still null here when no party view model was bound, and is passed on as
                // null.
                return interactionExt.GetInteractionStateLabel(interaction, party);
            }
            return LanguageDictionary.Current.Translate<string>("State.Interaction.Unknown", "Text");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new Object[] { Binding.DoNothing };
        }
    }
}
