using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    ///<summary>
    /// Defines the information from a published media.
    ///</summary>
    public interface IMediaPublishEvent
    {
        ///<summary>
        /// Gets the media publisher manage.
        ///</summary>
        IMedia Media { get; }

        ///<summary>
        /// Gets the event agent.
        ///</summary>
        IEnvelope<Torravan.Enterprise.Agent.IAgent> EventAgent { get; }
    }
}
