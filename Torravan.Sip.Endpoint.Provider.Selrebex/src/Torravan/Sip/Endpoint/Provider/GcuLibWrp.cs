using System;
using System.Collections.Generic;
using Torravan.Sip.Endpoint;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;

namespace Torravan.Sip.Endpoint.Provider
{
    #region External structs

    /// <summary>
    /// Members take implicit values 0, 1, 2 and so on in declaration order, so inserting or
    /// reordering members shifts the value of every member after it. Append new queries at the end
    /// if the values cross a native or persisted boundary.
    /// </summary>
    public enum EndpointPolicyQuery
    {
        /// <summary>
        /// As the first implicit member this is 0, which is also default(EndpointPolicyQuery). An
        /// uninitialized query field therefore reads as this member.
        /// </summary>
        IncludeUserAgentHeader,
        UserAgent,
        AudioQos,
        VideoQos,
        SignalingQos,
        SecureSignalingQos,
        /// <summary>
        /// SipPortMin and SipPortMax are separate queries, so a range is read or set in two calls.
        /// Between those calls the minimum may briefly exceed the maximum.
        /// </summary>
        SipPortMin,
        SipPortMax,
        /// <summary>
        /// RtpPortMin and RtpPortMax form a range that is set one bound at a time, like the SIP
        /// port pair.
        /// </summary>
        RtpPortMin,
        RtpPortMax,
        RtpInactivityTimeout,
        VqReportPublish,
        VqReportCollector,
        VideoMaxBitrate,
        SipTransactionTimeout,
        WebrtcAudioLayer,
        IncludeOsVersionInUserAgentHeader,
        IncludeSdkVersionInUserAgentHeader,
        AnswerSdpPriority,
        SipPortBinding,
        ReferToProxy,
        /// <summary>
        /// TcpPortMin and TcpPortMax form another two-call range. Keep the two members adjacent and
        /// in this order so the pairing stays readable.
        /// </summary>
        TcpPortMin,
        TcpPortMax,
        IncludeMacAddress,
        VqAlarmThreshold
    }

    /// <summary>
    /// Values are positional from 0, as in EndpointPolicyQuery. Reordering changes what each number
    /// selects.
    /// </summary>
    public enum SessionPolicyQuery
    {
        /// <summary>
        /// DtmfType is 0 and therefore the default value of a SessionPolicyQuery variable.
        /// </summary>
        DtmfType,
        ShouldAnswer,
        AcceptVideo,
        RejectSessionWhenHeadsetNa,
        SipCodeWhenHeadsetNa,
        MessageWhenHeadsetNa,
        AgcMode,
        DtxMode,
        VadLevel,
        EchoControl,
        NoiseSuppression,
        RingingTimeout,
        RingingEnabled,
        RingingFile,
        CallWaitingFile,
        RestartAudioIfStuck,
        AutoAnswerDelay,
        RejectSessionWhenBusy,
        /// <summary>
        /// This count works together with RejectSessionWhenBusy and SipCodeWhenBusy. Each is a
        /// separate query and is set on its own.
        /// </summary>
        NumberSessionsForBusy,
        SipCodeWhenBusy
    }

    /// <summary>
    /// Values are positional from 0. UseHeadset is the default value of this type.
    /// </summary>
    public enum DevicePolicyQuery
    {
        UseHeadset,
        AudioInDevice,
        AudioOutDevice,
        HeadsetDevice,
        CaptureDevice,
        RingerDevice
    }
    #endregion

    #region External enums

    /// <summary>
    /// GsStatusSuccess is 0, so default(GsStatus) reads as success. Code that declares a status
    /// without assigning it will look successful.
    /// </summary>
    public enum GsStatus
    {
        /// <summary>
        /// Every other member is nonzero. Callers may test against GsStatusSuccess alone, so adding
        /// members does not change that check.
        /// </summary>
        GsStatusSuccess,
        GsStatusAlreadyInitialized,
        GsStatusInvalidArg,
        GsStatusCallNotConnectedToBridge,
        GsStatusFailure,
        GsStatusDeviceBusy,
        GServerStillConnected,
        GServerNotConnected
    };

