using System;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Party roles in a chat. Unknown is the first member, so it is the default value.
    /// </summary>
    public enum ChatPartyType
    {
        Unknown,
        Client,
        Agent,
        Supervisor,
        External,
        System
    }

    /// <summary>
    /// Internal command codes for chat context actions. None is first and is therefore the default.
    /// </summary>
    internal enum CommandChatContextCommand
    {
        None,
        CloseInteraction,
        CloseInteractionConsult,
        JoinChat
    }

    /// <summary>
    /// Chat participant, adding the nickname, person id and visibility used for monitoring.
    /// </summary>
    public interface IChatParty : IInteractionParty
    {
        /// <summary>
        /// Type of a party
        /// </summary>
        ChatPartyType PartyType { get; }

        /// <summary>
        /// Nickname and PersonId are both settable, so a party's identity can change after it is
        /// created.
        /// </summary>
        string NickName { get; set; }

        string PersonId { get; set; }

        /// <summary>
        /// TRUE if this chatParty is possible to release from conference (applies only to internal participants)
        /// </summary>
        bool IsItPossibleToReleasePartyFromConference { get; set; }

        /// <summary>
        /// [en] Visibility of a party before other internally initiated actions (like Monitoring)
        /// [fr] Visibilité d'une partie avant d'autres actions engagées par l'intérieur (comme Monitoring)
        /// </summary>
        Visibility PreviousVisibility { get; set; }

        /// <summary>
        /// Jointime seconds shift between the current agent and a chatParty
        /// </summary>
        int JoinTimeShift { get; set; }
    }
}
