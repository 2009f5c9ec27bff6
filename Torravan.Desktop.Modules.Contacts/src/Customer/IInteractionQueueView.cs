using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Contacts.Customer
{
    /// <summary>
    /// Interaction queue view
    /// </summary>
    public interface IInteractionQueueView : IView
    {
        /// <summary>
        /// Model of Interaction queue
        /// </summary>
        IInteractionQueueViewModel Model { get; set; }
    }
}
