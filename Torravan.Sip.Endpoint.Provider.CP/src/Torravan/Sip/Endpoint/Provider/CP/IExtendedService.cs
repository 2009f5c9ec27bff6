using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torravan.Sip.Endpoint.Provider.CP
{
	/// <summary>
	/// Provides extended methods to control call.
	/// </summary>
    public interface IExtendedService
	{
		/// <summary>
		/// Sends a DTMF in band or out of band, the way they are configured in the server. 
		/// SendDtmf(string DTMF) - it sends DTMF via Telephony Transport.
		/// </summary>
		/// <param name="digits"> The string that contain DTMF character. It not checked by the endpoint.
		/// </param>
		void SendDtmf(string digits);

		/// <summary>
		/// The microphone device is muted.
		/// </summary>
		void MicMute([MarshalAs(UnmanagedType.U1)] bool mute);

		/// <summary>
		/// The microphone device is muted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool IsMicMuted();

		/// <summary>
		/// Volume of the microphone device.
		/// </summary>
		/// <returns>The value of volue parameter should be in the range between [0;100].</returns>
		int GetMicVolume();

		/// <summary>
		/// Volume of the microphone device.
		/// </summary>
		/// <param name="volume">The value of volue parameter could be in the range between [0;100].</param>
		void SetMicVolume(int volume);

		/// <summary>
		/// Gets a name of the microphone device.
		/// </summary>
		string GetMicName();

		/// <summary>
		/// The speaker(s) device is muted and a headset or handset is used.
		/// </summary>
		/// <param name="mute">True to mute the speaker(s). False otherwise.</param>
		void SpeakerMute([MarshalAs(UnmanagedType.U1)] bool mute);

		/// <summary>
		/// Checks if speaker(s) device is muted.
		/// </summary>
		/// <returns>True if muted. False otherwise</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		bool IsSpeakerMuted();

		/// <summary>
		/// Gets the volume of speaker(s) device.
		/// </summary>
		/// <returns>The value of volue parameter could be in the range between [0;100].</returns>
		int GetSpeakerVolume();

		/// <summary>
		/// Sets the volume of speaker(s) device.
		/// </summary>
		/// <param name="volume">The value of volue parameter could be in the range between [0;100].</param>
		void SetSpeakerVolume(int volume);

		/// <summary>
		/// Gets the name of the speaker when one or most than one speaker devices is attached.
		/// </summary>
		string GetSpeakerName();

		/// <summary>
		/// Gets the name of the ringer device.
		/// </summary>
		string GetRingerDeviceName();

		/// <summary>
		/// Checks if head set device is attached.
		/// </summary>
		bool IsHeadsetAvailable { [return: MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>
        /// The notification indication when the headset is unplugged/removed.
        /// </summary>
        event EventHandler<EndpointEventArgs> HeadsetStatusChanged;

		/// <summary>
		/// Refresh the device manager when a new device is attached.
		/// </summary>
		void RefreshDevices();

		/// <summary>
		/// The device event notification indication when the new device is added/removed.
		/// </summary>
        event EventHandler<EndpointEventArgs> DeviceStatusChanged;

		/// <summary>
		/// Checks is a headset present in agent's device stack.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool HasHeadset();

		/// <summary>
		/// Checks is a speaker phone device is present in agent's device stack.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool HasSpeakerPhone();

		/// <summary>
		/// Checks is a speaker phone device if it is enabled?
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool IsSpeakerPhoneEnabled();

		/// <summary>
		/// Switches to/from speaker phone.
		/// </summary>
		/// <param name="enable">If true, switches to speaker phone. If false, switches from speaker phone.</param>
		void EnableSpeakerPhone([MarshalAs(UnmanagedType.U1)] bool enable);

		/// <summary>
		/// Rings to a PC/Ringing speaker.
		/// </summary>
		/// <param name="ring">True to start ringing. False to stop.</param>
		void RingPcSpeaker([MarshalAs(UnmanagedType.U1)] bool ring);

		/// <summary>
		/// Gets all system audio in devices including PC speakers, head sets, Digital signal processors, phones, recorders etc.
		/// </summary>
		/// <returns>The list of audio in device names.</returns>
		string[] GetAllSystemAudioInDevices();

		/// <summary>
		/// Gets all system audio out devices including PC speakers, head sets, Digital signal processors, phones, recorders etc.
		/// </summary>
		/// <returns>The list of audio out device names.</returns>
		string[] GetAllSystemAudioOutDevices();

		/// <summary>
		/// Sets a password for SIP Authentication request.
		/// </summary>
		/// <param name="connectionId">The agent ID or other identification string. It should unique within an application.</param>
		/// <param name="password">The password or PIN.</param>
		void SetPassword(int connectionId, string password);
	}
}
