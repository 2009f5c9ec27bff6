/*
 * Adapts a named-pipe SIP endpoint service and a separate streaming service to the same contract
 * as the HTTP channel, forwarding each member under two rules. A busy flag allows one call at a
 * time: a call that starts while another is in progress throws, and the flag is cleared when the
 * forwarded call returns or throws. A success counter, raised only after a forwarded call returns,
 * gates members such as Stop, the mute calls and the volumes, which return a default until one
 * call has succeeded. Initialize(IServiceSIPEndpoint) must supply the pipe service, and
 * NamedPipeStreamer must be set before Stream or Result are used.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels;
using Torravan.Platform.Commons.Logging;

namespace SIPEndpointSDKApplication
{
	public class NamedPipeServiceSIPEndpoint : IXServiceSIPEndpoint
	{
		private ILogger _logger;
		private Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.IServiceSIPEndpoint _namedPipeService;
		private IServiceSIPEndpointStreaming _namedPipeStreamingService;
		/// <summary>
		/// True while a forwarded call is in progress. The guards set it, and
		/// ReleaseNamedPipeService or each catch block clears it before rethrowing.
		/// </summary>
		private Boolean _isServiceBusy;
		/// <summary>
		/// Number of forwarded calls that returned without throwing, streaming calls included;
		/// while it is zero, the gated members never reach the pipe.
		/// </summary>
		private Int32 _successCount; 

		public NamedPipeServiceSIPEndpoint(ILogger logger) 
		{
			_logger = logger.CreateChildLogger("NamedPipeServiceSIPEndpoint"); 
			if (_logger.IsDebugEnabled) {
				_logger.Debug("NamedPipeServiceSIPEndpoint()");
			}
		}

		/// <summary>
		/// Checks run in this order: a null pipe service throws; a gated call with no prior success
		/// returns false without touching the busy flag; then the flag is claimed, or an exception
		/// is thrown if it is already held. A true result means the caller now holds the flag and
		/// must release it.
		/// </summary>
		private bool CheckAvailableService(String service, Boolean checkSuccesCount)
		{
			_logger.DebugFormat("CheckAvailableService() -- successCount: {0} -- service: {1}", _successCount, service);

			if (_namedPipeService==null) {
				throw new Exception(string.Format("CheckAvailableService() -- Named Pipe Service[{0}] -- Name Pipe Service Is NULL", service));
			}

			if (checkSuccesCount && _successCount==0) {
				return false;
			}

			if (!_isServiceBusy) {
				_isServiceBusy = true;
			} else {
				throw new Exception(string.Format("CheckAvailableService() -- Named Pipe Service[{0}] -- Name Pipe Service Is BUSY", service));
			}

			return true;
		}

		/// <summary>
		/// Claims the same shared busy flag, but checks the streaming service instead and has no
		/// success-count gate, so streaming calls run as soon as the streamer is set.
		/// </summary>
		private bool CheckAvailableStreamingService(String service)
		{
			_logger.DebugFormat("CheckAvailableStreamingService() -- service: {0}", service);

			if (_namedPipeStreamingService==null) {
				throw new Exception(string.Format("CheckAvailableStreamingService() -- Named Pipe Streaming Service[{0}] -- Name Pipe Streaming Service Is NULL", service));
			}

			if (!_isServiceBusy) {
				_isServiceBusy = true;
			} else {
				throw new Exception(string.Format("CheckAvailableStreamingService() -- Named Pipe Service[{0}] -- Name Pipe Service Is BUSY", service));
			}

			return true;
		}

		/// <summary>
		/// Ends a successful call: it frees the flag for the next caller and counts the success.
		/// After the first Ping returns, the count goes from 0 to 1 and MuteMicrophone starts
		/// forwarding instead of returning false.
		/// </summary>
		private void ReleaseNamedPipeService()
		{
			_isServiceBusy = false;
			_successCount ++;
		}

		#region IXServiceSIPEndpoint

		public void Initialize(Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.IServiceSIPEndpoint service)
		{
			if (_logger.IsDebugEnabled) {
				_logger.Debug("Initialize(IServiceSIPEndpoint service)");
			}

			// Until this runs, every pipe-forwarding member throws from the guard.
			_namedPipeService = service;
		}

		public void Initialize(Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP.IHttpRestClient client)
		{
			if (_logger.IsDebugEnabled) {
				_logger.Debug("Initialize(IHttpRestClient client)");
			}
		}

		/// <summary>
		/// Write-only. The streamer given here is what the streaming guard checks and what Stream
		/// and Result forward to.
		/// </summary>
		public IServiceSIPEndpointStreaming NamedPipeStreamer
		{
			set { _namedPipeStreamingService = value; }
		}

		public Boolean ServiceAvailable { get; set; }
        #endregion

		#region IServiceSIPEndpoint

		public Dictionary<String, Boolean> Ping()
		{
			Dictionary<String, Boolean> result = null;
			if (CheckAvailableService("Ping()", false)) {
				// Ping is ungated, so it can be the first call. On failure the catch frees the
				// flag and rethrows without counting, so a failing call never opens the gate.
				try { result = _namedPipeService.Ping(); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}
			return result;
		}

		public void Start(String[] sipServerUri, String[] sipDN)
		{
			if (CheckAvailableService("Start()", false)) {
				try { _namedPipeService.Start(); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}
		}

		public void Stop()
		{
			// Gated: before any call has succeeded, Stop returns without reaching the pipe
			// service.
			if (CheckAvailableService("Stop()", true)) {
				try { _namedPipeService.Stop(); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}
		}

		public void Dispose()
		{
			if (CheckAvailableService("Dispose()", true)) {
				try { _namedPipeService.Dispose(); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}
		}

		public bool MuteMicrophone()
		{
			bool result = false; 

			if (CheckAvailableService("MuteMicrophone()", true)) {
				try { result = _namedPipeService.MuteMicrophone(); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}

			return result;
		}

		public bool UnmuteMicrophone()
		{
			bool result = false; 

			if (CheckAvailableService("UnmuteMicrophone()", true)) {
				try { result = _namedPipeService.UnmuteMicrophone(); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}

			return result;
		}

		public bool MuteSpeaker()
		{
			bool result = false; 

			if (CheckAvailableService("MuteSpeaker()", true)) {
				try { result = _namedPipeService.MuteSpeaker(); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}

			return result;
		}

		public bool UnmuteSpeaker()
		{
			bool result = false;

			if (CheckAvailableService("UnmuteSpeaker()", true)) {
				try { result = _namedPipeService.UnmuteSpeaker(); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}

			return result; 
		}

		public string DnSIP
		{
			get 
			{ 
				String result = String.Empty;
				if (CheckAvailableService("DnSIP get", false)) {
					try { result = _namedPipeService.DnSIP; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result;  
			}
		}

		public string ServerSIP
		{
			get 
			{ 
				String result = String.Empty;
				if (CheckAvailableService("ServerSIP get", false)) {
					try { result = _namedPipeService.ServerSIP; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}

		public Dictionary<string, string> Options
		{
			get 
			{ 
				Dictionary<String, String> result = null;
				if (CheckAvailableService("Options get", false)) {
					try { result = _namedPipeService.Options; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
			set
			{ 
				// Setters follow the same claim, forward and release steps, and pass the value to
				// the pipe service as given.
				if (CheckAvailableService("Options set", false)) {
					try { _namedPipeService.Options = value; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
			}
		}

		public int PingPeriod
		{
			get 
			{ 
				Int32 result = 0;
				if (CheckAvailableService("PingPeriod get", false)) {
					try { result = _namedPipeService.PingPeriod; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
			set 
			{ 
				if (CheckAvailableService("PingPeriod set", false)) {
					try { _namedPipeService.PingPeriod = value; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
			}
		}

		public string VersionNumber
		{
			get 
			{ 
				String result = String.Empty;
				if (CheckAvailableService("VersionNumber get", false)) {
					try { result = _namedPipeService.VersionNumber; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}

		public Dictionary<string, object> SIPEndpointParameters
		{
			get 
			{ 
				Dictionary<String, Object> result = null;
				if (CheckAvailableService("SIPEndpointParameters get", false)) {
					try { result = _namedPipeService.SIPEndpointParameters; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result;  
			}
			set 
			{ 
				if (CheckAvailableService("SIPEndpointParameters set", false)) {
					try { _namedPipeService.SIPEndpointParameters = value; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
			}
		}

		public bool IsHeadsetAvailable
		{
			get 
			{ 
				bool result = false;
				if (CheckAvailableService("IsHeadsetAvailable get", true)) {
					try { result = _namedPipeService.IsHeadsetAvailable; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}

		public bool IsMicrophoneMuted
		{
			get 
			{ 
				bool result = false; 
				if (CheckAvailableService("IsMicrophoneMuted get", true)) {
					try { result = _namedPipeService.IsMicrophoneMuted; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}

		public Int32 SpeakerVolume
		{
			get 
			{ 
				Int32 result = 0;
				if (CheckAvailableService("SpeakerVolume get", true)) {
					try { result = _namedPipeService.SpeakerVolume; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
			set 
			{ 
				if (CheckAvailableService("SpeakerVolume set", true)) {
					try { _namedPipeService.SpeakerVolume = value; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
			}
		}

		public Int32 MicrophoneVolume
		{
			get 
			{ 
				Int32 result = 0;
				if (CheckAvailableService("MicrophoneVolume get", true)) {
					try { result = _namedPipeService.MicrophoneVolume; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
			set
			{ 
				if (CheckAvailableService("MicrophoneVolume set", true)) {
					try { _namedPipeService.MicrophoneVolume = value; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
			}
		}

		public bool IsSpeakerMuted
		{
			get 
			{ 
				bool result = false; 
				if (CheckAvailableService("IsSpeakerMuted get", true)) {
					try { result = _namedPipeService.IsSpeakerMuted; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}

		/// <summary>
		/// Gated here, so it reports 0 active calls until some call has succeeded.
		/// </summary>
		public Int32 NbActiveCalls
		{
			get 
			{ 
				Int32 result = 0;
				if (CheckAvailableService("NbActiveCalls get", true)) {
					try { result = _namedPipeService.NbActiveCalls; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}

		public bool IsEndpointActive
		{
			get 
			{ 
				bool result = false; 
				// Ungated, so reading whether the endpoint is active can be the call that first
				// raises the success count.
				if (CheckAvailableService("IsEndpointActive get", false)) {
					try { result = _namedPipeService.IsEndpointActive; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}

		public string SpeakerName
		{
			get 
			{ 
				String result = String.Empty;
				if (CheckAvailableService("SpeakerName get", true)) {
					try { result = _namedPipeService.SpeakerName; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}

		public string MicrophoneName
		{
			get 
			{ 
				String result = String.Empty;
				if (CheckAvailableService("MicrophoneName get", true)) {
					try { result = _namedPipeService.MicrophoneName; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
		}
        
        #endregion

        #region Streaming
        /// <summary>
        /// A streaming call holds the same busy flag as the regular calls, so the two cannot
        /// overlap, and its success also raises the count that opens the gated members.
        /// </summary>
        public bool Stream(OperationContent operation)
		{
			bool result = false;

			if (CheckAvailableStreamingService("Stream(OperationContent operation)")) {
				try { result = _namedPipeStreamingService.Stream(operation); } catch { _isServiceBusy = false; throw; }
				ReleaseNamedPipeService();
			}

			return result;
		}

		/// <summary>
		/// Both accessors go through the streaming guard, so a missing streamer, or a call already
		/// in progress, throws instead of returning.
		/// </summary>
		public OperationContent Result
		{
			get 
			{ 
				OperationContent result = null;
				if (CheckAvailableStreamingService("Result get")) {
					try { result = _namedPipeStreamingService.Result; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
				return result; 
			}
			set
			{ 
				if (CheckAvailableStreamingService("Result set")) {
					try { _namedPipeStreamingService.Result = value; } catch { _isServiceBusy = false; throw; }
					ReleaseNamedPipeService();
				}
			}
		}
		#endregion
	}
}
