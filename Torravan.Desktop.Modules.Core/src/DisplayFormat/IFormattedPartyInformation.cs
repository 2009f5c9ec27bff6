/*
 * Offers a set-only RelatedInteraction, so callers can assign it but cannot read it back.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedPartyInformation
    {
        IInteraction RelatedInteraction { set; }
    }
}
