/*
 * Adds callback details to a contact detail view and removes them again. For an interaction whose
 * media type is "webcallback", it looks up the contact detail view under "ContactDetailView" in
 * the context dictionary. It then creates or removes a CallbackContactDetailContentView in that
 * view's "ContactDetailRegion". A true result means this extension handled the interaction. False
 * means the media type did not match, the context held no contact detail view, or no content view
 * was created.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Callback.Windows.History
{
	internal class CallbackContactDetailControlExtension : IContactDetailControlExtension
	{
		private readonly IViewManager viewManager;
        private const string CALLBACK_MEDIA_TYPE = "webcallback";
        
        public CallbackContactDetailControlExtension(IViewManager viewManager)
		{
			this.viewManager = viewManager;
		}

		/// <summary>
		/// Creates the detail control.
		/// </summary>
		/// <param name="interactionContent">Content of the interaction.</param>
		/// <param name="context">The context.</param>
		public bool CreateDetailControl(IIWInteractionContent interactionContent, object context)
		{
            // The comparison is exact and case-sensitive.
            if (interactionContent.InteractionAttributes.MediaTypeId == CALLBACK_MEDIA_TYPE)
            {
                var contactDetailView = (context as IDictionary<string, object>).TryGetValue("ContactDetailView") as IContactDetailView;
                if (contactDetailView != null)
                {
                    // The view name and the instance name are the same, and RemoveDetailControl
                    // relies on that name to remove the view.
                    var contactDetailContentView = this.viewManager.InstantiateDynamicViewInRegion(
                        contactDetailView,
                        "ContactDetailRegion",
                        "CallbackContactDetailContentView",
                        "CallbackContactDetailContentView",
                        new Dictionary<string, object>(context as IDictionary<string, object>)
                        ).View as IContactDetailContentView;

                    if (contactDetailContentView != null)
                    {
                        // The content view builds its callback rows from the interaction right
                        // after it is created.
                        contactDetailContentView.CreateDetailDocument(interactionContent);
                        return true;
                    }
                }
            }
            return false;
		}

		/// <summary>
		/// Removes the detail control.
		/// </summary>
		/// <param name="interactionContent">Content of the interaction.</param>
		/// <param name="context">The context.</param>
		public bool RemoveDetailControl(IIWInteractionContent interactionContent, object context)
		{
            if (interactionContent.InteractionAttributes.MediaTypeId == CALLBACK_MEDIA_TYPE)
            {
                var contactDetailView = (context as IDictionary<string, object>).TryGetValue("ContactDetailView") as IContactDetailView;
                if (contactDetailView != null)
                {
                    // Removes the view by the same name used at creation.
                    this.viewManager.RemoveViewInRegion(contactDetailView, "ContactDetailRegion", "CallbackContactDetailContentView");
                    return true;
                }
            }
            return false;
		}
	}
}
