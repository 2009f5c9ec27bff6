using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torravan.Sip.Endpoint.Provider.CP
{
	/// <summary>
	/// Types that introduce methods to control call from the agent desktop application.
	/// </summary>
	public interface ICallControl
	{
		/// <summary>
		/// Makes a voice call to a default from address.
		/// </summary>
		void Dial(int accountId, string destination);

		/// <summary>
		/// Makes a call.
		/// </summary>
		/// <param name="destination">Destination contact.</param>
		void Dial(string destination);

		/// <summary>
		/// Initiates a video call.
		/// </summary>
		/// <param name="accountId">Source-destination account pattern.</param>
		/// <param name="destination">Destination contact, call id.</param>
		void DialVideo(int accountId, string destination);

		/// <summary>
		/// Returns from the received (incoming) call state.
		/// </summary>
		/// <param name="sessionId">Call state identifier, a value of String type.</param>
		void Answer(string sessionId);

		/// <summary>
		/// Answers a video call.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		void AnswerVideo(String sessionId);

		/// <summary>
		/// Drops a call.
		/// </summary>
		/// <param name="sessionId">Call id.</param>
		void Release(string sessionId);

		/// <summary>
		/// Retrieves a call.
		/// </summary>
		/// <param name="sessionId">Call id.</param>
		void Retrieve(string sessionId);

		/// <summary>
		/// Puts call on hold, leaving the call in an active state (not held by involved parties).
		/// </summary>
		/// <param name="sessionId">Call id.</param>
		void Hold(string sessionId);

		/// <summary>
		/// returns display name from which agent has received the message.
		/// </summary>
		/// <param name="sessionId">Call id.</param>
		string GetRemotePartyDisplayName(string sessionId);

		/// <summary>
		/// Returns a remote party address. 
		/// </summary>
		/// <param name="sessionId">Call id.</param>
		string GetRemotePartyAddress(string sessionId);

		/// <summary>
		/// Stops all media streams related to this call from being sent.
		/// </summary>
		void MuteOutgoingAudio(string sessionId, [MarshalAs(UnmanagedType.U1)] bool muteAudio);

		/// <summary>
		/// Stops the video.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		void PauseOutgoingVideo(string sessionId, [MarshalAs(UnmanagedType.U1)] bool muteVideo);
	}
}
