using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

using Torravan.Sip.Endpoint;
using Torravan.Sip.Endpoint.Provider;

using SIPEndpointSDKApplication;



namespace SIPEndpointSDKApplication.SIPSessions
{
    /// <summary>
    /// Sip Session
    /// </summary>
    public class SIPSession : ISIPSession
    {
       
        #region Constructors
       
        /// <summary>
        /// SIPSession Constructor
        /// </summary>
        /// <param name="container"></param>
        /// <param name="logger"></param>
        public SIPSession(IUnityContainer container, ILogger logger)
        {
            // The child logger is created before anything else so every later step, including the
            // constructor trace, is tagged with this class.
            _logger = logger.CreateChildLogger("SIPSession");
            _logger.Debug("SIPSession()");
            _container = container;
        }

        #endregion


        #region public Members
        /// <summary>
        /// Get/Set VideoWindow Int ID
        /// </summary>
        public Int32 SessionId
        {
            get;
            set;
        }
        /// <summary>
        /// Status.
        /// </summary>
        public SessionStatus Status
        {
            get;
            set;
        }
        /// <summary>
        /// Held.
        /// </summary>
        public bool Held
        {
            get;
            set;
        }
         /// <summary>
        /// LocalHold.
        /// </summary>
        public bool LocalHold
        {
            get;
            set;
        }
        /// <summary>
        /// Video status recorded while the call is held; StopVideo keeps the video panel visible
        /// unless this is VIDEO_DISABLED.
        /// </summary>
        public VIDEO_STATUS HeldVideoStatus
        {
            get;
            set;
        }
        #endregion


