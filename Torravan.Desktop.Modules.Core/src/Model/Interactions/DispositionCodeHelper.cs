/*
 * Decides whether an interaction's disposition code can be edited by combining the votes of the
 * supplied enablement extensions. Only extensions whose IsApplicable returns true for the
 * interaction vote. Votes are grouped by category: a category allows editing if any of its
 * extensions does, and the final answer requires every category to allow it. The result is null
 * when no extension applied, so callers can tell "no opinion" apart from false.
 */
using System.Collections.Generic;
using System.Linq;

using Torravan.Enterprise.Agent;



namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public class DispositionCodeHelper
    {
        public static bool? IsDispositionCodeEditable(IInteraction interaction,
            IList<IDispositionCodeEnablementExtension> dispositionCodeEnablementExtensionList)
        {
            // Determine Disposition-Code availability from category-level
            var CategoryLevelAvailability = new Dictionary<DispositionCodeEnablementCategory, bool>();
            bool availability;
            foreach (IDispositionCodeEnablementExtension ext in dispositionCodeEnablementExtensionList)
            {
                if (ext.IsApplicable(interaction))
                {
                    availability = ext.CanSetDispositionCode(interaction);
                    if (CategoryLevelAvailability.ContainsKey(ext.Category))
                    {
                        // Within one category the votes are ORed, so a single true wins: votes
                        // false then true for the same category leave that category at true.
                        CategoryLevelAvailability[ext.Category] = availability ||
                            CategoryLevelAvailability[ext.Category];
                    }
                    else
                    {
                        CategoryLevelAvailability[ext.Category] = availability;
                    }
                }
            }

            // Determine Disposition-code availability from category-level availability
            bool? FinalAvailability = null;
            foreach (bool item in CategoryLevelAvailability.Values)
            {
                // The first category value seeds the result and later ones are ANDed in, so
                // categories {A: true, B: false} give false.
                FinalAvailability = FinalAvailability == null ? item : FinalAvailability.Value && item;
            }

            // Still null if the list was empty or no extension applied.
            return FinalAvailability;
        }
    }
}
