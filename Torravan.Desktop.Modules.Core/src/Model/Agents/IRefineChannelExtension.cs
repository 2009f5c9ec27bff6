using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Define an interface to allow IMediaExtension to have the capacity to know if it possible or not to refine a 
    /// given media
    /// </summary>
    public interface IRefineChannelExtension
    {
        /// <summary>
        /// Determines whether it is possible to refine the specified channel.
        /// </summary>
        /// <param name="media">The media.</param>
        /// <param name="reason">The reason is it not possible</param>
        /// <returns>
        ///   <c>true</c> if it is possible to refine the specified media; otherwise, <c>false</c>.
        /// </returns>
        bool IsItPossibleToRefineChannel(IMedia media, out Alert reason);
    }

}