        #region Initialize/Destroy
       
        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="service"></param>
        /// <param name="session"></param>
        /// <param name="status"></param>
        public void Initialize(ServiceSIPEndpoint service, Session session, SessionStatus status)
        {
            // store session
            _service = service;
            _session = session;
            _status = status;
            _mainWindow = service.MainWindow;

            // Only the first call wires the layout events and may create the window; later calls
            // just refresh the service, session, status and main window, so events are never
            // subscribed twice.
            if (_initalized == false)
            {
                // get videocontrol
                _videoControl = service.VideoControl;
                // The capture-device status is read once here; the window is created up front only
                // when it equals GServerStillConnected, otherwise StartVideo creates it later.
                _isCaptureDeviceSet = service.IsCaptureDeviceSet;

                // call information retrieval
                _videoWindowLayout = service.VideoLayout;

                // subscribe layout to events
                _videoWindowLayout.RemoteFrameRatioChanged += OnRemoteFrameRatioChanged;
                _videoWindowLayout.LocalVideoStarted += OnLocalVideoStarted;
                _videoWindowLayout.RemoteVideoStarted += OnRemoteVideoStarted;

                // create initial video window if needed
                if ((_isCaptureDeviceSet == GsStatus.GServerStillConnected)) 
                {
                    CreateWindow();
                }

                // final initializing
                _initalized = true;
            }
        }
        /// <summary>
        /// Create Window
        /// </summary>
        private void CreateWindow()
        {
            // Builds a fresh video window from the stored layout position and state, and hooks its
            // events; DestroyWindow must unhook the same six handlers.
            _logger.Info("CreateWindow()");

            // get videowindow and associate events
            _videoWindow = new VideoWindow(_logger, _videoWindowLayout);

            // for conference, display thumbnail by default
            if (_session.SessionIntId > 0)
                _videoWindow.IsThumbnailVisible = true;

            // set initial window attributes
            _videoWindow.Width = _videoWindowLayout.WinPosition.Width;
            // Width, height, left, top and state all come from the layout, which DestroyWindow
            // updates, so a reopened window returns where the user left it.
            _videoWindow.Height = _videoWindowLayout.WinPosition.Height;
            _videoWindow.Left = _videoWindowLayout.WinPosition.Left;
            _videoWindow.Top = _videoWindowLayout.WinPosition.Top;
            _videoWindow.WindowState = _videoWindowLayout.WinState;
            _logger.InfoFormat("WinPosition: left: {0} -- top: {1} -- width: {2} -- height: {3} -- state: {4}", _videoWindow.Left, _videoWindow.Top, _videoWindow.Width, _videoWindow.Height, _videoWindow.WindowState.ToString());

            // adapt title according to configuration
            if (_videoWindowLayout.VideoWindowTitle == false)
            {
                // When the title option is off a translated generic title is used; when on, the
                // SIP DN is shown instead.
                _videoWindow.Title = LanguageDictionary.Translate("SIPEndpoint.ToolbarTitle", "Text", "Workspace");
            }
            else
            {
                _videoWindow.Title = _service.DnSIP;
            }

            // associate events	
            _videoWindow.Closed += OnVideoWindowClosed;
            _videoWindow.SwitchViews += OnSwitchViews;
            _videoWindow.MuteUnmuteCamera += OnMuteUnmuteCamera;
            _videoWindow.ShowHideThumbnailVideo += OnShowHideThumbnailVideo;
            _videoWindow.SizeChanged += OnVideoWindowSizeChanged;
            _videoWindow.MouseLeftButtonUp += OnVideoWindowMouseLeftButtonUp;
           
        }
        /// <summary>
        /// Destroy Window
        /// </summary>
        private void DestroyWindow()
        {
            // Safe to call repeatedly: after the first run the window reference is null and
            // nothing happens.
            if (_videoWindow != null)
            {
                // remove events
                _videoWindow.MouseLeftButtonUp -= OnVideoWindowMouseLeftButtonUp;
                _videoWindow.SizeChanged -= OnVideoWindowSizeChanged;
                _videoWindow.Closed -= OnVideoWindowClosed;
                _videoWindow.SwitchViews -= OnSwitchViews;
                _videoWindow.MuteUnmuteCamera -= OnMuteUnmuteCamera;
                _videoWindow.ShowHideThumbnailVideo -= OnShowHideThumbnailVideo;
                
                // store position before destroying window
                _videoWindowLayout.UpdateWinPosition(_videoWindow);
               
                // final cleaning
                _videoWindow.IsThumbnailVisible = false;
                // Handlers are removed before Close so closing here does not re-enter
                // OnVideoWindowClosed, which would call StopVideo and DestroyWindow again.
                _videoWindow.Close();
                _videoWindow = null;
            }
            
        }
        /// <summary>
        /// Destroy
        /// </summary>
        public void Destroy()
        {
            // Does nothing unless Initialize ran, so the layout events are only unsubscribed after
            // they were subscribed.
            if (_initalized == false)
                return;

            // unsubscribe layout
            _videoWindowLayout.RemoteVideoStarted -= OnRemoteVideoStarted;
            _videoWindowLayout.LocalVideoStarted -= OnLocalVideoStarted;
            // The initialized flag is cleared last so a later Initialize on this object subscribes
            // the layout events again.
            _videoWindowLayout.RemoteFrameRatioChanged -= OnRemoteFrameRatioChanged;

            // destroy panels
            DestroyWindow();

            // final cleaning
            _initalized = false;
        }
        #endregion


