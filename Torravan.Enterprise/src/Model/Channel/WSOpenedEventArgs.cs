using System;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Model.Channel
{
    /// <summary>
    /// A channel kept by warm standby opened on this endpoint.
    /// </summary>
    public class WSOpenedEventArgs : EventArgs
    {
        public WSOpenedEventArgs(Endpoint endpoint)
        {
            Endpoint = endpoint;
        }

        public Endpoint Endpoint { get; private set; }
    }
}
