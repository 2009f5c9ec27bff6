/*
 * Contract for recording interactions in UCS: registering, creating and stopping interactions,
 * reading and saving notepads, and updating stored content and attached data. Open-media variants
 * are keyed by a UCS interaction id string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Torravan.Platform.Commons.Collections;

using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Contacts
{
    public interface IContactHistoric
    {
        void Register();
        void Unregister();
        /// <summary>
        /// The first two StoppedInteractionUCS overloads return void and differ only in taking a
        /// disposition code string or an attribute dictionary; the third takes
        /// IIWInteractionContent and returns bool.
        /// </summary>
        void StoppedInteractionUCS(IInteraction interaction, string dispositionCodeValue);
        void StoppedInteractionUCS(IInteraction interaction, IDictionary<string, object> attributesToUpdate);
        string GetNotepad(IInteraction interaction);
        bool SaveNotepad(IInteraction interaction, string notepad, bool saveImmediatly);
        bool SaveNotepad(IInteraction interaction, string notepad, bool saveImmediatly, UIElement control, string caseId);
        bool StoppedInteractionUCS(IIWInteractionContent iWInteractionContent);
        bool GetAttachedDataInformation(IInteraction interaction);
        /// <summary>
        /// Being get-only stops callers replacing the list, but IList&lt;string&gt; still offers
        /// Add and Remove unless the instance returned is read-only.
        /// </summary>
        IList<string> CurrentInteractionUCS { get; }
        bool UpdateInteractionUCS(IInteraction interaction, string theComment, bool removeInformation);
        bool UpdateInteractionUCS(IInteraction interaction, string theComment, string theText, string theStructuredText, string theStructuredTextMimeType, bool removeInformation);
        bool UpdateInteractionOpenMediaUCS(string interactionUcsId, KeyValueCollection openMediaInteractionAttachedData);
        bool StoppedInteractionOpenMediaUCS(String interactionUcsId, KeyValueCollection userdata);
        /// <summary>
        /// Each StoppedInteractionOpenMediaUCS overload adds one argument to the one before it:
        /// first useServerDate, then notepad.
        /// </summary>
        bool StoppedInteractionOpenMediaUCS(String interactionUcsId, KeyValueCollection userdata, bool useServerDate);
        bool StoppedInteractionOpenMediaUCS(String interactionUcsId, KeyValueCollection userdata, bool useServerDate, string notepad);
        void CleanConnectionInformation(string id);
        /// <summary>
        /// startDate is a nullable DateTime, so the signature accepts null.
        /// </summary>
        string CreateInteractionUCS(IInteraction interaction, string parentId, string contactId, DateTime? startDate);
        void RegisterUCSInteraction(IInteraction interaction, string ucsInteractionId);
        bool UseServerDate(String mediaType);
        string ManageTransferNotePad(IInteraction interaction);
    }
}
