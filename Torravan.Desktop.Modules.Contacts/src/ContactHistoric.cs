/*
 * Tracks the contact server records of live interactions in a list of record ids.
 * RegisterUCSInteraction adds to the list, and the created-event handler calls it for each record
 * it makes. Ids leave the list through CleanConnectionInformation, which is called on close, on
 * the stops and on an update with removal; Unregister clears the whole list. Register must run
 * first, since it hooks the interaction manager's created and closed events. Closing an
 * interaction only drops its id, while StoppedInteractionUCS stops the record using any attached
 * data that GetAttachedDataInformation copied into user data beforehand. The open media methods
 * take a record id directly instead of reading it from user data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Keeps the contact server record of the live interactions: the record of a voice-like
    /// interaction is created when the interaction is created, its notepad and attached data are
    /// written to it, and it is stopped when the interaction is done. The record id travels in the
    /// interaction's user data under "Contact.InteractionUCSId", the contact id under "Contact.Id".
    /// </summary>
    internal class ContactHistoric : IContactHistoric
    {
        /// <summary>
        /// User data keys; the collection kept under the third one is what StoppedInteractionUCS
        /// writes to the record.
        /// </summary>
        private const string UCSIdKey = "Contact.InteractionUCSId";
        private const string ContactIdKey = "Contact.Id";
        private const string AttachedDataKey = "Contact.AttachedDataInformation";

        private readonly IUnityContainer container;
        private readonly ILogger log;
        /// <summary>
        /// Record ids of live interactions, with no duplicates; every access locks the list itself.
        /// </summary>
        private readonly List<string> currentInteractionUCS = new List<string>();
        /// <summary>
        /// Set by Register and cleared by Unregister; null means no events are hooked.
        /// </summary>
        private IInteractionManager interactionManager;

        public ContactHistoric(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ContactHistoric");
        }

        /// <summary>
        /// Resolved from the container on each use, not held in a field.
        /// </summary>
        private IContactHandling ContactHandling
        {
            get { return container.Resolve<IContactHandling>(); }
        }

        private IAgent Agent
        {
            get { return container.Resolve<IAgent>(); }
        }

        public IList<string> CurrentInteractionUCS
        {
            // A copy taken under the lock, so callers can enumerate it while ids are added or
            // removed.
            get { lock (currentInteractionUCS) return new List<string>(currentInteractionUCS); }
        }

        public void Register()
        {
            // Kept so that Unregister unhooks from the same instance it hooked.
            interactionManager = container.Resolve<IInteractionManager>();
            interactionManager.InteractionCreated += InteractionCreated;
            interactionManager.InteractionClosed += InteractionClosed;
        }

        public void Unregister()
        {
            if (interactionManager != null)
            {
                interactionManager.InteractionCreated -= InteractionCreated;
                interactionManager.InteractionClosed -= InteractionClosed;
                interactionManager = null;
            }
            // Clears the ids even when Register never ran.
            lock (currentInteractionUCS) currentInteractionUCS.Clear();
        }

        /// <summary>
        /// A voice-like interaction whose media allows it gets its record, linked to the contact
        /// already known for it, unless it arrived with one.
        /// </summary>
        private void InteractionCreated(object sender, EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            // An interaction that already carries a record id in its user data is skipped, so no
            // second record is made for it.
            if (interaction == null || !InteractionHelper.IsVoiceLikeUCSStorageControl(interaction) || GetUCSId(interaction) != null)
                return;
            string mediaType = InteractionHelper.GetInteractionMediaTypeForVoiceLikeUCSStorageControl(interaction);
            // The option is checked per media type, in the options contextual to this interaction;
            // when it is off, no record is created.
            if (!ContactsOptions.GetContextualInstance(interaction).ContactEnableCreateUCSInteraction(mediaType))
                return;
            // The contact id may be absent, and the record is then created without a contact link;
            // a null or empty id (failed creation) leaves the interaction untracked.
            string id = CreateInteractionUCS(interaction, interaction.ParentInteractionId, interaction.UserData.TryGetValue(ContactIdKey) as string, interaction.StartDate);
            if (!string.IsNullOrEmpty(id))
                RegisterUCSInteraction(interaction, id);
        }

        private void InteractionClosed(object sender, EventArgs<IInteraction> e)
        {
            // Only the live list changes here; closing does not stop the record on the server.
            string id = e.Value == null ? null : GetUCSId(e.Value);
            if (id != null)
                CleanConnectionInformation(id);
        }

        private static string GetUCSId(IInteraction interaction)
        {
            // Null when there is no user data or when the value under the key is not a string.
            return interaction.UserData == null ? null : interaction.UserData.TryGetValue(UCSIdKey) as string;
        }

        public void RegisterUCSInteraction(IInteraction interaction, string ucsInteractionId)
        {
            // Overwrites any earlier id for the interaction; the same id registered twice is
            // listed once.
            interaction.UserData[UCSIdKey] = ucsInteractionId;
            lock (currentInteractionUCS)
            {
                if (!currentInteractionUCS.Contains(ucsInteractionId))
                    currentInteractionUCS.Add(ucsInteractionId);
            }
        }

        public void CleanConnectionInformation(string id)
        {
            // Removing an id that is not in the list does nothing.
            lock (currentInteractionUCS) currentInteractionUCS.Remove(id);
        }

        public string CreateInteractionUCS(IInteraction interaction, string parentId, string contactId, DateTime? startDate)
        {
            var attributes = new InteractionAttributes();
            attributes.TenantId = Agent.ConfPerson.GetTenantDBID().Value;
            attributes.OwnerId = Agent.ConfPerson.DBID;
            attributes.MediaTypeId = InteractionHelper.GetInteractionMediaTypeForVoiceLikeUCSStorageControl(interaction);
            // Falls back to the plain interaction entity type when the helper gives none.
            attributes.EntityTypeId = InteractionHelper.GetUCSInteractionEntityTypeForVoiceLikeUCSStorageControl(interaction) ?? EntityTypes.Interaction;
            // Inbound only when the enterprise interaction exists and its direction is In; a
            // missing enterprise interaction counts as Outbound.
            attributes.TypeId = interaction.EntrepriseInteractionCurrent != null
                && Torravan.Enterprise.Model.Protocol.MediaDirectionType.In.Equals(interaction.EntrepriseInteractionCurrent.IdType.Direction) ? "Inbound" : "Outbound";
            // Without a start date, the local clock's current time is used.
            attributes.StartDate = startDate ?? DateTime.Now;
            attributes.Status = Statuses.InProcess;
            // Empty contact or parent ids are left unset rather than sent as empty strings.
            if (!string.IsNullOrEmpty(contactId))
                attributes.ContactId = contactId;
            if (!string.IsNullOrEmpty(parentId))
                attributes.ParentId = parentId;

            IInteractionHandlingResponse response = ContactHandling.CreateInteraction(null, attributes, null);
            // No response, an error flag or no interaction in the response each count as failure;
            // the failure is logged and null is returned, which InteractionCreated treats as no
            // record.
            if (response == null || response.isError || response.interaction == null)
            {
                log.ErrorFormat("CreateInteractionUCS for '{0}' failed: {1}", interaction.InteractionId, response == null ? null : response.ErrorMessage);
                return null;
            }
            return response.interaction.Id;
        }

        public void StoppedInteractionUCS(IInteraction interaction, string dispositionCodeValue)
        {
            // Puts the code under the key that the dictionary overload reads.
            StoppedInteractionUCS(interaction, new Dictionary<string, object> { { "DispositionCodeValue", dispositionCodeValue } });
        }

        /// <summary>
        /// Writes the comment, the disposition and the attached data kept at close time, then
        /// stops the record.
        /// </summary>
        public void StoppedInteractionUCS(IInteraction interaction, IDictionary<string, object> attributesToUpdate)
        {
            string id = GetUCSId(interaction);
            // No record id means nothing was created or registered, so nothing is written or
            // stopped.
            if (id == null)
                return;
            var attributes = new InteractionAttributes { Id = id, EndDate = DateTime.Now };
            object value;
            // The comment is set only when one is given and non-null; a non-string value becomes
            // null through the as cast.
            if (attributesToUpdate.TryGetValue("TheComment", out value) && value != null)
                attributes.TheComment = value as string;
            var kept = interaction.UserData.TryGetValue(AttachedDataKey) as KeyValueCollection;
            // Starts from the kept attached data, or from an empty collection when
            // GetAttachedDataInformation did not run or found no record id.
            var allAttributes = kept == null ? new KeyValueCollection() : new KeyValueCollection(kept);
            string disposition = attributesToUpdate.TryGetValue("DispositionCodeValue") as string;
            if (!string.IsNullOrEmpty(disposition))
                allAttributes.Add("DispositionCode", disposition);
            // AllAttributes stays unset when there is neither kept data nor a disposition; with no
            // kept data and disposition "Sale", it holds the single pair DispositionCode = Sale.
            if (allAttributes.Count > 0)
                attributes.AllAttributes = allAttributes;
            // The update's response is not checked; the stop and the list removal happen whatever
            // it returns.
            ContactHandling.UpdateInteraction(null, attributes, null);
            ContactHandling.StopInteraction(id);
            CleanConnectionInformation(id);
        }

        public bool StoppedInteractionUCS(IIWInteractionContent iWInteractionContent)
        {
            if (iWInteractionContent == null || iWInteractionContent.InteractionAttributes == null)
                return false;
            // Stops by the id in the content's attributes without touching the live list; true
            // only for a non-error response.
            IInteractionHandlingResponse response = ContactHandling.StopInteraction(iWInteractionContent.InteractionAttributes.Id);
            return response != null && !response.isError;
        }

        /// <summary>
        /// Keeps the attached data of the interaction before it is released, for the stop.
        /// </summary>
        public bool GetAttachedDataInformation(IInteraction interaction)
        {
            if (GetUCSId(interaction) == null)
                return false;
            // Overwrites anything an earlier call kept; interactions without a record keep
            // nothing.
            interaction.UserData[AttachedDataKey] = interaction.AttachedDataInformation;
            return true;
        }

        public string GetNotepad(IInteraction interaction)
        {
            string id = GetUCSId(interaction);
            if (id == null)
                return null;
            var response = container.Resolve<IInteractionContentHandlingResponse>();
            // The container-supplied response is filled by the synchronous call; null comes back
            // when the call fails or the content or its attributes are missing.
            if (!ContactHandling.GetInteractionContentSyn(id, DataSourceType.Main, false, false, response) || response.interactionContent == null
                || response.interactionContent.InteractionAttributes == null)
                return null;
            return response.interactionContent.InteractionAttributes.TheComment;
        }

        public bool SaveNotepad(IInteraction interaction, string notepad, bool saveImmediatly)
        {
            return SaveNotepad(interaction, notepad, saveImmediatly, null, null);
        }

        /// <summary>
        /// An immediate save waits for the server through the control; otherwise the comment is
        /// sent without waiting.
        /// </summary>
        public bool SaveNotepad(IInteraction interaction, string notepad, bool saveImmediatly, UIElement control, string caseId)
        {
            string id = GetUCSId(interaction);
            if (id == null)
                return false;
            // A null notepad is sent as an empty comment.
            var attributes = new InteractionAttributes { Id = id, TheComment = notepad ?? "" };
            if (saveImmediatly)
                return ContactHandling.UpdateInteractionByAsyncRequest(null, attributes, null, control, caseId);
            // The send's outcome is not awaited, so true is returned without any result from the
            // server.
            ContactHandling.UpdateInteractionBySend(null, attributes, null);
            return true;
        }

        public bool UpdateInteractionUCS(IInteraction interaction, string theComment, bool removeInformation)
        {
            return UpdateInteractionUCS(interaction, theComment, null, null, null, removeInformation);
        }

        /// <summary>
        /// removeInformation drops the interaction from the live ones once its record is written.
        /// </summary>
        public bool UpdateInteractionUCS(IInteraction interaction, string theComment, string theText, string theStructuredText, string theStructuredTextMimeType, bool removeInformation)
        {
            string id = GetUCSId(interaction);
            if (id == null)
                return false;
            var attributes = new InteractionAttributes { Id = id };
            // Null arguments leave their fields untouched; content is sent only when text or
            // structured text is given.
            if (theComment != null)
                attributes.TheComment = theComment;
            InteractionContent content = null;
            if (theText != null || theStructuredText != null)
                content = new InteractionContent { Text = theText, StructuredText = theStructuredText, StructTextMimeType = theStructuredTextMimeType };
            IInteractionHandlingResponse response = ContactHandling.UpdateInteraction(null, attributes, content);
            // The id leaves the live list whatever the response was.
            if (removeInformation)
                CleanConnectionInformation(id);
            return response != null && !response.isError;
        }

        public bool UpdateInteractionOpenMediaUCS(string interactionUcsId, KeyValueCollection openMediaInteractionAttachedData)
        {
            // Writes the attached data as the record's attributes under the given id; the live
            // list is not touched.
            var attributes = new InteractionAttributes { Id = interactionUcsId, AllAttributes = openMediaInteractionAttachedData };
            IInteractionHandlingResponse response = ContactHandling.UpdateInteraction(null, attributes, null);
            return response != null && !response.isError;
        }

        public bool StoppedInteractionOpenMediaUCS(String interactionUcsId, KeyValueCollection userdata)
        {
            return StoppedInteractionOpenMediaUCS(interactionUcsId, userdata, false);
        }

        public bool StoppedInteractionOpenMediaUCS(String interactionUcsId, KeyValueCollection userdata, bool useServerDate)
        {
            return StoppedInteractionOpenMediaUCS(interactionUcsId, userdata, useServerDate, null);
        }

        /// <summary>
        /// With useServerDate the end date is left to the server.
        /// </summary>
        public bool StoppedInteractionOpenMediaUCS(String interactionUcsId, KeyValueCollection userdata, bool useServerDate, string notepad)
        {
            var attributes = new InteractionAttributes { Id = interactionUcsId, AllAttributes = userdata };
            if (!useServerDate)
                attributes.EndDate = DateTime.Now;
            if (notepad != null)
                attributes.TheComment = notepad;
            // The update's result is ignored; only the stop's response decides the return, and the
            // id leaves the live list either way.
            ContactHandling.UpdateInteraction(null, attributes, null);
            IInteractionHandlingResponse response = ContactHandling.StopInteraction(interactionUcsId);
            CleanConnectionInformation(interactionUcsId);
            return response != null && !response.isError;
        }

        public bool UseServerDate(String mediaType)
        {
            // The option name is the format string with the media type inserted; a missing option
            // reads as false.
            return container.Resolve<IConfigManager>().GetValueAsBoolean(string.Format(ContactsOptions.ContactUseServerDateUCSInteractionFormat, mediaType), false);
        }

        /// <summary>
        /// The notepad a transferring agent attached to the interaction, if any.
        /// </summary>
        public string ManageTransferNotePad(IInteraction interaction)
        {
            // Null when the data is absent or is not a string.
            return interaction.GetAttachedData("GCS_TransferringNotepad") as string;
        }
    }
}
