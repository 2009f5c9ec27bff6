using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{

    ///<summary>
    /// Define the interface to manage the media and the subscriber
    ///</summary>
    public interface IMediaPublisher : IMediaPublisherSubscriber
    {
        /// <summary>
        /// Publishes the specified media to subscribers.
        /// </summary>
        /// <param name="media">The media.</param>
        /// <param name="EventAgent">The event agent.</param>
        void Publish(IMedia media, IEnvelope<Torravan.Enterprise.Agent.IAgent> EventAgent);
    }
}