        #region Start/Stop Local/Remote Video
        /// <summary>
        /// Start Local Video
        /// </summary>
        /// <param name="inThumbnail"></param>
        private delegate void Start_LocalVideoDelegate(bool startCapture, bool inThumbnail, bool setDevice);
        /// <summary>
        /// Every start and stop routine re-enters itself on the main window's dispatcher when
        /// called from another thread, because the panel handle and window state are UI objects;
        /// exceptions from the marshalled call are only logged.
        /// </summary>
        private void Start_LocalVideo(bool startCapture, bool inThumbnail, bool setDevice)
        {
            if (_mainWindow.Dispatcher.CheckAccess() == false)
            {
                _logger.Info("Start_LocalVideo() Invoke -- In");
                try { _mainWindow.Dispatcher.Invoke(new Start_LocalVideoDelegate(Start_LocalVideo), startCapture, inThumbnail, setDevice); }
                catch (System.Exception Exc) { _logger.Debug("Start_LocalVideo() Invoke -- Exception: " + Exc.Message); }
                _logger.Info("Start_LocalVideo() Invoke -- Out");
                return;
            }

            _logger.Info("Start_LocalVideo() -- In");

            if (setDevice)
            {
                try
                {
                    // The device is set only when asked for (unmuting the camera); the result
                    // replaces the service's capture-device status.
                    _service.IsCaptureDeviceSet = _videoControl.SetCaptureDevice(_service.LocalVideoDeviceId);
                    _logger.Info("Start_LocalVideo() SetCaptureDevice done"+(_service.IsCaptureDeviceSet).ToString());
                }
                catch (System.Exception Exc) { _logger.Debug("Start_LocalVideo() SetCaptureDevice -- Exception; " + Exc.Message); }
            }

            // Status is set to stopped first so control buttons stay hidden until the stream
            // really runs; the waiting flag is raised before the start call so a LocalVideoStarted
            // event arriving during it is not ignored.
            try { 
                // status video stopped to hide control buttons
                _service.UpdateVideoStatus(VIDEO_STATUS.VIDEO_STOPPED);

                // waiting to receive LocalVideoStarted event
                _isWaitingLocalVideo = true;

                // start local video
                var handler = _videoWindow.Panel.Handle;
                // Positions are fractions of the panel as left, top, width, height: full view is
                // 0,0,1,1, thumbnail view takes the layout's thumbnail rectangle.
                var pos = !inThumbnail ? new float[] { 0, 0, 1, 1 } : _videoWindowLayout.GetLocalThumbnailPos();
                _videoControl.StartLocalVideo(_videoWindowLayout.CameraCapability, handler, inThumbnail ? (uint)VideoPosition.VideoPositionSub : (uint)VideoPosition.VideoPositionFull, pos[0], pos[1], pos[2], pos[3], startCapture);
            }
            catch (System.Exception Exc) { _logger.Debug("Start_LocalVideo() -- Exception: " + Exc.Message); }

            _logger.Info("Start_LocalVideo() -- Out");
        }
        /// <summary>
        /// Stop Local Video
        /// </summary>
        private delegate void Stop_LocalVideoDelegate(bool stopCapture, bool releaseDevice);
        private void Stop_LocalVideo(bool stopCapture, bool releaseDevice)
        {
            if (_mainWindow.Dispatcher.CheckAccess() == false)
            {
                _logger.Info("Stop_LocalVideo() Invoke -- In");
                try { _mainWindow.Dispatcher.Invoke(new Stop_LocalVideoDelegate(Stop_LocalVideo), stopCapture, releaseDevice); }
                catch (System.Exception Exc) { _logger.Debug("Stop_LocalVideo() Invoke -- Exception: " + Exc.Message); }
                _logger.Info("Stop_LocalVideo() Invoke -- Out");
                return;
            }

            _logger.Info("Stop_LocalVideo() -- In");

            // The configured delay blocks the calling (UI) thread for that many milliseconds
            // before the stream is stopped.
            try
            {
                // delayed stop if configured
                if (_videoWindowLayout.StopLocalVideoDelay != 0)
                    System.Threading.Thread.Sleep(_videoWindowLayout.StopLocalVideoDelay);

                // stop local video
                _videoControl.StopLocalVideo(stopCapture);
                // Both flags are cleared so a late LocalVideoStarted event no longer marks the
                // stream as running.
                _isLocalVideoStarted = false;
                _isWaitingLocalVideo = false;
            }
            catch (System.Exception Exc) { _logger.Debug("Stop_LocalVideo() -- Exception: " + Exc.Message); }

            if (releaseDevice)
            {
                try
                {
                    GsStatus status = _videoControl.ReleaseCaptureDevice();
                    _logger.Info("Stop_LocalVideo() ReleaseCaptureDevice done" + status.ToString());
                    // The status is forced to not-connected whatever ReleaseCaptureDevice
                    // returned, so the next start has to set the device again.
                    _service.IsCaptureDeviceSet = GsStatus.GServerNotConnected;
                }
                catch (System.Exception Exc) { _logger.Debug("Stop_LocalVideo() ReleaseCaptureDevice -- Exception; " + Exc.Message); }
            }

            _logger.Info("Stop_LocalVideo() -- Out");
        }
        /// <summary>
        /// Start Remote Video
        /// </summary>
        /// <param name="inThumbnail"></param>
        private delegate void Start_RemoteVideoDelegate(bool inThumbnail);
        private void Start_RemoteVideo(bool inThumbnail)
        {
            if (_mainWindow.Dispatcher.CheckAccess() == false)
            {
                _logger.Info("Start_RemoteVideo() Invoke -- In");
                try { _mainWindow.Dispatcher.Invoke(new Start_RemoteVideoDelegate(Start_RemoteVideo), inThumbnail); }
                catch (System.Exception Exc) { _logger.Debug("Start_RemoteVideo() Invoke -- Exception: " + Exc.Message); }
                _logger.Info("Start_RemoteVideo() Invoke -- Out");
                return;
            }

            _logger.Info("Start_RemoteVideo() -- In");
            try
            {
                // start remote video
                var handler = _videoWindow.Panel.Handle;
                var pos = !inThumbnail ? new float[] { 0, 0, 1, 1 } : _videoWindowLayout.GetRemoteThumbnailPos();
                _videoControl.StartRemoteVideo(_session.SessionIntId, handler, inThumbnail ? (uint)VideoPosition.VideoPositionSub : (uint)VideoPosition.VideoPositionFull, pos[0], pos[1], pos[2], pos[3]);
                // Unlike local video, the waiting flag is raised after the start call; it stays
                // false if the call throws.
                _isWaitingRemoteVideo = true;
            }
            catch (System.Exception Exc) { _logger.Debug("Start_RemoteVideo() -- Exception: " + Exc.Message); }

            _logger.Info("Start_RemoteVideo() -- Out");
        }
        /// <summary>
        /// Stop Remote Video
        /// </summary>
        private delegate void Stop_RemoteVideoDelegate();
        private void Stop_RemoteVideo()
        {
            if (_mainWindow.Dispatcher.CheckAccess() == false)
            {
                _logger.Info("Stop_RemoteVideo() Invoke -- In");
                try { _mainWindow.Dispatcher.Invoke(new Stop_RemoteVideoDelegate(Stop_RemoteVideo)); }
                catch (System.Exception Exc) { _logger.Debug("Stop_RemoteVideo() Invoke -- Exception: " + Exc.Message); }
                _logger.Info("Stop_RemoteVideo() Invoke -- Out");
                return;
            }

            _logger.Info("Stop_RemoteVideo() -- In");
            try
            {
                // stop remote video
                _videoControl.StopRemoteVideo(_session.SessionIntId);
                _isRemoteVideoStarted = false;
                _isWaitingRemoteVideo = false;
            }
            catch (System.Exception Exc) { _logger.Debug("Stop_RemoteVideo() -- Exception: " + Exc.Message); }

            _logger.Info("Stop_RemoteVideo() -- Out");
        }
        #endregion


