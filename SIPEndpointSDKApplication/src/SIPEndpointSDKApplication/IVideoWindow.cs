/*
 * Declares what the service side needs from a session's video window. It covers the WPF window's
 * geometry and state, used to save and restore where the window sits, and the WinForms Panel the
 * video is drawn in. It also gives the Dispatcher for reaching the window from other threads, and
 * events raised by the user's view controls.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// The window a session's video is drawn in (Panel), with its view controls.
    /// </summary>
    public interface IVideoWindow
    {
        event EventHandler Closed;
        event SizeChangedEventHandler SizeChanged;
        event MouseButtonEventHandler MouseLeftButtonUp;
        event EventHandler SwitchViews;
        event EventHandler MuteUnmuteCamera;
        event EventHandler ShowHideThumbnailVideo;

        double Width { get; set; }
        double Height { get; set; }
        double Left { get; set; }
        double Top { get; set; }
        WindowState WindowState { get; set; }
        Rect RestoreBounds { get; }
        string Title { get; set; }
        /// <summary>
        /// Window members must be called on this dispatcher's thread, as WPF requires for its
        /// objects.
        /// </summary>
        Dispatcher Dispatcher { get; }
        System.Windows.Forms.Panel Panel { get; }
        bool IsThumbnailVisible { get; set; }
        bool IsCameraMuted { get; }
        bool IsWaitingVideoStarted { get; set; }
        bool BackToNormal { get; set; }

        void ShowVideo();
        void HideWindow();
        void HideVideoPanel(bool onHold);
        void UpdateVideoRatio(bool local);
        void Close();
    }
}
