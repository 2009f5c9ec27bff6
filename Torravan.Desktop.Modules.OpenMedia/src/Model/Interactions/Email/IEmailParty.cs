using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Email participant. It only adds the release-from-conference flag.
    /// </summary>
    public interface IEmailParty : IInteractionParty
    {
        /// <summary>
        /// TRUE if this party is possible to release from conference
        /// </summary>
        bool IsItPossibleToReleasePartyFromConference { get; set; }
    }
}