        #region Update Video Ratio
        /// <summary>
        /// Update VideoPanel Ratio
        /// </summary>
        /// <param name="local"></param>
        private delegate void UpdateVideoRatioDelegate(bool local);
        /// <summary>
        /// The flag is passed straight to the video window, which sizes the panel for local (true)
        /// or remote (false) video.
        /// </summary>
        private void UpdateVideoRatio(bool local)
        {
            if (_mainWindow.Dispatcher.CheckAccess() == false)
            {
                _logger.Info("UpdateVideoRatio() Invoke -- In");
                try { _mainWindow.Dispatcher.Invoke(new UpdateVideoRatioDelegate(UpdateVideoRatio), local); }
                catch (System.Exception Exc) { _logger.Debug("UpdateVideoRatio() Invoke -- Exception: " + Exc.Message); }
                _logger.Info("UpdateVideoRatio() Invoke -- Out");
                return;
            }

            _logger.Info("UpdateVideoRatio() -- In");

            try
            {
                // update video window ratio
                _videoWindow.UpdateVideoRatio(local);
            }
            catch (System.Exception Exc) { _logger.Debug("UpdateVideoRatio() -- Exception: " + Exc.Message); }

            _logger.Info("UpdateVideoRatio() -- Out");
        }
        #endregion


