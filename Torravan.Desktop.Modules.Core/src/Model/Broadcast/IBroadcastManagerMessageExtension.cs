using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    /// <summary>
    /// Defines a way to be able to add extension into broadcast manager
    /// </summary>
    public interface IBroadcastManagerMessageExtension
    {
        /// <summary>
        /// Create a message
        /// </summary>
        /// <param name="alert">The alert to get information from.</param>
        /// <returns></returns>
        IBroadcastMessage CreateMessage(Alert alert);
    }
}
