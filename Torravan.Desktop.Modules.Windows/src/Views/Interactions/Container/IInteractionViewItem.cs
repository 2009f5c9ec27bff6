using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    /// <summary>
    /// One interaction of the main-toolbar container, shown with its logo.
    /// </summary>
    public interface IInteractionViewItem
    {
        IInteraction Interaction { get; }
        ImageSource Logo { get; }
    }

    internal class InteractionViewItem : IInteractionViewItem
    {
        public InteractionViewItem(IInteraction interaction, ImageSource logo)
        {
            Interaction = interaction;
            Logo = logo;
        }

        public IInteraction Interaction { get; private set; }
        public ImageSource Logo { get; private set; }
    }
}