        #region Events Handling
        /// <summary>
        /// Frame Ratio Changed Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private delegate void RemoteFrameRatioChangedDelegate(object sender, EventArgs e);
        private void OnRemoteFrameRatioChanged(object sender, EventArgs e)
        {
            if (_mainWindow.Dispatcher.CheckAccess() == false)
            {
                _logger.Info("RemoteFrameRatioChanged() Invoke -- In");
                try { _mainWindow.Dispatcher.Invoke(new RemoteFrameRatioChangedDelegate(OnRemoteFrameRatioChanged), sender, e); }
                catch (System.Exception Exc) { _logger.Debug("RemoteFrameRatioChanged() Invoke -- Exception: " + Exc.Message); }
                _logger.Info("RemoteFrameRatioChanged() Invoke -- Out");
                return;
            }

            // adapt local and remote ration according to call type and status
            UpdateVideoRatio((_session.SessionIntId <= 0 || _isVideo75switched == true) && _videoWindow.IsCameraMuted==false);

            // update local layout when no mute is applied
            if (_videoWindow.IsCameraMuted == false)
            {
                // Only the stream currently shown as thumbnail is repositioned, and only if it is
                // running, so a stopped stream is not restarted here.
                var handler = _videoWindow.Panel.Handle;
                if (_isVideo75switched == true)
                {
                    if (_isRemoteVideoStarted == true)
                    {
                        // change remote thumbnail layout
                        var pos = _videoWindowLayout.GetRemoteThumbnailPos();
                        _videoControl.ChangeRemoteVideo(_session.SessionIntId, handler, (uint)VideoPosition.VideoPositionSub, pos[0], pos[1], pos[2], pos[3]);
                    }
                }
                else
                {
                    if (_isLocalVideoStarted == true)
                    {
                        // change local thumbnail layout
                        var pos = _videoWindowLayout.GetLocalThumbnailPos();
                        _videoControl.ChangeLocalVideo(_videoWindowLayout.CameraCapability, handler, (uint)VideoPosition.VideoPositionSub, pos[0], pos[1], pos[2], pos[3]);
                    }
                }
            }
        }

        /// <summary>
        /// Local Video Started Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLocalVideoStarted(object sender, EventArgs e)
        {
            _logger.Debug("OnLocalVideoStarted()");

            // Events not preceded by Start_LocalVideo are ignored; the waiting label hides only
            // once neither stream is still pending.
            if (_isWaitingLocalVideo == true)
            {
                _isLocalVideoStarted = true;
                _isWaitingLocalVideo = false;

                // hide "waiting label"
                if (_isWaitingRemoteVideo == false)
                    _videoWindow.IsWaitingVideoStarted = false;

                // adapt local and remote ration according to call type and status
                UpdateVideoRatio((_session.SessionIntId <= 0 || _isVideo75switched == true));
            }
        }
        /// <summary>
        /// Remote Video Started Event Hangler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRemoteVideoStarted(object sender, EventArgs e)
        {
            _logger.Debug("OnRemoteVideoStarted()");

            // Same rule as for local video: the label hides only when the other stream is not
            // still awaited.
            if (_isWaitingRemoteVideo == true)
            {
                _isRemoteVideoStarted = true;
                _isWaitingRemoteVideo = false;

                // hide "waiting label"
                if (_isWaitingLocalVideo == false)
                    _videoWindow.IsWaitingVideoStarted = false;
            }
        }
        #endregion


