using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The agent an interaction server agent event names (its "AgentDescription" attribute), as a
    /// supervisor reporting on the place sees it.
    /// </summary>
    internal class MonitoredInfo : IMonitoredInfo
    {
        public MonitoredInfo(IMessage message)
        {
            var agent = (AgentDescription)message["AgentDescription"];
            AgentId = agent.AgentId;
            PlaceId = agent.PlaceId;
            State = message.Name;
        }

        public string AgentId { get; private set; }
        public string PlaceId { get; private set; }
        public string State { get; private set; }
    }
}
