using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
    /// <summary>
    /// The ISIPEndpointCommunication is responsible for dispatching events related to the SIP Endpoint
    /// </summary>
    public interface ISIPEndpointCommunication
    {
        /// <summary>
        /// Initializes the plugin
        /// </summary>
        void Initialize();

        /// <summary>
        /// Updates the SIPEndpointSoundView.
        /// </summary>
        void Update();

        /// <summary>
        /// Dispose all resources
        /// </summary>
        void Dispose();

        /// <summary>
        /// Finds the SIP endpoint for this Interaction
        /// </summary>
        /// <param name="interaction">The Interaction</param>
        /// <returns>The SIP Endpoint if found otherwise null</returns>
        SIPEndpoint FindSIPEndpoint(IInteractionVoice interaction);

        /// <summary>
        /// Starts a SIP Endpoint App that is to be used for a given VoiceMedia
        /// </summary>
        /// <param name="mediaVoice">The media voice</param>
        /// <returns>False if the endpoint is not activated</returns>
        bool StartSIPEndpoint(IMediaVoice mediaVoice);

        /// <summary>
        /// Stops the SIP Endpoint if there is no other interactions on this sip endpoint
        /// </summary>
        /// <param name="mediaVoice">The media voice</param>
        void StopSIPEndpoint(IMediaVoice mediaVoice);
        
        /// <summary>
        /// Gets a value indicating whether this instance is SIP endpoint started on logon.
        /// </summary>
        /// <value>
        ///  <c>true</c> if this instance is SIP endpoint started on logon; otherwise, <c>false</c>.
        /// </value>
        bool SipEndpointStartedAtLogon { get; }

        /// <summary>
        /// Checks wether some SEP stills have active call
        /// </summary>
        /// <param name="ringing"></param>
        bool RemainingSEPActiveCalls(bool ringing);
        
        /// <summary>
        /// Clears the remaining SIP endpoint active calls
        /// </summary>
        void ClearRemainingSEPActiveCalls();
    }
}
