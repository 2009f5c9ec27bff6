/*
 * Participant in an SMS session: the core interaction party plus a party type, a nickname and a
 * person id.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Unknown comes first, so it has the value 0, which is the default of an unset SmsPartyType.
    /// </summary>
    public enum SmsPartyType
    {
        Unknown,
        Client,
        Agent,
        Supervisor,
        External,
        OtherAgent
    }

    public interface ISmsParty : IInteractionParty
    {
        /// <summary>
        /// Type of a party
        /// </summary>
        SmsPartyType PartyType { get; }

        string NickName { get; set; }
        
        string PersonId { get; set; }
    }
}
