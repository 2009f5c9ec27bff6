/*
 * Holds one client at a time, resolved from the container. Initializing copies the agent's place
 * and DNs onto the client before starting it. An update repeats that only under hot-seating and
 * only when the place name differs. Closing sends the end request and forgets the client.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.ScreenRecording
{
    /// <summary>
    /// Keeps the screen recording client told of the agent's place and its DNs (DN number to
    /// switch name). With hot-seating the client follows the agent to another place.
    /// </summary>
    class ScreenRecordingClientManager : IScreenRecordingClientManager
    {
        private readonly IUnityContainer container;
        private IScreenRecordingClient client;

        public ScreenRecordingClientManager(IUnityContainer container)
        {
            this.container = container;
        }

        public void InitializeScreenRecordingClient(IAgent agent)
        {
            client = container.Resolve<IScreenRecordingClient>();
            SetPlace(agent);
            client.Initialize();
        }

        public void UpdateScreenRecordingClient(IAgent agent)
        {
            // Example: a client told "P1" with hot-seating on is reinitialized when the agent
            // reaches "P2", and left alone for "P1" or for no place. Until the version has been
            // read, hot-seating reads false, so updates are ignored.
            if (client == null || !client.IsHotSeatingEnabled() || agent.Place == null || agent.Place.ConfPlace == null || agent.Place.ConfPlace.Name == client.Place)
                return;
            SetPlace(agent);
            client.Initialize();
        }

        public void CloseScreenRecordingClient()
        {
            if (client != null)
                client.Close(true);
            client = null;
        }

        private void SetPlace(IAgent agent)
        {
            var place = agent.Place != null ? agent.Place.ConfPlace : null;
            client.Place = place != null ? place.Name : null;
            // A fresh dictionary is built each time, so no DN of the previous place is sent. DNs
            // that share a number keep the last switch name.
            client.Devices = new Dictionary<string, string>();
            if (place != null && place.DNs != null)
                foreach (CfgDN dn in place.DNs)
                    client.Devices[dn.Number] = dn.Switch != null ? dn.Switch.Name : null;
        }
    }
}
