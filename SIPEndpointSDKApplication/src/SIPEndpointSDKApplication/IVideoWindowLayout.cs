/*
 * Is the layout state a video window is placed and drawn by, held apart from any one window so it
 * lasts between calls. Initialize takes the desktop's settings. In the service,
 * SetLocalVideoCapabilities is called before CameraCapability is handed to the capture device, so
 * the capability only means something after that call.
 */
using System;
using System.Windows;
using Torravan.Sip.Endpoint.Provider;

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// Place, size and picture layout of the video window, kept between calls.
    /// </summary>
    public interface IVideoWindowLayout
    {
        event EventHandler RemoteFrameRatioChanged;
        event EventHandler LocalVideoStarted;
        event EventHandler RemoteVideoStarted;

        Rect WinPosition { get; set; }
        WindowState WinState { get; set; }
        VideoCapability CameraCapability { get; set; }
        bool AlwaysOnTop { get; set; }
        bool VideoWindowTitle { get; set; }
        int StopLocalVideoDelay { get; set; }
        float LocalRatio { get; }
        float RemoteRatio { get; }

        /// <summary>
        /// thumbnailRatio arrives as one minus the desktop's thumbnail share, so 0.25 from the
        /// desktop arrives here as 0.75.
        /// </summary>
        void Initialize(bool alwaysOnTop, string videoLocation, bool videoWindowTitle, float thumbnailRatio, string cameraFrameSize, int cameraFrameRate, int cameraRenderFormat, int stopLocalVideoDelay);
        string GetVideoLocationParameter();
        void UpdateWinPosition(IVideoWindow win);
        void SetLocalVideoCapabilities(IVideoControl videoControl, int cameraId);
        float[] GetLocalThumbnailPos();
        float[] GetRemoteThumbnailPos();
    }
}