    /// <summary>
    /// Inactive, Active and Paused take the values 0, 1 and 2. Unknown is pinned separately.
    /// </summary>
    public enum GsVideoState
    {
        GsVideoStateInactive,
        GsVideoStateActive,
        GsVideoStatePaused,
        /// <summary>
        /// Unknown is fixed at -1 so it stays outside the 0-based range no matter how many members
        /// are added above it. The default value of the type is Inactive, not Unknown.
        /// </summary>
        GsVideoStateUnknown = -1
    };

    /// <summary>
    /// The named formats take the values 0 to 13 in order. Unknown is pinned at 99.
    /// </summary>
    public enum VideoRenderFormat
    {
        /// <summary>
        /// i420 is 0 and therefore the default value of a VideoRenderFormat field. An unset format
        /// means i420, not Unknown.
        /// </summary>
        i420,
        YV12,
        YUY2,
        UYVY,
        IYUV,
        ARGB,
        RGB24,
        RGB565,
        ARGB4444,
        ARGB1555,
        MJPEG,
        NV12,
        NV21,
        BGRA,
        // The names the SIP application uses; those without a format above take 14 and on.
        RENDER_FORMAT_RGB555,
        RENDER_FORMAT_RGBA,
        RENDER_FORMAT_BGR,
        RENDER_FORMAT_AYUV,
        RENDER_FORMAT_P010,
        RENDER_FORMAT_P016,
        RENDER_FORMAT_YUY2 = YUY2,
        RENDER_FORMAT_YV12 = YV12,
        RENDER_FORMAT_NV12 = NV12,
        RENDER_FORMAT_I420 = i420,
        RENDER_FORMAT_RGB565 = RGB565,
        RENDER_FORMAT_RGB = RGB24,
        RENDER_FORMAT_MJPEG = MJPEG,
        RENDER_FORMAT_BGRA = BGRA,
        /// <summary>
        /// The explicit 99 keeps Unknown apart from the sequential formats. New formats can take 14
        /// and above without clashing, provided they stay below 99.
        /// </summary>
        Unknown = 99
    }

    /// <summary>
    /// Numbering starts at 1, so 0 is not a named member. A zero-initialized GSDeviceType field
    /// holds an unnamed value.
    /// </summary>
    public enum GSDeviceType
    {
        /// <summary>
        /// The members that follow count up from this one: Speaker is 2, Headset 3, Camera 4,
        /// CameraMicrophone 5, CameraSpeaker 6 and Everything 7. These are plain sequential values,
        /// not bit flags, so they cannot be combined with |.
        /// </summary>
        DeviceTypeMicrophone = 1,
        DeviceTypeSpeaker,
        DeviceTypeHeadset,
        DeviceTypeCamera,
        DeviceTypeCameraMicrophone,
        DeviceTypeCameraSpeaker,
        DeviceTypeEverything
    }

    /// <summary>
    /// Values are positional from 0. DeviceListChanged is 0 and also the default value.
    /// </summary>
    public enum GSDeviceAction
    {
        DeviceListChanged,
        DeviceLocalVideoStarted,
        DeviceInitFailed,
        DeviceLocalAudioStarted
    };

    #endregion

    #region External interfaces

    /// <summary>
    /// Logger interface used to receive log messages.
    /// </summary>
    public interface IGLogger
    {
        /// <summary>
        /// Logs the message.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="message">The message.</param>
        void LogMessage(int level, string message);
    }

    /// <summary>
    /// The endpoint policy interface. This interface for querying and set various endpoint policies. 
    /// </summary>
    public interface IEndpointPolicy
    {
        /// <summary>
        /// Gets the endpoint policy.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        PolicyData GetEndpointPolicy(EndpointPolicyQuery query);

        /// <summary>
        /// Sets the endpoint policy.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="policy">The policy.</param>
        /// <returns></returns>
        GsStatus SetEndpointPolicy(EndpointPolicyQuery query, PolicyData policy);

        /// <summary>
        /// Gets the session policy.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        PolicyData GetSessionPolicy(SessionPolicyQuery query);

        /// <summary>
        /// Sets the session policy.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="policy">The policy.</param>
        /// <returns></returns>
        GsStatus SetSessionPolicy(SessionPolicyQuery query, PolicyData policy);

        /// <summary>
        /// Gets the device policy.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        PolicyData GetDevicePolicy(DevicePolicyQuery query);

