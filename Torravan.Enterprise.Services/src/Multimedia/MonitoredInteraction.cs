using System;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The interaction an interaction server event names (its "Interaction" attribute), as a
    /// supervisor reporting on the place sees it.
    /// </summary>
    internal class MonitoredInteraction : IMonitoredInteraction
    {
        public MonitoredInteraction(IMessage message)
        {
            var properties = (InteractionProperties)message["Interaction"];
            InteractionId = properties.InteractionId;
            PlaceId = properties.InteractionPlaceId;
            MediaType = properties.InteractionMediatype;
            UserData = properties.InteractionUserData ?? new KeyValueCollection();
            ContactId = UserData.ContainsKey("ContactId") ? UserData["ContactId"] as string : null;
            ReceivedDate = DateTime.Now;
            // The server's own times: the event's time less the time the interaction came in.
            var eventTime = message.Contains("EventTime") ? message["EventTime"] as DateTime? : null;
            if (eventTime != null && properties.Contains("InteractionReceivedAt"))
                InitialDuration = eventTime.Value - properties.InteractionReceivedAt;
        }

        public string InteractionId { get; private set; }
        public string PlaceId { get; private set; }
        public string MediaType { get; private set; }
        public TimeSpan InitialDuration { get; private set; }
        public DateTime ReceivedDate { get; private set; }
        public KeyValueCollection UserData { get; private set; }
        public string ContactId { get; private set; }
    }
}
