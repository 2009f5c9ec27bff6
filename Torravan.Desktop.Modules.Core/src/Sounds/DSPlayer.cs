/*
 * Plays a sound file through DirectShow on one or more audio output devices. BuildGraph adds one
 * renderer per device that IJukebox reports for the output option, then renders the file on a
 * worker thread with a 5-second limit. With more than one renderer, it routes the decoded stream
 * through an infinite pin tee. Graph events are posted to a hidden HwndSource window, whose
 * WndProc hook raises MediaEnded or MediaFailed. Play, Pause and Stop each run their IMediaControl
 * call on a background thread and wait up to 5 seconds on a ManualResetEvent. Callers set
 * FileToPlay and OutputOption, call Open, then use the transport calls, and Close disposes
 * everything.
 */
using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Threading;
using DirectShowLib;
using System.Windows.Interop;
using System.Windows;
using System.Runtime.InteropServices;

namespace Torravan.Desktop.Modules.Core.Sounds
{
    public class DSPlayer : IDSPlayer, IDisposable
	{
		#region Members

        /// <summary>
        /// The same value is passed to SetNotifyWindow in BuildGraph and matched in WndProc, so the
        /// two must stay equal.
        /// </summary>
        public const int WMGraphNotify = 1037;
        private const int VolumeFull = 0;
        private const int VolumeSilence = -10000;

        private readonly ILogger log;
        /// <summary>
        /// Handle of the hidden event window. It stays zero when window creation fails, and then
        /// BuildGraph requests no event notifications.
        /// </summary>
        private IntPtr _mainHandle;

        private AudioGraph _audioGraph;
        private string _fileToPlay;
        private string _outputOption;
        private TimeSpan _position;
        private HwndSource _windowSource;
        private IUnityContainer _container;
        /// <summary>
        /// True until IMediaControl.Run returns exactly 0. A successful Stop, Open and Dispose set
        /// it back to true.
        /// </summary>
        private bool _isStopped;
        /// <summary>
        /// Each event is reset before its worker thread starts and set by the worker on every
        /// normal path, so the waiting caller's 5-second WaitOne returns early.
        /// </summary>
        private ManualResetEvent _graphDone;
        private ManualResetEvent _mediaPlay;
        private ManualResetEvent _mediaPause;
        private ManualResetEvent _mediaStop;
        /// <summary>
        /// Written by the RenderFile worker before it signals _graphDone. BuildGraph reads it after
        /// the wait to learn whether rendering succeeded.
        /// </summary>
        private bool _fileRendered;

		#endregion


		#region Properties

        public string FileToPlay
        {
            get { return _fileToPlay; }
            // BuildGraph and Open read these values, and BuildGraph also overwrites both fields
            // with its arguments.
            set { if (_fileToPlay != value) _fileToPlay = value; }
        }
        public string OutputOption
        {
            get { return _outputOption; }
            set { if (_outputOption != value) _outputOption = value; }
        }

		#endregion

		public DSPlayer(IUnityContainer container, ILogger log)
        {
            this.log = log.CreateChildLogger("DSPlayer");
            this.log.Debug("DSPlayer()");
            
            _container = container;
            // One of the values IsOutputOption accepts. BuildGraph passes it to
            // IJukebox.GetAudioDevices.
            _outputOption = "primary";   // default option
            _isStopped = true;
            _graphDone = new ManualResetEvent(false);
            _mediaPlay = new ManualResetEvent(false);
            _mediaPause = new ManualResetEvent(false);
            _mediaStop = new ManualResetEvent(false);

            try
            {
                // The window exists only so DirectShow has a target for the graph-notify message
                // that the WndProc hook handles. Any failure is logged and swallowed, which leaves
                // _mainHandle at zero.
                _windowSource = new HwndSource(
                    new HwndSourceParameters("Interaction Workspace Direct Sound Player", int.MinValue, int.MinValue)
                    {
                        UsesPerPixelOpacity = true,
                        WindowStyle = 0,
                        ExtendedWindowStyle = (int)0,
                        ParentWindow = IntPtr.Zero,
                        AdjustSizingForNonClientArea = true,
                        HwndSourceHook = WndProc
                    });
                _mainHandle = _windowSource.Handle;
            }
            catch (Exception err)
            {
                this.log.Debug(string.Format("Exception creating windowSource: {0}", err.Message));
            }

        }

