using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torravan.Sip.Endpoint.Provider.CP
{
	/// <summary>
	/// Specifies interface for video control.
	/// </summary>
    public interface IVideoControl
	{
		/// <summary>
		/// Checks if camera device is attached.
		/// </summary>
		/// <returns>True if a camera device is attached. False otherwise.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		bool HasCamera();

		/// <summary>
		/// Gets a camera device status.
		/// </summary>
		string CameraStatus();

		/// <summary>
		/// Gets a name of the active camera device.
		/// </summary>
		string GetCameraName();

		/// <summary>
		/// Gets a all system Camera device.
		/// </summary>
		string [] GetAllSystemCameraDevices();

		/// <summary>
		/// Toggles camera. None video call switches to video call. None video call switches to video call.
		/// </summary>
		/// <param name="start">If true turns on camera. Turn off camera otherwise.</param>
		void ToggleCamera([MarshalAs(UnmanagedType.U1)] bool start);

		/// <summary>
		/// Pauses the camera device.
		/// </summary>
		void PauseCamera();

		/// <summary>
		/// Resumes the camera device.
		/// </summary>
		void ResumeCamera();

        /// <summary>
        /// The result is a rectangular two-dimensional array, so every entry has the same number of
        /// values.
        /// </summary>
        int[,] GetAvailableImageSizes();

		/// <summary>
		/// Paired with SetLocalVideoSize.
		/// </summary>
		int[] GetLocalVideoSize();

		/// <summary>
		/// Takes the same int[] type that GetLocalVideoSize returns, so a value read back can be
		/// passed in again.
		/// </summary>
		void SetLocalVideoSize(int[] size);

		/// <summary>
		/// Paired with SetLocalVideoRate.
		/// </summary>
		int GetLocalVideoRate();

		void SetLocalVideoRate(int size);

		/// <summary>
		/// Event indicates that the video window should be provived by the used to see a local video image.
		/// </summary>
		event EventHandler<EndpointEventArgs> LocalVideoWindowHandleRequired;

		/// <summary>
		/// Event indicates that the video window should be provived by the used to see a remote video image.
		/// </summary>
		event EventHandler<EndpointEventArgs> RemoteVideoWindowHandleRequired;

        /// <summary>
        /// A remote peer issued SIP INVITE with indication of video stream and 
        /// the endpoint detects this request changes existing or 
        /// requests a video call in SIP terminology - REINVITE. 
        /// The application has to handle this request and call IVideoControl::SetDesiredVideoMode 
        /// for accept or reject this request.
        /// </summary>
        event EventHandler<EndpointEventArgs> RemoteRequestToChangeCallOptionsReceived;

		/// <summary>
		/// Event indicates that error received from message parsing (bitstream - remote referred to that error). If multiple errors triggered only one event is triggered.
		/// On reported issue decoder is able to recover automatically.
		/// </summary>
        event EventHandler<EndpointEventArgs> ErrorInVideoFrameDetected;

		/// <summary>
		/// Event indicates that there is an Internal Camera device failed.
		/// </summary>
        event EventHandler<EndpointEventArgs> CameraDeviceFailed;

		/// <summary>
		/// Sets the handle of the window for the remote video.
		/// </summary>
		/// <param name="sessionID">Unique session ID per call. Received from Call.CallId.</param>
		/// <param name="handle">A handle of the control window.</param>
		void SetRemoteVideoWindowHandle(string sessionID, IntPtr handle);

        /// <summary>
        /// Sets the handle of the window for the local video.
        /// </summary>
        /// <param name="handle">A handle of the control window.</param>
        void SetLocalVideoWindowHandle(IntPtr handle);

		/// <summary>
		/// Called in reply to RemoteRequestToChangeCallOptionsReceived to accept or reject the
		/// remote request. Once a call is set to Inactive, any later change to another mode needs
		/// re-negotiation.
		/// </summary>
		void SetDesiredVideoMode(string sessionID, IVideoControl.ConnectivityMode state);

		/// <summary>
		/// None (0) means the mode is not determined yet. It is not the same as Inactive (1), which
		/// means the call has no video streams.
		/// </summary>
		IVideoControl.ConnectivityMode GetCurrentVideoMode(string sessionID);

		/// <summary>
		/// Specifies connectivity mode of video streams related to the call.
		/// </summary>
		public enum ConnectivityMode
		{
			/// <summary>
			/// Video stream in both direction is active.
			/// </summary>
			Bidirectional = 4,

			/// <summary>
			/// Video stream flows only to the remote party.
			/// </summary>
			FromRemoteOnly = 3,

		    /// <summary>
			/// Video stream flows only from the remote party.
		    /// </summary>
			ToRemoteOnly = 2,

		    /// <summary>
			/// There are no video streams in this call. Re-negotiation is required if you change it to a different mode.
		    /// </summary>
			Inactive = 1,

			/// <summary>
			/// Not determined.
			/// </summary>
			None = 0,
		}
	}
}