        /// <summary>
        /// Sets the device policy.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="policy">The policy.</param>
        /// <returns></returns>
        GsStatus SetDevicePolicy(DevicePolicyQuery query, PolicyData policy);
    }
    /// <summary>
    /// Interface ICallControl 
    /// </summary>
    public interface ICallControl
    {
        /// <summary>
        /// Dials the specified connection id.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="video">if set to <c>true</c> [video].</param>
        /// <param name="data">The data.</param>
        /// <param name="callId">The call id.</param>
        /// <returns></returns>
        GsStatus Dial(int connectionId, string destination, bool video, string data, out int callId);

        /// <overloads>Dial a DN.</overloads>
        /// <summary>
        /// Dials a DN.
        /// </summary>
        /// <param name="connectionId">Identifier for the established connection. <see cref="SipSoftphone.EstablishConnectionAndGetId"/>.</param>
        /// <param name="destination">DN to dial.</param>
        /// <param name="video">Flag indicates the necessity in video support.</param>
        /// <param name="data">Data string <see cref="ExtensionsStorage"/>.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus Dial(int connectionId, string destination, bool video, string data);

        /// <overloads>Answer an incoming call or invite <see cref="SipSoftphone.ReceiveInvitation"/>.</overloads>
        /// <summary>
        /// Answers an incoming call or invite.
        /// </summary>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">Resources exception. Signaling exception.</exception>
        GsStatus Answer(int sessionId, bool video);

        /// <overloads>Release a call from any status.</overloads>
        /// <summary>
        /// Releases a call from any status.
        /// </summary>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus Release(int sessionId);

        /// <overloads>Takes a call off hold.</overloads>
        /// <summary>
        /// Takes a call off hold.
        /// </summary>
        /// <returns></returns>
        GsStatus Retrieve(int sessionId);

        /// <overloads>Place an active call on hold.</overloads>
        /// <summary>
        /// Place an active call on hold.
        /// </summary>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus Hold(int sessionId);

        /// <summary>
        /// Perform a one-step transfer using the previously saved Call Info Handle. Transfer outcome (success or error) is notified asynchronously by calling the Sip Driver function TransferOutcome.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="video">if set to <c>true</c> [video].</param>
        /// <param name="data">The data.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus OneStepTransfer(int sessionId, string destination, bool video, string data);

        /// <overloads>Perform a one-step transfer using the previously saved Call Info Handle.</overloads>
        /// <summary>
        /// Perform a one-step transfer using the previously saved Call Info Handle. Transfer outcome (success or error) is notified asynchronously by calling the Sip Driver function TransferOutcome.
        /// </summary>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus OneStepTransfer(int sessionId, string destination);

        /// <overloads>Initiate a two-step transfer.</overloads>
        /// <summary>
        /// Initiates a two-step transfer.
        /// </summary>
        /// <param name="sessionId">The session id <see cref="SipSoftphone.Retrieve"/>.</param>
        /// <param name="callId">The call id.</param>
        /// <param name="destination">DN to dial.</param>
        /// <param name="video">Flag indicates the necessity in video support.</param>
        /// <param name="data">Data string <see cref="ExtensionsStorage"/>.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus TwoStepTransferInitiate(int sessionId, string destination, bool video, string data, out int callId);

        /// <summary>
        /// Initiates a two-step transfer.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="video">if set to <c>true</c> [video].</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        GsStatus TwoStepTransferInitiate(int sessionId, string destination, bool video, string data);

        /// <summary>
        /// Both arguments are session ids. The first names the active session and the second the
        /// held one, and swapping them is not caught by the type system.
        /// </summary>
        GsStatus TwoStepTransferComplete(int activeSessionId, int heldSessionId);


        /// <overloads>Sends INFO message containing the specified content.</overloads>
        /// <summary>
        /// Sends INFO message containing the specified content.
        /// </summary>
        /// <param name="sessionId">Identifier of session where notify should be sent.</param>
        /// <param name="contentType">content type.</param>
        /// <param name="content">Notify body content.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus SendSipInfo(int sessionId, string contentType, string content);

