/*
 * Event data that pairs a client channel with a SIP cluster data center; the constructor stores
 * both, and either property can be reassigned later.
 */
namespace Torravan.Desktop.Modules.Voice.DisasterRecovery
{
    using System;
    using Torravan.Enterprise.Model.Channel;

    public class SIPClusterEventArgs : EventArgs
    {
        public SIPClusterEventArgs(IClientChannel channel, ISIPClusterDataCenter dc)
        {
            Channel = channel;
            DataCenter = dc;
        }

        public IClientChannel Channel { get; set; }

        public ISIPClusterDataCenter DataCenter { get; set; }
    }
}