		#region Public: Media Events

        public event EventHandler MediaOpened;
        public event EventHandler MediaEnded;
        public event EventHandler MediaFailed;
        /// <summary>
        /// Raised with null event arguments from every build failure and from error events in
        /// WndProc.
        /// </summary>
        private void OnMediaFailed()
        {
            if(MediaFailed != null)
                MediaFailed(this, null);
        }

		#endregion

		#region WndProc

        /// <summary>
        /// Drains all pending graph events on each notify message. GetEvent with timeout 0 returns
        /// non-zero once the queue is empty, which ends the loop. Event parameters are freed at
        /// once because only the code is used. The loop rechecks _audioGraph on every pass, so a
        /// MediaEnded handler that closes the player stops the loop. The method returns zero and
        /// leaves handled false.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            IntPtr retval = IntPtr.Zero;

            // An earlier hook has already consumed this message.
            if (handled)
                return retval;

            if (msg == WMGraphNotify)
            {
                EventCode evCode;
                IntPtr evParam1, evParam2;
                while (_audioGraph != null && _audioGraph._mediaEventEx != null &&
                    _audioGraph._mediaEventEx.GetEvent(out evCode, out evParam1, out evParam2, 0) == 0)
                {
                    _audioGraph._mediaEventEx.FreeEventParams(evCode, evParam1, evParam2);

                    log.DebugFormat("WndProc: EventCode [{0}]", evCode);
                    switch (evCode)
                    {
                        case EventCode.Complete:
                            if (MediaEnded != null)
                                MediaEnded(this, null);
                            break;
                        case EventCode.ErrorAbort:
                        case EventCode.ErrorStPlaying:
                        case EventCode.ErrorAbortEx:
                            OnMediaFailed();
                            break;
                        default:
                            break;
                    }
                }
            }
            
            return retval;
        }


#endregion WndProc

		#region IDisposable

	    /// <summary>
	    /// Releases the graph before the window. The hook is removed before the window is disposed,
	    /// so WndProc gets no further messages. After this, _mainHandle is zero, so a later Open
	    /// still builds a graph but requests no event notifications.
	    /// </summary>
	    public void Dispose()
        {
            log.Debug("Dispose()");
            _isStopped = true;

            if (_audioGraph != null)
                _audioGraph.Dispose();
            _audioGraph = null;
            _mainHandle = IntPtr.Zero;

            if (_windowSource != null && _windowSource.Handle != IntPtr.Zero)
                _windowSource.RemoveHook(WndProc);

            if (_windowSource != null)
                _windowSource.Dispose();
            _windowSource = null;
        }