        /// <overloads>Gets the SIP Message header of SIP INVITE message.</overloads>
        /// <summary>
        /// Gets the SIP Message header of SIP INVITE message.
        /// </summary>
        /// <param name="endpointId">The endpoint id.</param>
        /// <param name="sessionId">The session id.</param>
        /// <param name="header">The header.</param>
        /// <returns>target SIP header selected by category.</returns>
        string GetSipInviteHeader(int endpointId, int sessionId, string header);

        /// <overloads>Gets the remote party display name.</overloads>
        /// <summary>
        /// Gets the remote party display name.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>user friendly name set by peer caller.</returns>
        string GetRemotePartyDisplayName(string sessionId);

        /// <overloads>Gets the remote party address.</overloads>
        /// <summary>
        /// Gets the remote party address.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>address of remote party (peer).</returns>
        string GetRemotePartyAddress(string sessionId);

        /// <overloads>Mutes the outgoing audio for.</overloads>
        /// <summary>
        /// Mutes the outgoing audio for.
        /// </summary>
        /// <param name="sessionId">The session id. <see cref="SipSoftphone.MuteMicrophone"/>.</param>
        /// <param name="muteAudio">if set to <c>true</c> [mute audio].</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus MuteOutgoingAudio(int sessionId, bool muteAudio);

        /// <overloads>Check if outgoing audio is muted for.</overloads>
        /// <summary>
        /// Determines whether [is outgoing audio muted] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>
        ///   <c>true</c> if [is outgoing audio muted] [the specified session id]; otherwise, <c>false</c>.
        /// </returns>
        bool IsOutgoingAudioMuted(int sessionId);

        /// <summary>
        /// Unlike the other session calls, this takes the session id as a string and returns void.
        /// A failure produces no GsStatus for the caller to check.
        /// </summary>
        void PauseOutgoingVideo(string sessionId, bool muteVideo);

        /// <summary>
        /// Takes an int session id, unlike PauseOutgoingVideo. Callers holding the string form must
        /// convert it.
        /// </summary>
        GsStatus SendVideoOffer(int sessionId);

        /// <summary>
        /// accept chooses whether to take or refuse the pending offer. Both outcomes report through
        /// GsStatus.
        /// </summary>
        GsStatus AnswerVideoOffer(int sessionId, bool accept);

        /// <overloads>Remove audio-video stream from established session.</overloads>
        /// <summary>
        /// Remove audio-video stream from established session. 
        /// </summary>
        /// <param name="sessionId">The session id. <see cref="SipSoftphone.Release"/>.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">SIP invitation was already released.</exception>
        /// <exception cref="GcException">Failed to reinvite the call.</exception>
        GsStatus RemoveVideoStream(int sessionId);


        /// <summary>
        /// Gets the audio statistics.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        Dictionary<string, object> GetAudioStatistics(int sessionId);

        /// <summary>
        /// Gets the video statistics.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        Dictionary<string, object> GetVideoStatistics(int sessionId);


        /// <summary>
        /// Keyed by the int session id, unlike the remote party lookups, which take string ids.
        /// </summary>
        string GetCodecName(int sessionId);

        /// <summary>
        /// Returns the remote SDP as a string for the given int session id.
        /// </summary>
        string GetRemoteSDP(int sessionId);

        /// <overloads>Obtain SIP message by specified name.</overloads>
        /// <summary>
        /// Obtain SIP message by specified name.
        /// </summary>
        /// <param name="sessionId">Identifier of the session.</param>
        /// <param name="name">SIP header name.</param>
        /// <returns>SIP header value.</returns>
        string GetSIPMessage(int sessionId, string name);

        /// <summary>
        /// Obtain SIP message by specified index.
        /// </summary>
        /// <param name="sessionId">Identifier of the session.</param>
        /// <param name="index">SIP header index.</param>
        /// <returns>SIP header value.</returns>
        string GetSIPMessage(int sessionId, int index);

    }

    /// <summary>
    /// Extended service interface. This interface provide additional media control function. 
    /// </summary>
    public interface IExtendedService
    {
        /// <summary>
        /// Gets the SIP endpoint SDK version.
        /// </summary>
        /// <returns>SDK version.</returns>
        /// <exception cref="GcException">Failed to get SDK version.</exception>
        string GetSipEndpointSdkVersion();

