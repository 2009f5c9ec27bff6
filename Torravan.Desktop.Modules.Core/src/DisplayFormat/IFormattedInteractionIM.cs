/*
 * Formats an instant-message interaction with the same members as the general interaction
 * contract, except that it has no silent-monitoring status setter. Its consultation flag is named
 * isMarkedConsultation.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedInteractionIM
        : IFormattedObject
    {
        string CaseId { get; set; }

        string MainParty { get; }

        IFormattedObject MainPartyFormattedObject { get; set; }

        string Participants { get; }

        string Type { get; }

        void SetInteractionStatus(IInteractionType interactionType, InteractionStateType interactionStateType, ProfileType profileType, bool isMarkedConsultation);

        void SetInteractionStatusCoaching();

        void AddParty(IFormattedObject party);

        void RemoveParty(IFormattedObject party);
    }
}
