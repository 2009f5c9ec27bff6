/*
 * Kinds of party held by IInteractionParty.InteractionPartyType and IBundleParty.PartyType; an
 * unset value reads as Unknown.
 */
namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public enum InteractionPartyType
    {
        Unknown,

        Agent,

        Customer,

        NoAction,

        Remote,

        VirtualCustomer,
        AuxiliaryParty,
        External,
        Other,
        Internal,
        Main,
        From,
        To,
    }
}