        #region Video Operations
        /// <summary>
        /// Start Video
        /// </summary>
        public void StartVideo(bool held)
        {
            // re-create the window if closed by user
            if (_videoWindow == null)
            {
                // get capture and receive devices information
               _service.SetVideoDeviceInformation();

                // leave if no video device to use found : no camera
                if (_service.LocalVideoDeviceId <= 0)
                    return;

                // A window closed by the user is rebuilt here, but only if a camera is found
                // (device id above zero).
                CreateWindow();
            }

            // display video window
            _videoWindow.ShowVideo();

            // start video if not already started
            if (_isLocalVideoStarted == false || _isRemoteVideoStarted == false)
            {
                VideoCapability videoCapability = _videoWindowLayout.CameraCapability;
                _logger.Debug("Starting Local Video with capabilitis: cap height: " + videoCapability.height.ToString() + "cap width: " + videoCapability.width.ToString()+ "win height: " + _videoWindow.Height.ToString() + "win width: " + _videoWindow.Width.ToString());

                // stop previous video session streams if any
                if (_isLocalVideoStarted == true)
                    this.Stop_LocalVideo(true, true);

                // stop remote video stream
                Stop_RemoteVideo();
              
                // update  device information, especially LocalVideoDeviceId
                _service.SetVideoDeviceInformation();

                // leave if no video device to use found : no camera
                if (_service.LocalVideoDeviceId <= 0)
                    return;

                // processing according to sesssion type (P2P vs conference) to ensure the maximum video fluidity and to minimize resource consumption
                //			-- P2P Session ---------------------------------------------------------
                //				1. local video in full panel
                //			-- Conference Session --------------------------------------------------
                //				1. remote video in full panel
                //				2. local video in thumbnail unless camera is muted
                //
                if (_session.SessionIntId <= 0)
                {
                    // P2P
                    _isVideo75switched = true;
                    // P2P case: only local video is started, full panel, and the layout is marked
                    // as local in the main view.
                    Start_LocalVideo(true, false, false);
                    _videoWindow.IsThumbnailVisible = false;
                }
                else
                {
                    // Conference
                    if (held == false)
                    {
                        _isVideo75switched = false;
                        // Remembers which session owns the remote stream; StopVideo resets this to
                        // -1.
                        _remoteVideoSessionId = _session.SessionIntId;
                        Start_RemoteVideo(false);

                        if (_videoWindow.IsCameraMuted == false)
                        {
                            _videoWindow.IsThumbnailVisible = true;
                            Start_LocalVideo(true, true, false);
                        }
                    }
                    else
                    {
                        // no video: we had to fake the local video started to true to be able to stop the remote video
                        _isLocalVideoStarted = true;
                        StopVideo(false, false);

                        // update video status button for heled line situation
                        _service.UpdateVideoStatus(VIDEO_STATUS.VIDEO_STARTED);
                    }                    
                }
            
            }
        }
        /// <summary>
        /// Stop Video
        /// </summary>
        /// <param name="destroy"></param>
        public void StopVideo(bool destroy, bool hide)
        {
            // Without a window there is nothing to stop, but the status button is still set to
            // stopped.
            if (_videoWindow != null)
            {
                // stop video session streams
                Stop_RemoteVideo();
                _remoteVideoSessionId = -1;
                // Local video is stopped with capture stop and device release, so the next start
                // must set the device again.
                Stop_LocalVideo(true, true);

                // hide window if needed
                if (hide == true)
                {
                    _videoWindow.HideWindow();
                }
                else
                    _videoWindow.HideVideoPanel(HeldVideoStatus!=VIDEO_STATUS.VIDEO_DISABLED);
            }

            // update video status button
            _service.UpdateVideoStatus(VIDEO_STATUS.VIDEO_STOPPED);
        }

        /// <summary>
        /// Start Local & Remote Videos (either thumbali or full)
        /// </summary>
        private void StartLocalAndRemoteVideos()
        {
            // Running states are copied first because the stops below clear the fields; only
            // streams that were running are restarted.
            var isLocalVideoStarted = _isLocalVideoStarted;
            var isRemoteVideoStarted = _isRemoteVideoStarted;

            // stop local and remote videos if started
            if (isLocalVideoStarted == true)
                Stop_LocalVideo(false, false);
            if (isRemoteVideoStarted == true)
                Stop_RemoteVideo();

            // start local or remote videos according to displayed panel (not thumbnail) 
            if (_isVideo75switched == false)
            {
                if (isRemoteVideoStarted == true)
                    Start_RemoteVideo(false);
                // Restarts pass startCapture false and setDevice false: capture keeps running and
                // only the rendering position changes.
                if (isLocalVideoStarted == true)
                    Start_LocalVideo(false, true, false);
            }
            else
            {
                if (isRemoteVideoStarted == true)
                    Start_RemoteVideo(true);
                if (isLocalVideoStarted == true)
                    Start_LocalVideo(false, false, false);
            }

        }
        #endregion

