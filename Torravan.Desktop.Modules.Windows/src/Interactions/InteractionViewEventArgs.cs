using System;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Raised when a request to activate an interaction view has occurred. 
    /// The application should react to this event by putting the linked views in focus.
    /// </summary>
    public class InteractionViewEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Values are stored as given and none are checked, so any of them may be null. Views are
        /// typed as object so any view type can be carried.
        /// </summary>
        public InteractionViewEventArgs(IInteraction interaction, object interactionView, object interactionToolbarView, IBundleView bundleView, object context)
        {
            Interaction = interaction;
            InteractionView = interactionView;
            InteractionToolbarView = interactionToolbarView;
            BundleView = bundleView;
            Context = context;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Private setters keep the arguments fixed after raising, so every handler sees the same
        /// values.
        /// </summary>
        public object InteractionView { get; private set; }
        public object InteractionToolbarView { get; private set; }
        public IBundleView BundleView { get; private set; }

        public IInteraction Interaction { get; private set; }

        public object Context { get; private set; }

        #endregion
    }
}
