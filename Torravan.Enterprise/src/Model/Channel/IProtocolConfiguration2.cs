using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Channel
{
    /// <summary>
    /// A protocol configuration with a list of endpoints tried in turn (warm standby) instead of
    /// one Uri and its backup.
    /// </summary>
    public interface IProtocolConfiguration2
    {
        string Name { get; set; }

        string ProtocolAssemblyName { get; set; }

        string ProtocolType { get; set; }

        IDictionary<string, object> ProtocolInformation { get; set; }

        IList<IEndPointConfiguration> EndPoints { get; set; }

        /// <summary>
        /// At most this many milliseconds are added at random to each wait before a new round.
        /// </summary>
        int ReconnectionRandomDelayRange { get; set; }

        /// <summary>
        /// Milliseconds to wait after a round of tries on all endpoints failed.
        /// </summary>
        int RetryDelay { get; set; }
    }
}
