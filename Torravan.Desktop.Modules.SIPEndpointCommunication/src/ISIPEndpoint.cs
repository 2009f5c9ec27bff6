using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
    /// <summary>
    /// Representation of a SIPEndpoint object
    /// </summary>
    public interface ISIPEndpoint
    {
        /// <summary>
        /// Starts the SIP Endpoint object
        /// Made only if the SIPEndpoint object is not already active
        /// </summary>
        /// <returns></returns>
        bool Start();

        /// <summary>
        /// Generates the EndpointStatusChanged event
        /// </summary>
        event EventHandler<EventArgs<bool>> EndpointStatusChanged;

        /// <summary>
        /// Generates the headsetChanged event
        /// </summary>
        event EventHandler<EventArgs<bool>> HeadsetStatusChanged;

        /// <summary>
        /// Generates the HeadsetWaitingCahnged event
        /// </summary>
        event EventHandler<EventArgs<bool>> HeadsetWaitingChanged;

        /// <summary>
        /// Raised if the SIPEndpointApplication crashes
        /// </summary>
        event EventHandler SIPEndpointApplicationCrashed;

        /// <summary>
        /// Raised if SIPEndpointApplication is restarted after a crash
        /// </summary>
        event EventHandler SIPEndpointApplicationRestarted;

        /// <summary>
        /// Cleanup SIP Endpoint resources
        /// </summary>
        void Dispose();

        /// <summary>
        /// Clears the remaining SIP endpoint active calls
        /// </summary>
        void ClearRemainingSEPActiveCalls();
        
        /// <summary>
        /// Checks wether some SEP stills have active call
        /// </summary>
        bool HasRemainingSEPActiveCalls(bool ringing);

        /// <summary>
        /// Gets the current speaker volume
        /// </summary>
        int SpeakerVolume { get; set; }

        /// <summary>
        /// Gets the current microphone volume
        /// </summary>
        int MicrophoneVolume { get; set; }

        /// <summary>
        /// Gets the mute status of the speaker.
        /// </summary>
        bool IsSpeakerMuted { get; set; }


        /// <summary>
        /// Gets the mute status of the microphone.
        /// </summary>
        bool IsMicrophoneMuted { get; set; }
        
        /// <summary>
        /// Gets a value indicating whether the Phone is loaded and Active
        /// </summary>
        bool IsIWSIPEndpointActive { get; }

        /// <summary>
        /// Gets the speaker name.
        /// </summary>
        string SpeakerName { get; }

        /// <summary>
        /// Gets the microphone name.
        /// </summary>
        string MicrophoneName { get; }
        
        /// <summary>
        /// Gets the headset status
        /// </summary>
        bool IsWaitingHeadset { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is waiting connection ready.
        /// </summary>
        /// <value>
        ///  <c>true</c> if this instance is waiting connection ready; otherwise, <c>false</c>.
        /// </value>
        bool IsWaitingConnectionReady { get; }
        
        /// <summary>
        /// Gets or sets the headset enforcement property value
        /// </summary>
        bool EnforceHeadsetUsage { get; set; }
        
        /// <summary>
        /// Gets a value indicating if videos stream is possible
        /// </summary>
        bool IsVideoPossible { get; }

        /// <summary>
        /// Gets a value indicating if videos stream is started
        /// </summary>
        bool IsVideoStarted { get; set; }

        /// <summary>
        /// Gets a value indicating if the sep application is raising an invalid server certificate exception
        /// </summary>
        bool IsInvalidServerCetificate { get; set; }
    }
}