        /// <summary>
        /// Walks the filter's pins one at a time. For the first input pin that ConnectedTo reports
        /// as connected, it returns the upstream pin on the other end, which the caller then owns.
        /// It returns null when no input pin is connected or EnumPins fails.
        /// </summary>
        static IPin FindSourcePinOf(IBaseFilter filter)
        {
            int hr = 0;
            IEnumPins iPins;
            hr = filter.EnumPins(out iPins);
            if (hr == 0 && iPins != null)
            {
                iPins.Reset();
                IPin[] pins = new IPin[1];
                IntPtr fetched = IntPtr.Zero;
                do
                {
                    // Next returns 0 while it hands back a pin and a non-zero code at the end of
                    // the list, which ends the do-while.
                    hr = iPins.Next(1, pins, fetched);
                    if (hr == 0 && pins[0] != null)
                    {
                        PinDirection pdir;
                        pins[0].QueryDirection(out pdir);
                        if (pdir == PinDirection.Input)
                        {
                            IPin ppin = null;
                            hr = pins[0].ConnectedTo(out ppin);
                            // ConnectedTo fails on an unconnected pin, so a non-negative code
                            // means there is an upstream peer.
                            if (hr >= 0)
                            {
                                if (iPins.GetType().IsCOMObject)
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iPins);
                                return ppin;
                            }
                        }
                        if (pins.GetType().IsCOMObject)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pins[0]);
                    }
                }
                while (hr == 0);
                if (iPins.GetType().IsCOMObject)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iPins);
            }

            return null;
        }

        /// <summary>
        /// Rewires the graph that RenderFile produced for more than one renderer. It finds the
        /// first renderer with a connected input, detaches its upstream pin, and connects that pin
        /// to the tee's input. It then connects tee output i to renderer i for every renderer,
        /// including the one just detached. For example, with renderers A (connected) and B, the
        /// result is decoder→tee, tee out 0→A and tee out 1→B. It returns 0 on success and -1 on
        /// any failed step or when no renderer is connected.
        /// </summary>
        private int ConnectMultiRenderers()
        {
            log.Debug("ConnectMultiRenderers()");

            foreach (IBaseFilter filter in _audioGraph._audioRenderers)
            {
                IPin pinDecOut = FindSourcePinOf(filter);
                if (pinDecOut != null)
                {
                    log.Debug("ConnectMultiRenderers: audio decoder PinOut found");
                    // DirectShow disconnection is per pin, so both ends of the old
                    // decoder-to-renderer link are disconnected here.
                    pinDecOut.Disconnect();

                    IDSFrontEnd ds = _container.Resolve<IDSFrontEnd>();
                    IPin pinIfPinIn = ds.FindPinByDirection(filter, PinDirection.Input, 0);
                    pinIfPinIn.Disconnect();
                    if (pinIfPinIn.GetType().IsCOMObject)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pinIfPinIn);

                    pinIfPinIn = ds.FindPinByDirection(_audioGraph._infinitePinFilter, PinDirection.Input, 0);
                    if (pinIfPinIn == null)
                    {
                        if (pinDecOut.GetType().IsCOMObject)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pinDecOut);

                        log.Warn("ConnectMultiRenderers:FAILED:unable to get PinIn of infinitePinFilter");
                        return -1;
                    }

                    // Any result other than 0 counts as failure. Both pins are released before hr
                    // is checked, so the failure path does not leak them.
                    int hr = _audioGraph._graphBuilder.Connect(pinDecOut, pinIfPinIn);
                    if (pinIfPinIn.GetType().IsCOMObject)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pinIfPinIn);
                    if (pinDecOut.GetType().IsCOMObject)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pinDecOut);

                    if (hr != 0)
                    {
                        log.WarnFormat("ConnectMultiRenderers:FAILED:unable to connect audio decoder PinOut to infinitePinFilter PinIn :0x{0:X}", hr);
                        return -1;
                    }

                    log.Debug("ConnectMultiRenderers: audio decoder PinOut connected to infinitePinFilter PinIn");

                    int i = 0;
                    foreach (IBaseFilter aFilter in _audioGraph._audioRenderers)
                    {
                        log.DebugFormat("ConnectMultiRenderers: trying to connect infinitePinFilter PinOut to audio device PinIn");

                        // The infinite pin tee offers a new unconnected output pin after each
                        // connection, so index i is the next free output as the loop advances.
                        pinIfPinIn = ds.FindPinByDirection(_audioGraph._infinitePinFilter, PinDirection.Output, i);
                        if (pinIfPinIn == null)
                        {
                            log.Warn("ConnectMultiRenderers:FAILED:unable to get PinOut of infinitePinFilter");
                            return -1;
                        }

                        IPin pinOutp = ds.FindPinByDirection(aFilter, PinDirection.Input, 0);
                        if (pinOutp == null)
                        {
                            if (pinIfPinIn.GetType().IsCOMObject)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pinIfPinIn);

                            log.Warn("ConnectMultiRenderers:FAILED:unable to get PinIn of audio device");
                            return -1;
                        }

                        hr = _audioGraph._graphBuilder.Connect(pinIfPinIn, pinOutp);
                        if (pinOutp.GetType().IsCOMObject)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pinOutp);
                        if (pinIfPinIn.GetType().IsCOMObject)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pinIfPinIn);

                        if (hr != 0)
                        {
                            log.WarnFormat("ConnectMultiRenderers:FAILED:unable to connect infinitePinFilter PinOut to audio device PinIn :0x{0:X}", hr);
                            return -1;
                        }

                        log.Debug("ConnectMultiRenderers: infinitePinFilter PinOut connected to audio device PinIn");

                        ++i;
                    }

                    // Only the first connected renderer is rewired, because the inner loop has
                    // already attached all renderers to the tee.
                    return 0;
                }
            }
            log.Warn("ConnectMultiRenderers: Failed");
            return -1;
        }

        /// <summary>
        /// Runs on BuildGraph's worker thread and renders _fileToPlay into the graph that already
        /// holds the renderers. Every path except a thread abort sets _fileRendered and then
        /// signals _graphDone. An abort happens only after BuildGraph has timed out and handled the
        /// failure itself.
        /// </summary>
        private void RenderFile(string fileName)
        {
            try
            {
                _fileRendered = false;
                // The renderers are already in the graph, so intelligent connect can end the
                // decoded stream at one of them.
                int hr = _audioGraph._graphBuilder.RenderFile(_fileToPlay, null);
                if (hr != 0)
                {
                    log.WarnFormat("BuildGraph: FAILED rendering audio file: 0x{0:X}", hr);
                    if (hr == unchecked((int)(0x80070002)))
                    {
                        log.WarnFormat("BuildGraph: The sound file [{0}] may not exist in the Interaction Workspace application directory!", _fileToPlay);
                    }
                    else if (hr == unchecked((int)(0x80040256)))
                    {
                        log.Warn("BuildGraph: Cannot play back the audio stream: no audio hardware is available, or the hardware is not responding.!");
                    }

                    // The graph is closed and MediaFailed is raised here, on the worker thread.
                    // BuildGraph therefore only returns false when it sees _fileRendered still
                    // false.
                    CloseGraph();
                    OnMediaFailed();
                    _graphDone.Set();
                    return;
                }

                _fileRendered = true;
                _graphDone.Set();
            }
            catch (ThreadAbortException e)
            {
                log.WarnFormat("RenderFile: ThreadAbortException: {0}", e.Message);
            }
            catch (Exception e)
            {
                log.WarnFormat("RenderFile: Exception: {0}", e.Message);
                CloseGraph();
                OnMediaFailed();
                _graphDone.Set();
            }
        }

        /// <summary>
        /// Signals _mediaPlay in finally on every path. _isStopped changes only when hr is exactly
        /// 0. For example, a Run result of 1 leaves IsStopped true.
        /// </summary>
        private void MediaPlay()
        {
            int hr = 0;
            try
            {
                hr = _audioGraph._mediaControl.Run();
            }
            catch (ThreadAbortException e)
            {
                log.WarnFormat("MediaPlay: ThreadAbortException: {0}", e.Message);
            }
            catch (Exception e)
            {
                log.WarnFormat("MediaPlay: Exception: {0}", e.Message);
            }
            finally
            {
                if (hr == 0)
                    _isStopped = false;
                _mediaPlay.Set();
            }
        }

        private void MediaPause()
        {
            try
            {
                // The Pause result is not inspected, and _isStopped is left unchanged.
                _audioGraph._mediaControl.Pause();
            }
            catch (ThreadAbortException e)
            {
                log.WarnFormat("MediaPause: ThreadAbortException: {0}", e.Message);
            }
            catch (Exception e)
            {
                log.WarnFormat("MediaPause: Exception: {0}", e.Message);
            }
            finally
            {
                _mediaPause.Set();
            }
        }

        /// <summary>
        /// On a result of 0, marks the player stopped and seeks back to zero through Position, so
        /// the next Play starts from the beginning.
        /// </summary>
        private void MediaStop()
        {
            int hr = 0;
            try
            {
                hr = _audioGraph._mediaControl.Stop();
            }
            catch (ThreadAbortException e)
            {
                log.WarnFormat("MediaStop: ThreadAbortException: {0}", e.Message);
            }
            catch (Exception e)
            {
                log.WarnFormat("MediaStop: Exception: {0}", e.Message);
            }
            finally
            {
                if (hr == 0)
                {
                    _isStopped = true;
                    Position = TimeSpan.Zero;
                }
                _mediaStop.Set();
            }
        }

        /// <summary>
        /// Returns true without rebuilding when a graph already exists, even if fileName differs
        /// from the one it was built with. It also returns true when no IJukebox is resolved or no
        /// devices are returned. In that case no control interface is set, and Play, Pause and Stop
        /// just log and return. Every other failure closes the graph, raises MediaFailed and
        /// returns false.
        /// </summary>
        public bool BuildGraph(string fileName, string option)
        {
            log.DebugFormat("BuildGraph(fileName [{0}], option [{1}])", fileName, option);

            _fileToPlay = fileName;
            _outputOption = option;

            if (_audioGraph == null)
                _audioGraph = new AudioGraph();

            if (_audioGraph._isCreated)
            {
                log.Warn("BuildGraph: Graph already build");
                return true;
            }

            try
            {
                IDSFrontEnd ds = _container.Resolve<IDSFrontEnd>();

                _audioGraph._graphBuilder = ds.NewGraphBuilder;
                int hr = 0;
                // Interface ID passed to BindToObject so each device moniker yields its
                // IBaseFilter.
                Guid iid = typeof(IBaseFilter).GUID;

                // Create Audio renderers
                log.Debug("BuildGraph: Creating audio renderers");
                _audioGraph._audioRenderers = new List<IBaseFilter>();
                _audioGraph._audioControls = new List<IBasicAudio>();
                _audioGraph._currentVolumes = new List<int>();
                
                IJukebox jboxProxy = _container.Resolve<IJukebox>();
                if (jboxProxy != null)
                {
                    IList<IDSDeviceFrontEnd> devices = jboxProxy.GetAudioDevices(_outputOption);
                    if (devices.Count > 0)
                    {
                        log.Debug("BuildGraph: adding Audio Renderers to graph");
                        foreach (IDSDeviceFrontEnd dev in devices)
                        {
                            log.DebugFormat("BuildGraph: Creating audio renderer for device [{0}]", dev.Name);

                            IBaseFilter filter = null;
                            object comObj = null;

                            // Binds the device's moniker to a new instance of that device's
                            // renderer filter.
                            dev.Mon.BindToObject(null, null, ref iid, out comObj);
                            IBaseFilter iMon = comObj as IBaseFilter;

                            hr = _audioGraph._graphBuilder.AddFilter(iMon, dev.Name);
                            // A check of hr >= 0 rather than == 0 also accepts success codes other
                            // than S_OK from AddFilter.
                            if (hr >= 0)
                            {
                                log.DebugFormat("BuildGraph: SUCCESS creating audio renderer");

                                filter = iMon;
                                _audioGraph._audioRenderers.Add(filter);
                                // The direct cast throws InvalidCastException for a renderer
                                // without IBasicAudio, which the outer catch turns into a failed
                                // build.
                                _audioGraph._audioControls.Add((IBasicAudio)filter);
                                _audioGraph._currentVolumes.Add(0);
                            }
                            else
                            {
                                log.WarnFormat("BuildGraph: FAILED creating audio renderer: 0x{0:X}", hr);
                                // The rejected filter is removed and released so it neither stays
                                // in the graph nor keeps a COM reference.
                                _audioGraph._graphBuilder.RemoveFilter(iMon);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(iMon);
                            }
                        }

                        log.Debug("BuildGraph: Rendering audio file");
                        // Rendering runs on a background thread so a hung RenderFile cannot block
                        // the caller for more than 5000 ms.
                        _graphDone.Reset();
                        ThreadStart thDdsd = () => RenderFile(_fileToPlay);
                        Thread thdCreateDevice = new Thread(thDdsd);
                        thdCreateDevice.IsBackground = true;
                        thdCreateDevice.Start();
                        if (!_graphDone.WaitOne(5000))
                        {
                            // After a timeout, the worker is aborted and the graph is torn down
                            // here. This is the one failure path where RenderFile does not close
                            // the graph itself.
                            thdCreateDevice.Abort();
                            log.WarnFormat("BuildGraph: Time out rendering file [{0}]", _fileToPlay);
                            CloseGraph();
                            OnMediaFailed();
                            return false;
                        }
                        else if (!_fileRendered)
                        {
                            return false;
                        }

                        // With one renderer, the connection that RenderFile made is kept as is.
                        // Only two or more renderers need the tee to split the stream.
                        if (_audioGraph._audioRenderers.Count > 1)
                        {
                            log.Debug("BuildGraph: Creating InfinitePinFilter");

                            _audioGraph._infinitePinFilter = ds.NewInfinitePinFilter;

                            if (_audioGraph._infinitePinFilter == null)
                            {
                                log.Warn("BuildGraph:FAILED:unable to create Infinite Pin Tee Filter");
                                CloseGraph();
                                OnMediaFailed();
                                return false;
                            }

                            hr = _audioGraph._graphBuilder.AddFilter(_audioGraph._infinitePinFilter, "Infinite Pin Tee");
                            if (hr != 0)
                            {
                                log.WarnFormat("BuildGraph:FAILED: Add Infinite Pin Tee Filter to filtergraph :0x{0:X}", hr);
                                CloseGraph();
                                OnMediaFailed();
                                return false;
                            }

                            if (ConnectMultiRenderers() < 0)
                            {
                                CloseGraph();
                                OnMediaFailed();
                                return false;
                            }
                        }

                        // All three control interfaces are casts of the single graph object, which
                        // is why AudioGraph only nulls them.
                        _audioGraph._mediaControl = (IMediaControl)_audioGraph._graphBuilder;
                        _audioGraph._mediaSeeking = (IMediaSeeking)_audioGraph._graphBuilder;
                        _audioGraph._mediaEventEx = (IMediaEventEx)_audioGraph._graphBuilder;

                        // Events reach WndProc only when the hidden window was created.
                        if (_mainHandle != IntPtr.Zero && _audioGraph._mediaEventEx != null)
                            _audioGraph._mediaEventEx.SetNotifyWindow(_mainHandle, WMGraphNotify, IntPtr.Zero);

                        // done
                        _audioGraph._isCreated = true;
                        // Raised synchronously on the thread that called BuildGraph.
                        if (MediaOpened != null)
                            MediaOpened(this, null);
                    }
                }
            }
            catch (Exception e)
            {
                log.DebugFormat("BuildGraph: exception: {0}", e.Message);
                // Any exception during the build leaves a partial graph, which is disposed here
                // before MediaFailed is raised.
                CloseGraph();
                OnMediaFailed();
                return false;
            }

            return true;
        }

		#endregion

        #region Helper functions

        /// <summary>
        /// Nulling _audioGraph is what makes Play, Pause and Stop see that no graph exists, and it
        /// also ends the WndProc event loop.
        /// </summary>
        private void CloseGraph()
        {
            if (_audioGraph != null)
                _audioGraph.Dispose();
            _audioGraph = null;
        }
        #endregion

		#region IDSPlayer Members

        /// <summary>
        /// Builds from the FileToPlay and OutputOption values set beforehand. It returns
        /// BuildGraph's result, so false means MediaFailed has already been raised.
        /// </summary>
        public bool Open()
        {
            log.DebugFormat("Open(fileName [{0}], option [{1}])", _fileToPlay, _outputOption);
            _isStopped = true;

            return BuildGraph(_fileToPlay, _outputOption);
        }
        
        public void Play()
        {
            log.Debug("Play()");

            // Play, Pause and Stop share the same shape. Each checks for a built graph, starts its
            // worker, waits up to 5 seconds on the matching event, and aborts the worker on
            // timeout.
            if (_audioGraph == null || _audioGraph._mediaControl == null)
            {
                log.Warn("Play: FAILED -- null pointer");
                return;
            }

            _mediaPlay.Reset();
            Thread thdCreateDevice = new Thread(() => MediaPlay());
            thdCreateDevice.IsBackground = true;
            thdCreateDevice.Start();
            if (!_mediaPlay.WaitOne(5000))
            {
                thdCreateDevice.Abort();
                log.WarnFormat("Play(): Time out MediaPlay()");
                return;
            }
        }

        public void Pause()
        {
            log.Debug("Pause()");

            if (_audioGraph == null || _audioGraph._mediaControl == null)
            {
                log.Warn("Pause: FAILED -- null pointer");
                return;
            }

            _mediaPause.Reset();
            Thread thdCreateDevice = new Thread(() => MediaPause());
            thdCreateDevice.IsBackground = true;
            thdCreateDevice.Start();
            if (!_mediaPause.WaitOne(5000))
            {
                thdCreateDevice.Abort();
                log.WarnFormat("Pause Time out MediaPause()");
                return;
            }
        }

        public void Stop()
        {
            log.Debug("Stop()");

            if (_audioGraph == null || _audioGraph._mediaControl == null)
            {
                log.Warn("Stop: FAILED -- null pointer");
                return;
            }

            _mediaStop.Reset();
            Thread thdCreateDevice = new Thread(() => MediaStop());
            thdCreateDevice.IsBackground = true;
            thdCreateDevice.Start();
            if (!_mediaStop.WaitOne(5000))
            {
                thdCreateDevice.Abort();
                log.WarnFormat("Stop(): Time out MediaStop()");
                return;
            }
        }

        /// <summary>
        /// Disposes the whole player, including the event window, not just the graph.
        /// </summary>
        public void Close()
        {
            log.Debug("Close()");
            Dispose();
        }

        public bool IsStopped
        {
            get { return _isStopped; }
        }

        /// <summary>
        /// The getter and setter use TimeSpan ticks, which match the 100-nanosecond seeking units.
        /// Both throw if no graph exists.
        /// </summary>
        public TimeSpan Position
        {
            // The stop position is read but discarded. The current position is cached in _position
            // before it is returned.
            get
            {
                long current;
                long pStop;
                _audioGraph._mediaSeeking.GetPositions(out current, out pStop);
                _position = new TimeSpan(current);
                return _position;
            }

            set
            {
                DsLong val = new DsLong(value.Ticks);
                // Seeks the current position absolutely and passes NoPositioning for the stop
                // position, so the stop point stays where it is. For example,
                // TimeSpan.FromSeconds(2) becomes 20,000,000 units.
                _audioGraph._mediaSeeking.SetPositions(val, AMSeekingSeekingFlags.AbsolutePositioning, null, AMSeekingSeekingFlags.NoPositioning);
                _position = value;
            }
        }
        public static bool IsOutputOption(string option)
        {
            // Lowercasing makes the check case-insensitive, so "Both" returns true. A null option
            // throws NullReferenceException.
            option = option.ToLower();
            return String.Compare(option, "primary") == 0 || String.Compare(option, "secondary") == 0 || String.Compare(option, "both") == 0;
        }

        #endregion

    }
}
