/*
 * Default control extension for phone call, co-browse and callback interactions. It is consulted
 * by the contact detail view alongside the other registered control extensions. For those three
 * entity types it creates or removes the "FormerContactDetailContentView" in the detail region of
 * the view passed in the context dictionary. It returns true to tell the caller that it handled
 * the content. For every other type it does nothing and returns false.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
	/// <summary>
	/// Extension providing the default former content panel behavior for phone call, co-browse and callback interactions
	/// </summary>
	internal class FormerContactDetailControlExtension : IContactDetailControlExtension
	{
		private readonly IViewManager viewManager;
		public FormerContactDetailControlExtension(IViewManager viewManager)
		{
			this.viewManager = viewManager;
		}
		/// <summary>
		/// The context must be a string-keyed dictionary that holds the owning view under
		/// "ContactDetailView", as built by ContactDetailView.
		/// </summary>
		public bool CreateDetailControl(IIWInteractionContent interactionContent, object context)
		{
			if (interactionContent.EntityAttributes is PhoneCallEntityAttributes ||
				interactionContent.EntityAttributes is CoBrowseEntityAttributes ||
				interactionContent.EntityAttributes is CallbackEntityAttributes)
			{
				var contactDetailView = (context as IDictionary<string, object>).TryGetValue<string, object>("ContactDetailView") as IContactDetailView;
				if (contactDetailView != null)
				{
					// The view gets its own copy of the context, so it cannot alter the caller's
					// dictionary.
					var viewBlock = new Dictionary<string, object>(context as IDictionary<string, object>);		
					var contactDetailContentView =
						viewManager.InstantiateDynamicViewInRegion(contactDetailView, "ContactDetailRegion", "FormerContactDetailContentView",
																   "FormerContactDetailContentView", viewBlock).View as IContactDetailContentView;
					if (contactDetailContentView != null)
					{
						contactDetailContentView.CreateDetailDocument(interactionContent);
						// True only when the content view was actually created and filled; any
						// failed step falls through to false.
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Claims removal for the same three entity types that CreateDetailControl handles, so the
		/// caller's fallback removal is skipped for them.
		/// </summary>
		public bool RemoveDetailControl(IIWInteractionContent interactionContent, object context)
		{
			if (interactionContent.EntityAttributes is PhoneCallEntityAttributes ||
				interactionContent.EntityAttributes is CoBrowseEntityAttributes ||
				interactionContent.EntityAttributes is CallbackEntityAttributes)
			{
				var contactDetailView = (context as IDictionary<string, object>).TryGetValue<string, object>("ContactDetailView") as IContactDetailView;
				if (contactDetailView != null)
				{
					viewManager.RemoveViewInRegion(contactDetailView, "ContactDetailRegion", "FormerContactDetailContentView");
					// Returns true as soon as the owning view is found, without checking what the
					// removal did.
					return true;
				}
			}
			return false;
		}
	}
}
