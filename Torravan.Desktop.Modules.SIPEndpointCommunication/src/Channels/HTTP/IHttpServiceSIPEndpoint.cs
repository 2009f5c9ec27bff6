/*
 * Service contract for controlling a SIP endpoint over the HTTP channel. It offers the same ping,
 * mute, volume, device name and status members as IServiceSIPEndpoint, but has no Start or Stop.
 * Instead it adds DN registration and unregistration, plus a Stream method and Result property for
 * OperationContent.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using SIPEndpointSDKApplication;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
    [ServiceContract]
    public interface IHttpServiceSIPEndpoint
    {
        Dictionary<string, bool> Ping();

        void Dispose();

        bool MuteMicrophone();

        bool UnmuteMicrophone();

        bool MuteSpeaker();

        bool UnmuteSpeaker();

        string DnSIP { get; }
        string ServerSIP { get; }
        Dictionary<string, string> Options { get; set; }

        int PingPeriod { get; set; }
        string VersionNumber { get; }
        Dictionary<string, object> SIPEndpointParameters { get; set; }

        bool IsHeadsetAvailable { get; }
        bool IsMicrophoneMuted { get; }
        int SpeakerVolume { get; set; }
        int MicrophoneVolume { get; set; }
        bool IsSpeakerMuted { get; }
        int NbActiveCalls { get; }
        bool IsEndpointActive { get; }

        string SpeakerName { get; }
        string MicrophoneName { get; }

        bool RegisterDn(string[] addresses, string[] users);
        bool UnregisterDn();

        /// <summary>
        /// Stream and Result match the pair declared in IServiceSIPEndpointStreaming, so the same
        /// OperationContent type is used on both channels.
        /// </summary>
        bool Stream(OperationContent operation);

        [DataMember]
        OperationContent Result { get; set; }
    }
}
