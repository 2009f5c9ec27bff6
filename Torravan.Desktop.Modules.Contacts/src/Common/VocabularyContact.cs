/*
 * Named string constants for the contacts module: contact and interaction ids and objects for
 * create, update and delete, message kinds, context-menu loaders and focus requests. Each value
 * matches its field name except for the two interaction action constants.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    public class VocabularyContact
    {
        public const String ActionMessage = "ActionMessage";
        public const String HistoricMessage = "HistoricMessage";
        
        public const String FromContactId = "FromContactId";
        public const String ToContactId = "ToContactId";
        public const String ToObjectContact = "ToObjectContact";
        public const String InteractionId = "InteractionId";
        
        public const String ContactIdToDelete = "ContactIdToDelete";        
        public const String ContactIdToUpdate = "ContactIdToUpdate";
        public const String ContactIdToCreate = "ContactIdToCreate";
        
        public const String ObjectContactToDelete = "ObjectContactToDelete";
        public const String ObjectContactToUpdate = "ObjectContactToUpdate";
        public const String ObjectContactToCreate = "ObjectContactToCreate";

        public const String EndHistoricMessage = "EndHistoricMessage";
        
        //Interaction 
        public const String InteractionIdToDelete = "InteractionIdToDelete";
        public const String InteractionIdToUpdate = "InteractionIdToUpdate";
        public const String InteractionIdToCreate = "InteractionIdToCreate";

        public const String ObjectInteractionToDelete = "ObjectInteractionToDelete";
        public const String ObjectInteractionToUpdate = "ObjectInteractionToUpdate";
        public const String ObjectInteractionToCreate = "ObjectInteractionToCreate";

        public const String ObjectInteractionAttributes = "ObjectInteractionAttributes";

        /// <summary>
        /// Unlike most of the constants here, the value is "MarkDone" rather than the field name.
        /// </summary>
        public const String InteractionMarkDone = "MarkDone";
        /// <summary>
        /// The value is simply "Delete", not the field name.
        /// </summary>
        public const String InteractionDelete = "Delete";

        public const String LoadContextMenuMoreActionGrid = "LoadContextMenuMoreActionGrid"; 
        public const String LoadContextMenuActionForThisContactGrid = "LoadContextMenuActionForThisContactGrid";


        public const String SetFocusOnContact = "SetFocusOnContact";
    }
}
