/*
 * Formats an interaction with a settable CaseId and read-only MainParty, Participants and Type
 * strings, and also exposes the main party as a settable formatted object. Status comes from type,
 * state, profile and a consultation flag, or is set to coaching or silent monitoring. Parties are
 * added or removed as formatted objects.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedInteraction
        : IFormattedObject
    {
        string CaseId { get; set; }

        string MainParty { get; }

        IFormattedObject MainPartyFormattedObject { get; set; }

        string Participants { get; }

        string Type { get; }

        void SetInteractionStatus(IInteractionType interactionType, InteractionStateType interactionStateType, ProfileType profileType, bool isConsultation);

        void SetInteractionStatusCoaching();

        void SetInteractionStatusSilentMonitoring();

        void AddParty(IFormattedObject party);

        void RemoveParty(IFormattedObject party);
    }
}
