/*
 * Formats a voice interaction with a settable CaseId, read-only MainParty, Participants and Type
 * strings, and a settable main party object. Status comes from type, state, profile and a
 * consultation flag, or is set to coaching or silent monitoring. Parties are added and removed as
 * formatted objects.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedInteractionVoice
        : IFormattedObject
    {
        string CaseId { get; set; }

        string MainParty { get; }

        IFormattedObject MainPartyFormattedObject { get; set; }

        string Participants { get; }

        string Type { get; }

        void SetInteractionStatus(IInteractionType interactionType, InteractionStateType interactionStateType, ProfileType profileType, bool isMarkedConsultation);

        void SetInteractionStatusCoaching();

        void SetInteractionStatusSilentMonitoring();

        void AddParty(IFormattedObject party);

        void RemoveParty(IFormattedObject party);
    }
}
