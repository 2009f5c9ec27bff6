namespace Torravan.Desktop.Modules.GMECallback.Windows.ContactHistory
{
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.ViewManager;
    using Torravan.Desktop.Modules.Contacts.ContactDetail;
    using Torravan.Desktop.Modules.Contacts.IWInteraction;
    using System.Collections.Generic;

    /// <summary>
    /// Creates the app part for the detail view when the highlighted interaction item is a GMECallback interaction.
    /// </summary>
    class GMECallbackContactDetailControlExtension : IContactDetailControlExtension
    {
        /// <summary>
        /// The media type of the GMECallback interaction.
        /// </summary>
        const string GMECALLBACK_MEDIA_TYPE = "gmecallback";

        /// <summary>
        /// The IViewManager.
        /// </summary>
        private readonly IViewManager viewManager;

        /// <summary>
        /// Create GMECallback Contact Detail Control Extension
        /// </summary>
        /// <param name="viewManager"></param>
        public GMECallbackContactDetailControlExtension(IViewManager viewManager)
        {
            this.viewManager = viewManager;
        }

        #region IContactDetailControlExtension Members

        public bool CreateDetailControl(IIWInteractionContent interactionContent, object context)
        {
            // Only the exact, case-sensitive media type "gmecallback" is handled. Other types
            // return false, which leaves them to other extensions. InteractionAttributes must be
            // non-null.
            if (interactionContent.InteractionAttributes.MediaTypeId == GMECallbackContactDetailControlExtension.GMECALLBACK_MEDIA_TYPE)
            {
                IContactDetailView ownerView = (context as IDictionary<string, object>).TryGetValue("ContactDetailView") as IContactDetailView;
                // context is expected to be an IDictionary<string, object> holding the owner view
                // under "ContactDetailView". The view receives its own copy of that dictionary. It
                // is created under the same name that RemoveDetailControl passes to
                // RemoveViewInRegion.
                if (ownerView != null)
                {
                    // Instantiate the GMECallback Detail view.
                    IContactDetailContentView detailView = this.viewManager.InstantiateDynamicViewInRegion(
                        ownerView,
                        "ContactDetailRegion",
                        "GMECallbackContactDetailContentView",
                        "GMECallbackContactDetailContentView",
                        new Dictionary<string, object>(context as IDictionary<string, object>)).View as IContactDetailContentView;


                    if (detailView != null)
                    {
                        // Tell the view to create its detail document.
                        detailView.CreateDetailDocument(interactionContent);
                        // true reports that this extension has built the detail control.
                        return true;
                    }
                }
            }

            return false;
        }

        public bool RemoveDetailControl(IIWInteractionContent interactionContent, object context)
        {
            if (interactionContent.InteractionAttributes.MediaTypeId == GMECallbackContactDetailControlExtension.GMECALLBACK_MEDIA_TYPE)
            {
                IContactDetailView ownerView = (context as IDictionary<string, object>).TryGetValue("ContactDetailView") as IContactDetailView;
                if (ownerView != null)
                {
                    // Remove the GMECallback view from the content region.
                    this.viewManager.RemoveViewInRegion(ownerView, "ContactDetailRegion", "GMECallbackContactDetailContentView");
                    // true is returned once the owner view is found, whether or not a view was
                    // actually present to remove.
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
