using System.Collections.Generic;
using SIPEndpointSDKApplication;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels
{
    /// <summary>
    ///  Represents the client calling the service
    /// </summary>
    public interface IXServiceSIPEndpoint
    {

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize(IServiceSIPEndpoint service);
        
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize(Channels.HTTP.IHttpRestClient client);

        /// <summary>
        /// Sets the NamedPipeStreamer Service.
        /// </summary>
        /// <value>
        /// The NamedPipe streamer.
        /// </value>
        IServiceSIPEndpointStreaming NamedPipeStreamer { set; }

        /// <summary>
        /// availableservice
        /// </summary>
        bool ServiceAvailable { get; set; }

        /// <summary>
        /// Measures roundtrip in milliseconds between client and server (to use for throttling policy)
        /// </summary>
        Dictionary<string, bool> Ping();
        
        /// <summary>
        /// Starts call on the SIP endpoint.
        /// </summary>
        void Start(string[] sipServerUri, string[] sipDN);

        /// <summary>
        /// Stops the call
        /// </summary>
        void Stop();

        /// <summary>
        /// Disposes all resources
        /// </summary>
        void Dispose();

        /// <summary>
        /// Mutes the microphone.
        /// </summary>
        bool MuteMicrophone();

        /// <summary>
        /// Unmutes the microphone.
        /// </summary>
        bool UnmuteMicrophone();

        /// <summary>
        /// Mutes the speaker.
        /// </summary>
        bool MuteSpeaker();

        /// <summary>
        /// Unmutes the speaker.
        /// </summary>
        bool UnmuteSpeaker();

        /// <summary>
        /// Gets the SIP Endpoint Agent DN
        /// </summary>
        string DnSIP { get; }

        /// <summary>
        /// Gets the SIP Server Uri.
        /// </summary>
        string ServerSIP { get; }

        /// <summary>
        /// Gets or sets the sipendpoints options.
        /// </summary>
        Dictionary<string, string> Options { get; set; }

        /// <summary>
        /// Gets or sets the ping period.
        /// </summary>
        int PingPeriod { get; set; }

        /// <summary>
        /// Gets the version number.
        /// </summary>
        string VersionNumber { get; }

        /// <summary>
        /// Gets or sets the sipendpoint parameters
        /// </summary>
        Dictionary<string, object> SIPEndpointParameters { get; set; }
        
        /// <summary>
        /// Gets a value indicating whether this instance is headset available.
        /// </summary>
        bool IsHeadsetAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is microphone muted.
        /// </summary>
        bool IsMicrophoneMuted { get; }

        /// <summary>
        /// Gets or sets the speaker volume.
        /// </summary>
        int SpeakerVolume { get; set; }

        /// <summary>
        /// Gets or sets the microphone volume.
        /// </summary>
        int MicrophoneVolume { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is speaker muted.
        /// </summary>
        bool IsSpeakerMuted { get; }

        /// <summary>
        /// Gets the nb active calls.
        /// </summary>
        int NbActiveCalls { get; }
        
        /// <summary>
        /// Gets a value indicating whether this instance is endpoint active.
        /// </summary>
        bool IsEndpointActive { get; }

        /// <summary>
        /// Gets the name of the speaker.
        /// </summary>
        string SpeakerName { get; }

        /// <summary>
        /// Gets the name of the microphone.
        /// </summary>
        string MicrophoneName { get; }

        /// <summary>
        /// Stream with a NamedPipeStreamer
        /// </summary>
        bool Stream(OperationContent operation);

        /// <summary>
        /// Paired with Stream. IServiceSIPEndpointStreaming and IHttpServiceSIPEndpoint expose the
        /// same pair, so the client can pass operations through either the WCF or the HTTP
        /// Initialize overload.
        /// </summary>
        OperationContent Result { get; set; }

    }
}