        #region Video Event Handling
        /// <summary>
        /// Video Window Closed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVideoWindowClosed(object sender, EventArgs e)
        {
            // Streams are stopped before the window is destroyed so they never render into a panel
            // handle that has been closed.
            StopVideo(false, true);
            DestroyWindow();
        }

        /// <summary>
        /// Video Window Size Changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVideoWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A pending resize is remembered so the mouse-up handler can apply it after a drag
            // ends.
            _videoWindowSizeChanged = true;
            
            // if we are NOT back to normal, we apply resizing when the Left button of the mouse comes up. This avoids
            // resizing videos while the user is unccomplete his modification
            if (Mouse.LeftButton == MouseButtonState.Released && _videoWindow.BackToNormal==false)
            {
                StartLocalAndRemoteVideos();
                _videoWindowSizeChanged = false;
                _videoWindow.BackToNormal = false;
            }
 
        }

        /// <summary>
        /// Video Window Mouse Left button up event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVideoWindowMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // trigger effective resizing when Left button of the mouse gets up
            if (_videoWindowSizeChanged == true)
                OnVideoWindowSizeChanged(sender, null);
        }

        
        /// <summary>
        /// Switch Views event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSwitchViews(object sender, EventArgs e)
        {
            if (_videoWindow.Dispatcher.CheckAccess() == false)
            {
                // Switch, mute and thumbnail handlers marshal onto the window's own dispatcher
                // rather than the main window's.
                _videoWindow.Dispatcher.Invoke(new EventHandler(OnSwitchViews), new object[] { sender, e });
                return;
            }

            // change thumbnail layout when it is displayed
            if (_videoWindow.IsThumbnailVisible == true)
            {
                // With the thumbnail shown both streams are just repositioned; the one now in the
                // main view takes 0,0,1,1 and the other the layout thumbnail rectangle.
                var handler = _videoWindow.Panel.Handle;

                // change remote thumbnail layout
                var posRemote = _isVideo75switched == true ? new float[] { 0, 0, 1, 1 } : _videoWindowLayout.GetRemoteThumbnailPos();
                _videoControl.ChangeRemoteVideo(_session.SessionIntId, handler, _isVideo75switched == true ? (uint)VideoPosition.VideoPositionFull : (uint)VideoPosition.VideoPositionSub, posRemote[0], posRemote[1], posRemote[2], posRemote[3]);

                //change local thumbnail layout
                var posLocal = _isVideo75switched == true ? _videoWindowLayout.GetLocalThumbnailPos() : new float[] { 0, 0, 1, 1 };
                _videoControl.ChangeLocalVideo(_videoWindowLayout.CameraCapability, handler, _isVideo75switched == true ? (uint)VideoPosition.VideoPositionSub : (uint)VideoPosition.VideoPositionFull, posLocal[0], posLocal[1], posLocal[2], posLocal[3]);

                // hide "waiting label"
                _videoWindow.IsWaitingVideoStarted = false;
            }
            // full layout otherwise
            else
            {
                // stop local and remote videos
                Stop_LocalVideo(false, false);
                Stop_RemoteVideo();

                // start local and remote video
                if (_isVideo75switched == true)
                    Start_RemoteVideo(false);
                else
                    Start_LocalVideo(false, false, false);
            }

            // inversion of layout
            _isVideo75switched = !_isVideo75switched;

            // update local and remote ration according to call type and status
            UpdateVideoRatio(_session.SessionIntId <= 0 || _isVideo75switched==true);

        }

        /// <summary>
        /// Mute/Unmute Camera event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMuteUnmuteCamera(object sender, EventArgs e)
        {
            if (_videoWindow.Dispatcher.CheckAccess() == false)
            {
                _videoWindow.Dispatcher.Invoke(new EventHandler(OnMuteUnmuteCamera), new object[] { sender, e });
                return;
            }

            // stop video send
            if (_videoWindow.IsCameraMuted == true)
            {
                // Muting stops capture and releases the camera; remote video shown as thumbnail is
                // stopped so it can be restarted full panel.
                this.Stop_LocalVideo(true, true);

                if (_isRemoteVideoStarted == true && _isVideo75switched == true)
                    Stop_RemoteVideo();
                if (_isRemoteVideoStarted == false)
                {
                    // start remote video because it may be stopped
                    Start_RemoteVideo(false);

                    // mute local camera video => adapt remote only
                    UpdateVideoRatio(_session.SessionIntId <= 0);
                }
                else
                    // hide "waiting label"
                    _videoWindow.IsWaitingVideoStarted = false;

                // inform layout about muting state
                _service.UpdateVideoStatus(VIDEO_STATUS.VIDEO_MUTED);
            }
            // start video send
            else
            {

                // Unmuting sets the capture device again, since muting released it.
                if (_isVideo75switched == false)
                {
                    if (_videoWindow.IsThumbnailVisible == true)
                        Start_LocalVideo(true, true, true);
                    else
                    {
                        // Without a thumbnail in remote-main layout, local capture is started to
                        // resume sending and its display is stopped right away.
                        Start_LocalVideo(true, false, true);

                        // stop local video display
                        Stop_LocalVideo(false, false);

								
                        // hide "waiting label" because we can consider local video started
                        _videoWindow.IsWaitingVideoStarted = false;
                    }
                }
                else
                {
                    if (_isRemoteVideoStarted == true)
                        Stop_RemoteVideo();
                    // In local-main layout, remote is restarted after local so it sits as
                    // thumbnail over it, and only if the thumbnail is shown.
                    Start_LocalVideo(true, false, true);
                    if (_videoWindow.IsThumbnailVisible == true)
                        Start_RemoteVideo(true);
                }
            }
        }

        // Show Hide thumbnail event handler
        private void OnShowHideThumbnailVideo(object sender, EventArgs e)
        {
            if (_videoWindow.Dispatcher.CheckAccess() == false)
            {
                _videoWindow.Dispatcher.Invoke(new EventHandler(OnShowHideThumbnailVideo), new object[] { sender, e });
                return;
            }


            // The stream shown in the thumbnail depends on the layout: remote when local is in the
            // main view, local otherwise.
            if (_videoWindow.IsThumbnailVisible == true)
            {
                // show local or remote video in thumb
                if (_isVideo75switched == true)
                    Start_RemoteVideo(true);
                else
                  Start_LocalVideo(false, true, false);
            }
            else
            {
                // stop local or remote video according to thumbnail visibility state
                if (_isVideo75switched == true)
                    Stop_RemoteVideo();
                else
                    Stop_LocalVideo(false, false);

                // hide "waiting label" because we can consider local video started
                _videoWindow.IsWaitingVideoStarted = false;
            }
        }
        #endregion


        #region Private Members

        private ServiceSIPEndpoint _service;
        private SessionStatus _status;
        private Session _session;
        private bool _initalized;
        private IVideoWindowLayout _videoWindowLayout;
        private GsStatus _isCaptureDeviceSet;
        private MainWindow _mainWindow;
        private IVideoWindow _videoWindow;
        private bool _videoWindowSizeChanged;

        private IVideoControl _videoControl;

        private ILogger _logger;
        private IUnityContainer _container;

        private bool _isLocalVideoStarted;
        private bool _isRemoteVideoStarted;

        private bool _isVideo75switched;
        private int _remoteVideoSessionId;

        private bool _isWaitingLocalVideo;
        private bool _isWaitingRemoteVideo;
       
        #endregion

    }

}
