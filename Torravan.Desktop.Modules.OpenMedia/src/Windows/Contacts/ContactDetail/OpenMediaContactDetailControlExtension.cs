/*
 * Adds or removes a detail view for an open media interaction in the ContactDetailRegion of the
 * contact detail view named in the context. Both methods share the IsOpenMedia test, so the same
 * items are shown and removed. Both return false for anything they leave alone.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Contacts.ContactDetail
{
    /// <summary>
    /// Shows the detail of an open media interaction of the contact history (e-mail, chat, SMS,
    /// work item) in the contact detail region; voice calls, co-browse and callbacks have their
    /// own extensions.
    /// </summary>
    internal class OpenMediaContactDetailControlExtension : IContactDetailControlExtension
    {
        private const string ViewName = "OpenMediaContactDetailContentView";
        private readonly IViewManager viewManager;

        public OpenMediaContactDetailControlExtension(IViewManager viewManager)
        {
            this.viewManager = viewManager;
        }

        /// <summary>
        /// Content is excluded by entity attribute type first, then by media type id, which is
        /// compared case-sensitively. Content without InteractionAttributes is never handled. For
        /// example, a chat whose MediaTypeId is "chat" passes, while "webcallback" does not.
        /// </summary>
        private static bool IsOpenMedia(IIWInteractionContent interactionContent)
        {
            return !(interactionContent.EntityAttributes is PhoneCallEntityAttributes
                     || interactionContent.EntityAttributes is CoBrowseEntityAttributes
                     || interactionContent.EntityAttributes is CallbackEntityAttributes)
                && interactionContent.InteractionAttributes != null
                && interactionContent.InteractionAttributes.MediaTypeId != "webcallback"
                && interactionContent.InteractionAttributes.MediaTypeId != "gmecallback";
        }

        public bool CreateDetailControl(IIWInteractionContent interactionContent, object context)
        {
            if (!IsOpenMedia(interactionContent))
                return false;
            var contactDetailView = (context as IDictionary<string, object>).TryGetValue("ContactDetailView") as IContactDetailView;
            if (contactDetailView == null)
                return false;
            // The context is copied into a new dictionary for the view. ViewName serves as both
            // the view name and its id, which is what RemoveDetailControl uses to find it again.
            var contentView = viewManager.InstantiateDynamicViewInRegion(contactDetailView, "ContactDetailRegion", ViewName, ViewName,
                new Dictionary<string, object>(context as IDictionary<string, object>)).View as IContactDetailContentView;
            // A view of another type returns false before CreateDetailDocument is called.
            if (contentView == null)
                return false;
            contentView.CreateDetailDocument(interactionContent);
            return true;
        }

        public bool RemoveDetailControl(IIWInteractionContent interactionContent, object context)
        {
            if (!IsOpenMedia(interactionContent))
                return false;
            var contactDetailView = (context as IDictionary<string, object>).TryGetValue("ContactDetailView") as IContactDetailView;
            if (contactDetailView == null)
                return false;
            // True is returned once the removal is requested; whether a view was there is not
            // checked.
            viewManager.RemoveViewInRegion(contactDetailView, "ContactDetailRegion", ViewName);
            return true;
        }
    }
}