        /// <summary>
        /// Determines whether [is endpoint started].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is endpoint started]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="GcException">Failed to determine SIP Endpoint status.</exception>
        bool isEndpointStarted();

        /// <summary>
        /// Stops this instance.
        /// </summary>
        void StopCore();

        /// <summary>
        /// Pairs with StopCore. Like StopCore it returns void, so a failed restart produces no
        /// status code.
        /// </summary>
        void RestartCore();

        /// <summary>
        /// Sends a DTMF.
        /// </summary>
        /// <param name="sessionId">Identifier of the session. <see cref="SipSoftphone.Dial"/>.</param>
        /// <param name="digits">String containing digits.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        GsStatus SendDtmf(int sessionId, string digits);

        /// <summary>
        /// Mute the microphone.
        /// </summary>
        /// <param name="mute">Whether to mute.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        GsStatus MicMute(bool mute);

        /// <overloads>Determines whether [is microphone muted].</overloads>
        /// <summary>
        /// Determines whether [is microphone muted].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is microphone muted]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        bool IsMicMuted();

        /// <overloads>Gets the microphone volume.</overloads>
        /// <summary>
        /// Gets the microphone volume.
        /// </summary>
        /// <returns>Microphone volume.</returns>
        int GetMicVolume();

        /// <summary>
        /// The global:: qualifier makes this resolve to GSFlagState in the global namespace, not to
        /// any type of that name inside Torravan.Sip.Endpoint.Provider.
        /// </summary>
        global::GSFlagState IsMicDeviceMuted();

        /// <overloads>Sets the microphone volume.</overloads>
        /// <summary>
        /// Sets the microphone volume.
        /// </summary>
        /// <param name="volume">The volume.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus SetMicVolume(int volume);

        /// <overloads>Gets the name of the microphone.</overloads>
        /// <summary>
        /// Gets the name of the microphone.
        /// </summary>
        /// <returns>Microphone name.</returns>
        string GetMicName();

        /// <summary>
        /// The device is chosen by name, presumably one of the strings from
        /// GetAllSystemAudioInDevices, which returns them as an array.
        /// </summary>
        GsStatus SetAudioInDevice(string name);

        /// <summary>
        /// Sets the volume for one session, unlike SetMicVolume, which takes no session id.
        /// </summary>
        GsStatus SetCallMicVolume(int sessionId, int volume);

        /// <overloads>Mute the speaker.</overloads>
        /// <summary>
        /// Mute the speaker. 
        /// </summary>
        /// <param name="mute">Whether to mute.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        GsStatus SpeakerMute(bool mute);

        /// <overloads>Determines whether [is speaker muted].</overloads>
        /// <summary>
        /// Determines whether [is speaker muted].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is speaker muted]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        bool IsSpeakerMuted();

        /// <summary>
        /// Resolves GSFlagState from the global namespace, as IsMicDeviceMuted does.
        /// </summary>
        global::GSFlagState IsSpeakerDeviceMuted();

        /// <overloads>Gets the speaker volume.</overloads>
        /// <summary>
        /// Gets the speaker volume.
        /// </summary>
        /// <returns>Speaker volume.</returns>
        int GetSpeakerVolume();

        /// <overloads>Sets the speaker volume.</overloads>
        /// <summary>
        /// Sets the speaker volume.
        /// </summary>
        /// <param name="volume">The volume.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus SetSpeakerVolume(int volume);

        /// <overloads>Gets the name of the speaker.</overloads>
        /// <summary>
        /// Gets the name of the speaker.
        /// </summary>
        /// <returns>Speaker name.</returns>
        string GetSpeakerName();


        /// <summary>
        /// The device is chosen by name, presumably one of the strings from
        /// GetAllSystemAudioOutDevices.
        /// </summary>
        GsStatus SetAudioOutDevice(string name);

        /// <summary>
        /// Sets the volume for one session, unlike SetSpeakerVolume, which takes no session id.
        /// </summary>
        GsStatus SetCallSpeakerVolume(int sessionId, int volume);

        /// <summary>
        /// The ringer is chosen by name and is set separately from the audio-out device.
        /// </summary>
        GsStatus SetRingerDevice(string name);

        /// <summary>
        /// Paired with SetRingerDevice. It reads back a name, not an id.
        /// </summary>
        string GetRingerName();

