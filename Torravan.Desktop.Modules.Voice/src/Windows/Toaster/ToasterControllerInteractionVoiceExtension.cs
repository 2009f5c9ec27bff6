using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;

namespace Torravan.Desktop.Modules.Voice.Windows.Toaster
{
    /// <summary>
    /// The toaster of a voice call: shown while the call rings, removed once it stops ringing;
    /// its content is the voice toaster view.
    /// </summary>
    class ToasterControllerInteractionVoiceExtension : IToasterControllerInteractionExtension
    {
        public virtual string Type
        {
            get { return "InteractionVoice"; }
        }

        public bool InteractionManager_InteractionCreated(IInteraction interaction)
        {
            return IsRinging(interaction);
        }

        public void InteractionManager_InteractionEvent(IInteraction interaction, out bool create, out bool remove, IToasterWindow toasterWindow)
        {
            bool ringing = IsRinging(interaction);
            create = ringing && toasterWindow == null;
            remove = !ringing && toasterWindow != null;
        }

        public void interactionManager_InteractionClosed(IInteraction interaction)
        {
        }

        public IToasterWindow AddToaster(IInteraction interaction, IViewManager viewManager)
        {
            IToasterWindow toasterWindow = viewManager.InstantiateShell("RootToasterRegion", "ToasterWindow", interaction.InteractionId, interaction).View as IToasterWindow;
            viewManager.InstantiateDynamicViewInRegion(toasterWindow, "ToasterContentRegion", "ToasterVoiceContentView", interaction.InteractionId);
            return toasterWindow;
        }

        private static bool IsRinging(IInteraction interaction)
        {
            return interaction.EntrepriseInteractionCurrent != null
                && interaction.EntrepriseInteractionCurrent.State == Torravan.Enterprise.Model.Interaction.InteractionStateType.Ringing;
        }
    }
}
