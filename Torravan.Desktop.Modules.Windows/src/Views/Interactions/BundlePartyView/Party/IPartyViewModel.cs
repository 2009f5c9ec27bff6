/*
 * Declares the model for one bundle party, holding the BundleParty it shows.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView.Party
{
    public interface IPartyViewModel
    {
        BundleParty Party { get; set; }
    }
}