        /// <summary>
        /// Determines whether [is headset available].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is headset available]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="GcException">SIP Endpoint does not support.</exception>
        bool IsHeadsetAvailable { get; }

        /// <overloads>Determines whether [is use headset].</overloads>
        /// <summary>
        /// Determines whether [is use headset].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is use headset]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        bool IsUseHeadset { get; }

        /// <summary>
        /// Uses EndpointEventArgs like the other events here, so any status detail must be carried
        /// inside those args.
        /// </summary>
        event System.EventHandler<EndpointEventArgs> HeadsetStatusChanged;

        /// <summary>
        /// Determines whether this instance is video codec available.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is video codec available; otherwise, <c>false</c>.
        /// </returns>
        bool IsVideoCodecAvailable { get; }

        

        /// <summary>
        /// Enables the audio monitor.
        /// </summary>
        /// <param name="streamType">Stream type.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus EnableAudioMonitor(int streamType);

        /// <summary>
        /// Occurs when an audio frame is delivered.
        /// </summary>
        event EventHandler<EndpointEventArgs> AudioFrameDelivered;

        /// <summary>
        /// This property is settable, so both the implementation and callers can replace the whole
        /// dictionary. Keys and values are untyped strings and objects.
        /// </summary>
        Dictionary<string, object> LastAudioMicFrame
        {
            get;
            set;
        }



        /// <summary>
        /// A settable dictionary, like LastAudioMicFrame, with the same untyped contents.
        /// </summary>
        Dictionary<string, object> LastAudioSpeakerFrame
        {
            get;
            set;
        }

        void RefreshDevices();

        /// <summary>
        /// The two values are passed through as raw IntPtr. Their meaning is left to the
        /// implementation.
        /// </summary>
        void DeviceChange(IntPtr WParam, IntPtr LParam);

        /// <summary>
        /// Occurs when a device is configured.
        /// </summary>
        event EventHandler<EndpointEventArgs> DeviceConfigured;

        event EventHandler<EndpointEventArgs> DeviceChanged;

        /// <summary>
        /// Names come back as a string array. The strings are what SetAudioInDevice expects.
        /// </summary>
        string[] GetAllSystemAudioInDevices();

        /// <summary>
        /// The strings are what SetAudioOutDevice expects.
        /// </summary>
        string[] GetAllSystemAudioOutDevices();

        /// <summary>
        /// Takes a single GSDeviceType value. Since the members are sequential rather than flags,
        /// DeviceTypeEverything is how to cover all device kinds.
        /// </summary>
        void RestartFailedAudio(GSDeviceType device_added);

        /// <summary>
        /// Keyed by connection id, the same id that Dial takes, not by session id.
        /// </summary>
        GsStatus SetPassword(int connectionId, string password);

        /// <summary>
        /// Setting and getting config use free-form string keys. A mistyped key is not caught at
        /// compile time.
        /// </summary>
        void SetConfigStringSetting(string key, string value);

        string GetConfigStringSetting(string key);

        void LogAllConfigurationSettings();

        /// <summary>
        /// Reports its outcome as a bool rather than a GsStatus.
        /// </summary>
        bool ApplyPolicy();

        /// <summary>
        /// Takes the same int level as IGLogger.LogMessage.
        /// </summary>
        void LogPrint(int level, String message);

        /// <summary>
        /// Installs the sink that receives LogMessage calls.
        /// </summary>
        void SetLogger(IGLogger logger);

        /// <summary>
        /// The result is read from TestControlCommandResult, which is a settable, untyped
        /// dictionary.
        /// </summary>
        event EventHandler<EndpointEventArgs> TestControlCommandReceived;

        /// <summary>
        /// Settable, so the handler of TestControlCommandReceived can publish its result here.
        /// </summary>
        Dictionary<string, object> TestControlCommandResult
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a delay as an int count of milliseconds.
        /// </summary>
        int MainThreadDelayMsec();
    }

    /// <summary>
    /// This interface encapsulates the methods provided to the SIP Server SDK
    /// that allow an Application developer to manage Video Control in an
    /// application
    /// </summary>
    public interface IVideoControl
    {
        /// <summary>
        /// Determine whether this instance has video capture device.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has video capture device; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="GcException">Resource unavailable.</exception>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        bool HasCaptureDevice();

