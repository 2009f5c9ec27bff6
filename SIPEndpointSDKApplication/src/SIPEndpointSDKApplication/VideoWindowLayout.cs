/*
 * Holds the video window's placement, thumbnail settings and the local and remote frame sizes, and
 * derives thumbnail rectangles from them. The constructor and Initialize parse a
 * semicolon-separated location string and a "<width>x<height>" frame size into WinPosition,
 * WinState, AlwaysOnTop and CameraCapability. SetLocalVideoCapabilities then runs against the
 * camera to narrow CameraCapability to a mode the device reports. UpdateWinPosition and
 * SetRemoteVideoFrameSize feed live window and remote-stream changes back in and raise
 * PositionChanged or RemoteFrameRatioChanged. GetVideoLocationParameter writes the placement back
 * out in the same string form, and the thumbnail methods combine the ratios of both capabilities.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using Torravan.Sip.Endpoint.Provider;
using Torravan.Platform.Commons.Logging;

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// Class that holds video window layout
    /// </summary>
    public class VideoWindowLayout : IVideoWindowLayout
    {
        private ILogger _logger;

        // Used to send an event to notify the change of position
        public event System.EventHandler PositionChanged;

        /// <summary>
        /// Used to send an event to notify the change of the ratio
        /// Raises when we receive the initial Remote Capability
        /// </summary>
        public event System.EventHandler RemoteFrameRatioChanged;

        /// <summary>
        /// Raised only through OnLocalVideoStarted, with null event arguments.
        /// </summary>
        public event System.EventHandler LocalVideoStarted;

        public event System.EventHandler RemoteVideoStarted;
        #region Public Methods

        /// <summary>
        /// SetVideoLocation and UpdateWinPosition store only sizes of at least 160x120; the public
        /// setter and SetLocalVideoCapabilities also write it.
        /// </summary>
        public Rect WinPosition { get; set; }

        public WindowState WinState { get; set; }

        /// <summary>
        /// Fraction along each axis where the thumbnail starts, so it covers 1 - ThumbnailRatio of
        /// the area; 0.75 gives a quarter.
        /// </summary>
        public float ThumbnailRatio { get; set; }

        /// <summary>
        /// Subtracted from both the start and the end of the thumbnail, so it shifts the thumbnail
        /// in from the far edges without changing its size.
        /// </summary>
        public float ThumbnailMargin { get; set; }

        /// <summary>
        /// Requested local mode. Width and height come from configuration, and fps and raw are
        /// refined by SetLocalVideoCapabilities. Its fields are written in place, including as out
        /// arguments of int.TryParse.
        /// </summary>
        public VideoCapability CameraCapability { get; set; }

        public VideoCapability RemoteCapability { get; set; }

        public bool AlwaysOnTop { get; set; }

        /// <summary>
        /// Defines if the video window has a title or not
        /// </summary>
        public bool VideoWindowTitle { get; set; }

        /// <summary>
        /// Milliseconds, going by the constructor's default of 100; only stored here for callers to
        /// read.
        /// </summary>
        public int StopLocalVideoDelay { get; set; }

        /// <summary>
        /// Calculates the ratio of the Local capabilities
        /// </summary>
        public float LocalRatio
        {
            // Cast to float before dividing, so 352x288 gives about 1.222 rather than integer 1. A
            // zero height gives Infinity or NaN instead of throwing.
            get { return (float)CameraCapability.width / (float)CameraCapability.height; }
        }

        /// <summary>
        /// Returns the ration based on the width and height of the RemoteCapability
        /// </summary>
        public float RemoteRatio
        {
            // SetRemoteVideoFrameSize reads this before storing the new size, so there it still
            // reflects the previous remote frame.
            get{return (float) RemoteCapability.width/(float)RemoteCapability.height;}
        }

        /// <summary>
        /// Returns the value of when two ratios are the same
        /// </summary>
        public bool AreEqualRatios
        {
            // Exact float comparison: 640x480 and 320x240 match because both are 4:3, but sizes
            // whose quotients round differently count as unequal.
            get { return LocalRatio == RemoteRatio; }
        }

        /// <summary>
        /// Handles all the layout of the VideoWindow
        /// </summary>
        /// <param name="isStandalone">Check the current Wokspace mode</param>
        /// <param name="videoLocation">
        /// Specifies the default location for the video window in answerCall, makeCall,
        /// startVideo operations. Should be formatted as "<position x>;<position y>;
        /// <position width>;<position height>;<window state>". E.g. "50;50;640;480;0"
        /// Window state is optional. 0 - normal, 1 - maximized
        /// </param>
        /// <param name="cameraFrameSize">Specifies camera frame size. Should be formatted
        /// as "<width>x<height>. </param>
        public VideoWindowLayout(bool isStandalone, string videoLocation, string cameraFrameSize, ILogger logger)
        {
            // Created first because SetVideoLocation, called below, logs through it.
            _logger = logger.CreateChildLogger("VideoWindowLayout");
            _logger.Info("VideoWindowLayout()");

            // Used to handle all the VideoWindowLayout
            WinPosition = new Rect(50, 50, 352, 288);
            WinState = WindowState.Normal;
            ThumbnailRatio = 0.75f;
            ThumbnailMargin = 0.03f;

            // Used to handle the camera capabilities of the local caller
            CameraCapability = new VideoCapability();
            CameraCapability.width = 352;
            CameraCapability.height = 288;
            
            // Non-standalone mode defaults to topmost; a sixth field in videoLocation, parsed
            // next, overrides this.
            AlwaysOnTop = isStandalone ? false : true;

            SetVideoLocation(videoLocation);
            // Runs after the 352x288 defaults, so an empty string or one without an 'x' leaves
            // those defaults in place.
            SetCameraFrameSize( cameraFrameSize );
            // An fps of 0 matches no camera mode that reports a real rate. Unless Initialize sets
            // a rate first, SetLocalVideoCapabilities therefore falls back to the first mode of
            // the requested size.
            CameraCapability.fps = 0;
            CameraCapability.raw = VideoRenderFormat.RENDER_FORMAT_RGB;

            // Used to handle the camera capabilities of the remote caller
            RemoteCapability = new VideoCapability();
            // Starts at 352x288 so that RemoteRatio is defined before the first
            // SetRemoteVideoFrameSize call. With the default camera size, AreEqualRatios starts
            // true.
            RemoteCapability.width = 352;
            RemoteCapability.height = 288;

            StopLocalVideoDelay = 100; // Delay in ms. 
        }

        // Used to set the Camera Frame Size of the local caller
        private void SetCameraFrameSize(string cameraFrameSize)
        {
            // "640x480" gives 640 and 480. "640x480x30" gives the same, since parts after the
            // second are ignored. "640" has one part and changes nothing.
            if (!string.IsNullOrEmpty(cameraFrameSize))
            {
                string[] a = cameraFrameSize.Split('x');
                if (a.Length >= 2)
                {
                    // A non-numeric part becomes 0. SetLocalVideoCapabilities treats a zero
                    // dimension as unset and restores 352x288 at 30 fps RGB.
                    if (!int.TryParse(a[0], out CameraCapability.width))
                    {
                        CameraCapability.width = 0;
                    }

                    if (!int.TryParse(a[1], out CameraCapability.height))
                    {
                        CameraCapability.height = 0;
                    }
                }
            }
        }

        // Used to set the video location
        private void SetVideoLocation(string videoLocation)
        {
            int left = 0;
            int top = 0;
            int width = 0;
            int height = 0;
            // Reset on every call, so a string without a fifth field restores a normal window.
            WinState = WindowState.Normal;

            if (!string.IsNullOrEmpty(videoLocation))
            {
                string[] a = videoLocation.Split(';');
                // Fewer than four fields leave all four values at 0, which the size check below
                // turns into the default rectangle.
                if (a.Length >= 4)
                {
                    if (!int.TryParse(a[0], out left))
                    {
                        left = 0;
                    }

                    if (!int.TryParse(a[1], out top))
                    {
                        top = 0;
                    }

                    if (!int.TryParse(a[2], out width))
                    {
                        width = 0;
                    }

                    if (!int.TryParse(a[3], out height))
                    {
                        height = 0;
                    }

                    // In the fifth field, 1 means maximized. Any other number, or text that fails
                    // to parse (TryParse yields 0), means normal.
                    if (a.Length >= 5)
                    {
                        int d = 0;
                        int.TryParse(a[4], out d);
                        WinState = (d == 1 ? WindowState.Maximized : WindowState.Normal);
                        // The sixth field sets AlwaysOnTop to whether it equals 1; a failed parse
                        // makes d 0, so unparsable text clears it. With five or fewer fields,
                        // AlwaysOnTop keeps its earlier value.
                        if (a.Length >= 6)
                        {
                            d = 1;
                            int.TryParse(a[5], out d);
                            AlwaysOnTop = d == 1;

                        }
                    }
                }
            }

            // Minimum 160x120; below it the whole rectangle, position included, falls back to
            // 50,50,352x288. For example, "10;10;100;480" becomes 50;50;352;288 because the width
            // is too small. Negative left or top values pass through unchanged.
            if (width < 160 || height < 120)
            {
                left = 50;
                top = 50;
                width = 352;
                height = 288;
            }

            WinPosition = new System.Windows.Rect(left, top, width, height);
            _logger.InfoFormat("WinPosition: left: {0} -- top: {1} -- width: {2} -- height: {3} -- state: {4}",
                WinPosition.Left, WinPosition.Top, WinPosition.Width, WinPosition.Height, WinState.ToString());
        }

        /// <summary>
        /// Maps configuration integers 0 to 13 onto render formats in a fixed order; any other
        /// number, negative ones included, gives RGB. FindMatchVideoCapabilities also sends its
        /// format filter through this mapping.
        /// </summary>
        private static VideoRenderFormat IntToVideoRenderFormat(int format)
        {
            switch (format)
            {
                case 0:
                    return VideoRenderFormat.RENDER_FORMAT_YUY2;
                case 1:
                    return VideoRenderFormat.RENDER_FORMAT_YV12;
                case 2:
                    return VideoRenderFormat.RENDER_FORMAT_NV12;
                case 3:
                    return VideoRenderFormat.RENDER_FORMAT_I420;
                case 4:
                    return VideoRenderFormat.RENDER_FORMAT_RGB555;
                case 5:
                    return VideoRenderFormat.RENDER_FORMAT_RGB565;
                case 6:
                    return VideoRenderFormat.RENDER_FORMAT_RGB;
                case 7:
                    return VideoRenderFormat.RENDER_FORMAT_RGBA;
                case 8:
                    return VideoRenderFormat.RENDER_FORMAT_MJPEG;
                case 9:
                    return VideoRenderFormat.RENDER_FORMAT_BGR;
                case 10:
                    return VideoRenderFormat.RENDER_FORMAT_BGRA;
                case 11:
                    return VideoRenderFormat.RENDER_FORMAT_AYUV;
                case 12:
                    return VideoRenderFormat.RENDER_FORMAT_P010;
                case 13:
                    return VideoRenderFormat.RENDER_FORMAT_P016;
                default:
                    return VideoRenderFormat.RENDER_FORMAT_RGB;
            }
        }
        /// <summary>
        /// Re-applies settings after construction. AlwaysOnTop is assigned before SetVideoLocation,
        /// so a sixth location field still wins. ThumbnailMargin is not touched, and a size string
        /// that does not parse keeps or zeroes the dimensions as described in SetCameraFrameSize.
        /// </summary>
        public void Initialize(bool alwaysOnTop, string videoLocation, bool videoWindowTitle,
            float thumbnailRatio, string cameraFrameSize, int cameraFrameRate, int cameraRenderFormat,
            int stopLocalVideoDelay)
        {
            _logger.Info("Initialize()");

            AlwaysOnTop = alwaysOnTop;
            SetVideoLocation(videoLocation);
            VideoWindowTitle = videoWindowTitle;
            ThumbnailRatio = thumbnailRatio;
            _logger.InfoFormat("ThumbnailRatio: {0}", ThumbnailRatio);

            SetCameraFrameSize(cameraFrameSize);

            // Passed straight through. A value of 0 makes the fps step in
            // SetLocalVideoCapabilities match nothing unless a camera mode reports 0 fps.
            CameraCapability.fps = cameraFrameRate;
            CameraCapability.raw = IntToVideoRenderFormat(cameraRenderFormat);

            _logger.InfoFormat("CameraCapability: width: {0} -- height: {1} -- fps: {2} -- raw: {3}",
                CameraCapability.width, CameraCapability.height, CameraCapability.fps, CameraCapability.raw.ToString());

            StopLocalVideoDelay = stopLocalVideoDelay;
        }

        /// <summary>
        /// Produces the five-field form that SetVideoLocation reads, e.g. Rect(50,50,640,480)
        /// maximized gives "50;50;640;480;1". AlwaysOnTop is not written, so re-reading the string
        /// keeps its current value. A zero width or height gives an empty string, which
        /// SetVideoLocation turns into the default rectangle.
        /// </summary>
        public string GetVideoLocationParameter()
        {
            string videoLocation = String.Empty;

            if (WinPosition.Width != 0 && WinPosition.Height != 0)
            {
                videoLocation = string.Format("{0};{1};{2};{3};{4}",
                    WinPosition.Left, WinPosition.Top, WinPosition.Width, WinPosition.Height, (WinState == WindowState.Maximized) ? 1 : 0);
            }
            return videoLocation;
        }

        public void UpdateWinPosition(IVideoWindow win)
        {
            _logger.Info("UpdateWinPosition()");
            // Uses the restore bounds rather than the current size, with the window state kept
            // separately in WinState. Bounds under 160x120, the same minimum SetVideoLocation
            // enforces, are logged and ignored without raising an event.
            if (win.RestoreBounds.Height < 120 || win.RestoreBounds.Width < 160)
            {
                _logger.ErrorFormat("UpdateWinPosition ERROR: Left: {0} -- Top: {1} -- Width: {2} -- Height: {3} -- state: {4}", 
                    win.RestoreBounds.Left, win.RestoreBounds.Top, win.RestoreBounds.Width, win.RestoreBounds.Height,
                    win.WindowState.ToString());
                return;
            }

            WinPosition = new Rect(win.RestoreBounds.Left, win.RestoreBounds.Top, win.RestoreBounds.Width, win.RestoreBounds.Height);
            WinState = win.WindowState;
            _logger.InfoFormat("UpdateWinPosition: left: {0} -- top: {1} -- width: {2} -- height: {3} -- state: {4}",
                WinPosition.Left, WinPosition.Top, WinPosition.Width, WinPosition.Height, WinState.ToString());

            // Raised with null EventArgs, and only after a stored change.
            if (PositionChanged != null)
            {
                PositionChanged(this, null);
            }
        }

        /// <summary>
        /// Filters vc by each criterion, where -1 means any. Input order is kept, so element 0 of
        /// the result is the earliest matching camera mode. Returns an empty array, not null, when
        /// nothing matches.
        /// </summary>
        private VideoCapability[] FindMatchVideoCapabilities(VideoCapability[] vc, int width, int height, int fps, int format)
        {
            IList<VideoCapability> matchCapabilities = new List<VideoCapability>();
            for (int i = 0; i < vc.Length; i++)
            {
                if (width == -1 || width == vc[i].width)
                {
                    if (height == -1 || height == vc[i].height)
                    {
                        if (fps == -1 || fps == vc[i].fps)
                        {
                            if (format == -1 || IntToVideoRenderFormat(format) == vc[i].raw)
                            {
                                matchCapabilities.Add(vc[i]);
                            }
                        }
                    }
                }
            }

            return matchCapabilities.ToArray();
        }

        /// <summary>
        /// Narrows CameraCapability to a reported mode, keeping the configured size when possible.
        /// It filters by size, then by fps among the size matches, then by format among the fps
        /// matches, and takes the first entry wherever a step leaves one or none. Example: with
        /// modes 640x480@30 YUY2, 640x480@15 RGB and 1280x720@30 RGB and a request for 640x480 at
        /// 30 fps, two size matches remain, one of them at 30 fps, so 30 fps YUY2 is chosen. With
        /// fps 0, the fps step finds nothing and 640x480@30 YUY2, the first size match, is taken.
        /// </summary>
        public void SetLocalVideoCapabilities(Torravan.Sip.Endpoint.Provider.IVideoControl videoControl, int cameraId)
        {
            _logger.Info("SetLocalVideoCapabilities()");

            // A count of zero or less skips everything below, leaving CameraCapability and
            // WinPosition as configured.
            int numVideoCapabilities = videoControl.GetNumberVideoCapabilities(cameraId);
            _logger.Info("The Number Video Capabilities:  " + numVideoCapabilities);

            // added specific video capabilities
            if (numVideoCapabilities > 0)
            {
                bool bFoundCap = false;
                VideoCapability[] vc = new VideoCapability[numVideoCapabilities];
                for (int i = 0; i < numVideoCapabilities; i++)
                {
                    vc[i] = videoControl.GetVideoCapability(cameraId, i);
                    _logger.InfoFormat("Camera caps[{0}] -- width: {1}, height: {2}, fps: {3}, raw: {4}",
                        i, vc[i].width, vc[i].height, vc[i].fps, vc[i].raw.ToString());
                }

                // A zero dimension means the size string did not parse; this default also replaces
                // the configured fps and format with 30 and RGB.
                if (CameraCapability.width == 0 || CameraCapability.height == 0)
                {
                    CameraCapability.width = 352;
                    CameraCapability.height = 288;
                    CameraCapability.fps = 30;
                    CameraCapability.raw = VideoRenderFormat.RENDER_FORMAT_RGB;
                }

                _logger.InfoFormat("Looking for Camera caps -- width: {0}, height: {1}",
                    CameraCapability.width, CameraCapability.height);

                VideoCapability[] matchCapability = FindMatchVideoCapabilities(vc, CameraCapability.width, CameraCapability.height, -1 ,-1);
                if (matchCapability != null && matchCapability.Length > 0)
                {
                    // A single size match is used as it is, whatever its fps or format.
                    if (matchCapability.Length == 1)
                    {
                        _logger.Info("Camera caps selected");
                        CameraCapability.fps = matchCapability[0].fps;
                        CameraCapability.raw = matchCapability[0].raw;
                        bFoundCap = true;                        
                    }
                    else
                    {
                        _logger.InfoFormat("Looking for Camera caps -- fps: {0}", CameraCapability.fps);

                        VideoCapability[] matchCapability1 = FindMatchVideoCapabilities(matchCapability, -1, -1, CameraCapability.fps, -1);
                        // No size match has the requested fps, so the size is kept and the first
                        // size match's rate and format are taken.
                        if (matchCapability1 == null || matchCapability1.Length == 0)
                        {
                            _logger.Info("Camera caps selected with default fps and format");
                            CameraCapability.fps = matchCapability[0].fps;
                            CameraCapability.raw = matchCapability[0].raw;
                            bFoundCap = true;  
                        }
                        else if (matchCapability1.Length == 1)
                        {
                            _logger.Info("Camera caps selected");
                            CameraCapability.fps = matchCapability1[0].fps;
                            CameraCapability.raw = matchCapability1[0].raw;
                            bFoundCap = true;  
                        }
                        else
                        {
                            _logger.InfoFormat("Looking for Camera caps -- format: {0}", CameraCapability.raw);
                            // Format is matched among the fps matches, so the chosen entry keeps
                            // the requested fps.
                            VideoCapability[] matchCapability2 = FindMatchVideoCapabilities(matchCapability1, -1, -1, -1, (int)CameraCapability.raw);

                            // No fps match has the requested format, so the first fps match is
                            // taken.
                            if (matchCapability2 == null || matchCapability2.Length == 0)
                            {
                                _logger.Info("Camera caps selected with default format");
                                CameraCapability.fps = matchCapability1[0].fps;
                                CameraCapability.raw = matchCapability1[0].raw;
                                bFoundCap = true;  
                            }
                            else
                            {
                                _logger.Info("Camera caps selected");
                                CameraCapability.fps = matchCapability2[0].fps;
                                CameraCapability.raw = matchCapability2[0].raw;
                                bFoundCap = true;  
                            }
                        }
                    }
                }

                // Reached only when no mode has the requested width and height. The first mode's
                // size then replaces the configured one too, e.g. a request for 800x600 on a
                // camera listing 640x480 first becomes 640x480.
                if (!bFoundCap)
                {
                    _logger.Info("No matching camera capalities found. Selecting the first capability");
                    CameraCapability.fps = vc[0].fps;
                    CameraCapability.height = vc[0].height;
                    CameraCapability.width = vc[0].width;
                    CameraCapability.raw = vc[0].raw;
                }

                _logger.InfoFormat("Selected Camera caps -- width: {0}, height: {1}, fps: {2}, raw: {3}",
                        CameraCapability.width, CameraCapability.height, CameraCapability.fps, CameraCapability.raw.ToString());

                // Sizes the window to the chosen frame at the screen origin, but only when the
                // stored placement has a zero dimension.
                if (WinPosition.Width == 0 || WinPosition.Height == 0)
                {
                    WinPosition = new System.Windows.Rect(0, 0, CameraCapability.width, CameraCapability.height);
                    WinState = WindowState.Normal;
                    _logger.InfoFormat("WinPosition: left: {0} -- top: {1} -- width: {2} -- height: {3} -- state: {4}",
                        WinPosition.Left, WinPosition.Top, WinPosition.Width, WinPosition.Height, WinState.ToString());
                }
            }
        }

        public bool SetRemoteVideoFrameSize(int width, int height)
        {
            _logger.InfoFormat("SetRemoteVideoFrameSize(width: {0} -- height: {1}",
                width, height, WinState.ToString());
            bool ret = false;

            // An identical size returns false with no event. Otherwise the new size is always
            // stored, but true and RemoteFrameRatioChanged come only when the shape changes. For
            // example, 352x288 to 704x576 keeps the ratio at 1.222 and returns false, while
            // 352x288 to 640x360 returns true.
            if (RemoteCapability.width != width || RemoteCapability.height != height)
            {
                // RemoteRatio is read before the fields are overwritten, so this compares the old
                // ratio with the new one by exact float equality.
                ret = RemoteRatio != ((float)width / (float)height) ? true : false;

                RemoteCapability.width = width;
                RemoteCapability.height = height;

                if (ret && RemoteFrameRatioChanged != null)
                {
                    RemoteFrameRatioChanged(this, null);
                }
            }
            return ret;
        }
        #endregion

        #region Private Methods
        
        /// <summary>
        /// This and OnRemoteVideoStarted relay an outside notification to the matching event's
        /// subscribers with null EventArgs, and do nothing when no handler is attached.
        /// </summary>
        public void OnLocalVideoStarted()
        {
            if( LocalVideoStarted != null )
            {
                LocalVideoStarted( this, null );
            }
        }

        public void OnRemoteVideoStarted()
        {
            if (RemoteVideoStarted != null)
            {
                RemoteVideoStarted(this, null);
            }
        }

        /// <summary>
        /// Returns the local thumbnail as fractions of the video area: pos[0] and pos[1] are its
        /// starts along the two axes, and pos[2] and pos[3] its ends. With the defaults 0.75 and
        /// 0.03 and equal ratios, the result is 0.72, 0.72, 0.97, 0.97, a quarter of each axis
        /// inset by 3%.
        /// </summary>
        public float[] GetLocalThumbnailPos()
        {
            float[] pos = new float[4];
            if (AreEqualRatios)
            {
                pos[0] = ThumbnailRatio - ThumbnailMargin;
                pos[1] = ThumbnailRatio - ThumbnailMargin;
            }
            else
            {
                // When the remote frame is wider, the span on the first axis is scaled by
                // LocalRatio / RemoteRatio. If the area has the remote frame's shape, the
                // thumbnail then keeps the local shape. Example with local 4:3, remote 16:9 and
                // the defaults: 1 - 0.25 * 0.75 - 0.03 = 0.7825, a span of 0.1875 instead of 0.25.
                if (RemoteRatio > LocalRatio)
                {
                    pos[0] = 1 - (1 - ThumbnailRatio) * LocalRatio / RemoteRatio - ThumbnailMargin;
                    pos[1] = ThumbnailRatio - ThumbnailMargin;
                }
                else
                {
                    // When the remote frame is narrower, the second axis span shrinks by
                    // RemoteRatio / LocalRatio instead.
                    pos[0] = ThumbnailRatio - ThumbnailMargin;
                    pos[1] = 1 - (1 - ThumbnailRatio) * RemoteRatio / LocalRatio - ThumbnailMargin;
                }
            }
            pos[2] = 1 - ThumbnailMargin;
            pos[3] = 1 - ThumbnailMargin;

            return pos;
        }

        /// <summary>
        /// Mirror of GetLocalThumbnailPos with the ratios swapped: the remote thumbnail keeps the
        /// remote shape inside an area taken to have the local shape.
        /// </summary>
        public float[] GetRemoteThumbnailPos()
        {
            float[] pos = new float[4];
            if (AreEqualRatios)
            {
                pos[0] = ThumbnailRatio - ThumbnailMargin;
                pos[1] = ThumbnailRatio - ThumbnailMargin;
            }
            else
            {
                // Example with local 16:9, remote 4:3 and the defaults: pos[0] = 1 - 0.25 * 0.75 -
                // 0.03 = 0.7825, while pos[1] stays 0.72.
                if (LocalRatio > RemoteRatio)
                {
                    pos[0] = 1 - (1 - ThumbnailRatio) * RemoteRatio / LocalRatio - ThumbnailMargin;
                    pos[1] = ThumbnailRatio - ThumbnailMargin;
                }
                else
                {
                    pos[0] = ThumbnailRatio - ThumbnailMargin;
                    pos[1] = 1 - (1 - ThumbnailRatio) * LocalRatio / RemoteRatio - ThumbnailMargin;
                }
            }
            pos[2] = 1 - ThumbnailMargin;
            pos[3] = 1 - ThumbnailMargin;

            return pos;
        }
        #endregion
    }
}
