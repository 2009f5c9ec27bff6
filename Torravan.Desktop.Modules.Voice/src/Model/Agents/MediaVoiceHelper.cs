/*
 * Registers the enterprise protocol command sets that a voice channel needs, under the keys agent,
 * voice, device, preview and, when the media supports IM, im. Each key is added only when it is
 * absent, so repeated calls on the same channel leave existing entries unchanged. A null channel
 * is ignored.
 */
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    internal static class MediaVoiceHelper
    {
        public static void AddESDKProtocol(IClientChannel channel, IMediaVoice mediaVoice, ILogger log)
        {
            if (channel != null)
            {
                // agent
                if (!channel.EnterpriseProtocols.ContainsKey("agent"))
                {
                    channel.EnterpriseProtocols.Add("agent", AgentProtocolRequest.CreateCommands("presence"));
                    log.Info("Add Enterprise Protocol agent");
                }
                // voice
                if (!channel.EnterpriseProtocols.ContainsKey("voice"))
                {
                    channel.EnterpriseProtocols.Add("voice", VoiceProtocolRequest.CreateCommands("voiceControl"));
                    log.Info("Add Enterprise Protocol voice");
                }
                // device
                if (!channel.EnterpriseProtocols.ContainsKey("device"))
                {
                    channel.EnterpriseProtocols.Add("device", DeviceProtocolRequest.CreateCommands("deviceControl"));
                    log.Debug("Add Enterprise Protocol device");
                }
                // preview
                if (!channel.EnterpriseProtocols.ContainsKey("preview"))
                {
                    channel.EnterpriseProtocols.Add("preview", PreviewProtocolRequest.CreateCommands("previewControl"));
                    log.Debug("Add Enterprise Protocol preview");
                }


                // im
                if (mediaVoice.IsIMMediaCapacity && !channel.EnterpriseProtocols.ContainsKey("im"))
                {
                    // Added only when the voice media has IM capacity, so a channel for media
                    // without IM gets four protocols instead of five.
                    channel.EnterpriseProtocols.Add("im", IMProtocolRequest.CreateCommands("imControl"));
                    log.Debug("Add Enterprise Protocol im");
                }
            }
        }


    }
}