        /// <summary>
        /// Gets the name of the current camera.
        /// </summary>
        /// <exception cref="GcException">Resource unavailable.</exception>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        /// <exception cref="GcException">Length of the device name is zero.</exception>
        /// <returns>Video device name.</returns>
        string GetCurrentCaptureDeviceName();

        /// <summary>
        /// Gets the current camera identifier.
        /// </summary>
        /// <returns>-1 if no valid device. Device id otherwise.</returns>
        /// <exception cref="GcException">Resource unavailable.</exception>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        int GetCurrentCaptureDeviceId();

        /// <summary>
        /// Gets the video capabilities of the video device.
        /// </summary>
        /// <param name="deviceId">Id of device.</param>
        /// <returns>Number of capabilities.</returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        /// <exception cref="GcException">Device does not exist.</exception>
        int GetNumberVideoCapabilities(int deviceId);

        /// <summary>
        /// Gets the specific video capability for the selected video capture device.
        /// </summary>
        /// <param name="deviceId">Id of device.</param>
        /// <param name="N">The capability number. Possible values: 0 - number of capabilities - 1.</param>
        /// <returns>Video capability.</returns>
        /// <exception cref="GcException">Resource unavailable.</exception>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        /// <exception cref="GcException">Device is not initialized or does not exist.</exception>
        /// <exception cref="GcException">Out of range.</exception>
        VideoCapability GetVideoCapability(int deviceId, int N);

        /// <summary>
        /// Gets all system video devices.
        /// </summary>
        /// <returns>List of video devices.</returns>
        VideoDevice[] GetAllSystemCaptureDevices();

        /// <summary>
        /// Sets the video capture device specified in config.
        /// </summary>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus SetCaptureDeviceFromConfig();

        /// <overloads>Sets the video capture device.</overloads>
        /// <summary>
        /// Sets the video capture device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="capability">Capture capabilities.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        GsStatus SetCaptureDevice(int deviceId, VideoCapability capability);

        /// <summary>
        /// Sets the video capture device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        GsStatus SetCaptureDevice(int deviceId);

        /// <summary>
        /// Releases the video capture device.
        /// </summary>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus ReleaseCaptureDevice();

        /// <overloads>Starts the local video if it was first.</overloads>
        /// <summary>
        /// Starts the local video if it was first.
        /// </summary>
        /// <param name="inOut"> Specifies whether to use default value from configuration or the one specified. Use false for specific
        ///  values or true to use default.  @Danger: True value will not be applied (will not affect) this function.
        ///  Specific value of capability will be used. The true value is used with StopLocalVideo function (to stop capture completely).
        ///  @see IVideoControl.StopLocalVideo() </param>
        /// <param name="handle">Local video handle window, should be empty.</param>
        /// <param name="zOrder"> z-Order of window.</param>
        /// <param name="left"> left coordinate of window.</param>
        /// <param name="top"> top coordinate of window.</param>
        /// <param name="right"> right coordinate of window. Should be greater than left.</param>
        /// <param name="bottom"> bottom coordinate of window. Should be greater than top.</param>
        /// <param name="startCapture">if set to <c>true</c> [start capture].</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus StartLocalVideo(VideoCapability inOut, IntPtr handle, uint zOrder,
            float left, float top, float right, float bottom, bool startCapture);

        /// <summary>
        /// This overload has no startCapture argument. Its capture behaviour is decided by the
        /// implementation.
        /// </summary>
        GsStatus StartLocalVideo(VideoCapability inOut, IntPtr handle, uint zOrder,
            float left, float top, float right, float bottom);

