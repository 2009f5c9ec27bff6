using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Members shared by the main chat and the chat consultation. IInteractionChatConsult
    /// re-declares IsInProgressAttemps and IsOpenedOneTime with setters, which this interface only
    /// exposes for reading.
    /// </summary>
    public interface IInteractionChatCommon
    {
        /// <summary>
        /// My DN Nickname in current interaction intance
        /// </summary>
        string MyNickName { get; set; }

        /// <summary>
        /// My DN Person ID  in current interaction intance
        /// </summary>
        string MyPersonId { get; set; }

        /// <summary>
        /// My DN User ID
        /// In fact it is agent's login ID
        /// </summary>
        string MyUserId { get; }

        /// <summary>
        /// For read only
        /// </summary>
        Visibility MyVisibility { get; set; }

        /// <summary>
        /// For read only
        /// </summary>
        Visibility MyPreviousVisibility { get; set; }

        /// <summary>
        /// My (Agent Client)  join date (Current)
        /// </summary>
        DateTime? MyJoinedDate { get; set; }

        /// <summary>
        /// Gets the Position that a Chat Room participant currently occupies. Returns null if the participant's 
        /// specified by id parameter is either not participant of this Chat Room or not active in it. 
        /// </summary>
        /// <param name="id"> A Chat Room participant's user ID</param>
        /// <returns>A Chat Room client's currect position</returns>
        IChatParty GetChatParty(String id);

        /// <summary>
        /// It is chat session start time
        /// </summary>
        DateTime SessionStartDate { get; }

        /// <summary>
        /// Enterprise Interaction
        /// </summary>
         IChatInteraction EntrepriseChatInteractionCurrent { get; }

        /// <summary>
        /// Gets the transcript of the completed chat session or chat room. All stored chat events are sorted in
        /// chronological order, independent of their types.
        /// </summary>
        ObservableCollection<ICollection<IChatEvent>> ChatEvents { get; }

        /// <summary>
        /// True if an attempt at a join is in progress
        /// </summary>
        bool IsInProgressAttemps { get; }

        /// <summary>
        /// True if Open Media Opened windows one time to show xref's params, attached data
        /// </summary>
        bool IsOpenedOneTime { get; }
    }
}