        /// <summary>
        /// Changes the local video.
        /// </summary>
        /// <param name="inOut">Window capabilities.</param>
        /// <param name="handle">Local video handle window, should be empty.</param>
        /// <param name="zOrder"> z-Order of window.</param>
        /// <param name="left"> left coordinate of window.</param>
        /// <param name="top"> top coordinate of window.</param>
        /// <param name="right"> right coordinate of window. Should be greater than left.</param>
        /// <param name="bottom"> bottom coordinate of window. Should be greater than top.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus ChangeLocalVideo(VideoCapability inOut, IntPtr handle, uint zOrder,
            float left, float top, float right, float bottom);

        /// <overloads>Stops the local video if it was the last.</overloads>
        /// <summary>
        /// Stops the local video if it was the last.
        /// </summary>
        /// <param name="stopCapture">if set to <c>true</c> [stop capture].</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus StopLocalVideo(bool stopCapture);

        /// <summary>
        /// This overload has no stopCapture argument. Use StopLocalVideo(bool) to choose
        /// explicitly.
        /// </summary>
        GsStatus StopLocalVideo();

        /// <summary>
        /// Pauses the video capture. 
        /// </summary>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus PauseVideoCapture();

        /// <summary>
        /// Resumes the video capture.
        /// </summary>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        GsStatus ResumeVideoCapture();

        /// <summary>
        /// Video Capture State.
        /// </summary>
        /// <returns>Current state.</returns>
        GsVideoState VideoCaptureState();

        /// <summary>
        /// Starts the remote video.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="handle">The handle.</param>
        /// <param name="zOrder">The z order.</param>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="right">The right.</param>
        /// <param name="bottom">The bottom.</param>
        /// <returns></returns>
        GsStatus StartRemoteVideo(int sessionId, IntPtr handle, uint zOrder,
            float left, float top, float right, float bottom);

        /// <summary>
        /// Changes the remote video.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="handle">The handle.</param>
        /// <param name="zOrder">The z order.</param>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="right">The right.</param>
        /// <param name="bottom">The bottom.</param>
        /// <returns></returns>
        GsStatus ChangeRemoteVideo(int sessionId, IntPtr handle, uint zOrder,
            float left, float top, float right, float bottom);

        /// <summary>
        /// Stops the remote video.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        GsStatus StopRemoteVideo(int sessionId);

        /// <overloads>Add Video Renderer for local capture.</overloads>
        /// <summary>
        /// Add Video Renderer for local capture.
        /// </summary>
        /// <param name="inOut">Window capabilities.</param>
        /// <param name="format">Format of video.</param>
        /// <param name="startCapture">Start capture if first renderer.</param>
        /// <returns>
        /// Result code <see cref="GsStatus"/>.
        /// </returns>
        /// <exception cref="GcException">Resource unavailable.</exception>
        /// <exception cref="GcException">Media engine not initialized.</exception>
        /// <exception cref="GcException">SIP endpoint does not support.</exception>
        GsStatus AddLocalVideoRenderer(VideoCapability inOut, VideoRenderFormat format, bool startCapture);

        /// <overloads>Remove Video Renderer from local capture.</overloads>
        /// <summary>
        /// Remove Video Renderer from local capture. 
        /// </summary>
        /// <param name="stopCapture">Stop capture if last renderer. Use false for preview and true to stop completely.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">No external renderer.</exception>
        GsStatus RemoveLocalVideoRenderer(bool stopCapture);

        /// <summary>
        /// Add Video Renderer for remote stream.
        /// </summary>
        /// <param name="videoFormat">Format of video.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">External renderer already exists.</exception>
        /// <exception cref="GcException">Local video already started..</exception>
        GsStatus AddRemoteVideoRenderer(VideoRenderFormat videoFormat, int sessionId);

        /// <summary>
        /// Remove Video Renderer from remote video. Video output is switched to local preview.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Result code <see cref="GsStatus"/>.</returns>
        /// <exception cref="GcException">No external renderer.</exception>
        /// <exception cref="GcException">Local video already started.</exception>
        GsStatus RemoveRemoteVideoRenderer(int sessionId);

        /// <summary>
        /// Uses EndpointEventArgs, so the frame data travels inside those args.
        /// </summary>
        event EventHandler<EndpointEventArgs> VideoFrameDelivered;

        /// <summary>
        /// Raised separately from VideoFrameDelivered. Handlers needing both size and frames
        /// subscribe to both events.
        /// </summary>
        event EventHandler<EndpointEventArgs> VideoFrameSizeReceived;

        /// <summary>
        /// Local video start is also listed as GSDeviceAction.DeviceLocalVideoStarted.
        /// </summary>
        event EventHandler<EndpointEventArgs> LocalVideoStarted;
    }
    #endregion
}
