/*
 * Exposes the SIP endpoint as a WCF service object. Every endpoint member is overridden only to
 * forward to ServiceSIPEndpoint. The service-specific methods map DN registration onto the base
 * Start and StopEndpoint calls, and Result onto the base Result value. The full constructor marks
 * the instance as an HTTP service once the base constructor has run.
 */
using System;
using System.ServiceModel;

using Torravan.Platform.Commons.Logging;
using Torravan.Sip.Endpoint;
using System.Collections.Generic;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
	/// <summary>
	/// With InstanceContextMode.Single, WCF routes every client call to one object, so base
	/// endpoint state such as Result, Options and volumes is shared between callers.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class HttpServiceSIPEndpoint : ServiceSIPEndpoint, IHttpServiceSIPEndpoint
	{
		private ILogger _logger;

        #region Constructor

        /// <summary>
        /// Passes null for parent, DN ids, servers and logger, true for standalone and empty video
        /// settings; this path leaves _logger unassigned and does not set _isHttpService.
        /// </summary>
        public HttpServiceSIPEndpoint()
            : base(null, null, null, null, true, "", "")
        { }
        public HttpServiceSIPEndpoint(MainWindow parent,
            string[] dnId,
            string[] Server,
            ILogger logger,
            bool isstandalone,
            string videoLocation,
            string cameraFrameSize)
            : base(parent, dnId, Server, logger, isstandalone, videoLocation, cameraFrameSize)
		{
            // Log output from this class goes through a child logger tagged with the class name.
            _logger = logger.CreateChildLogger("HttpServiceSIPEndpoint");

            _logger.Debug("HttpServiceSIPEndpoint()");

			// Set after base(...) has finished, since the base constructor always runs first; code
			// inside the base constructor therefore still sees the flag's earlier value.
			_isHttpService = true;
		}

        #endregion

        #region public method
        /// <summary>
        /// These overrides, and the property overrides below, add no behavior: each returns or
        /// assigns the base member directly.
        /// </summary>
        public override Dictionary<string, bool> Ping()
        {
            return base.Ping();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        public override bool MuteMicrophone()
        {
            return base.MuteMicrophone();
        }

        public override bool UnmuteMicrophone()
        {
            return base.UnmuteMicrophone();
        }


        public override bool MuteSpeaker()
        {
            return base.MuteSpeaker();
        }

        public override bool UnmuteSpeaker()
        {
            return base.UnmuteSpeaker();
        }

        #endregion

        #region public property
        public override string DnSIP
        {
            get
            {
                return base.DnSIP;
            }
        }
        public override string ServerSIP
        {
            get
            {
                return base.ServerSIP;
            }
        }
        public override Dictionary<string, string> Options
        {
            get
            {
                return base.Options;
            }
            set
            {
                base.Options = value;
            }
        }

        public override int PingPeriod
        {
            get
            {
                return base.PingPeriod;
            }
            set
            {
                base.PingPeriod = value;
            }
        }

        public override string VersionNumber
        {
            get
            {
                return base.VersionNumber;
            }
        }

        public override Dictionary<string, object> SIPEndpointParameters
        {
            get
            {
                return base.SIPEndpointParameters;
            }

            set
            {
                base.SIPEndpointParameters = value;
            }

        }

        public override bool IsHeadsetAvailable
        {
            get
            {
                return base.IsHeadsetAvailable;
            }
        }
        public override bool IsMicrophoneMuted
        {
            get
            {
                return base.IsMicrophoneMuted;
            }
        }
        public override int SpeakerVolume
        {
            get
            {
                return base.SpeakerVolume;
            }
            set
            {
                base.SpeakerVolume = value;
            }
        }

        public override int MicrophoneVolume
        {
            get
            {
                return base.MicrophoneVolume;
            }
            set
            {
                base.MicrophoneVolume = value;
            }
        }

        public override bool IsSpeakerMuted
        {
            get
            {
                return base.IsSpeakerMuted;
            }
        }

        public override int NbActiveCalls
        {
            get
            {
                return base.NbActiveCalls;
            }
        }

        public override bool IsEndpointActive
        {
            get
            {
                return base.IsEndpointActive;
            }
        }

        public override string SpeakerName
        {
            get
            {
                return base.SpeakerName;
            }
        }

        public override string MicrophoneName
        {
            get
            {
                return base.MicrophoneName;
            }
        }

        #endregion

        #region IHttpServiceSIPEndpoint Members
        /// <summary>
        /// Returns whatever Start reports for the given addresses and users; both arrays are passed
        /// through unchanged.
        /// </summary>
        public bool RegisterDn(string[] addresses, string[] users)
        {
            return Start(addresses, users);
        }

        /// <summary>
        /// Reports true whenever StopEndpoint returns; the result says nothing about whether an
        /// endpoint was active, and an exception from StopEndpoint propagates instead.
        /// </summary>
        public bool UnregisterDn()
        {
            StopEndpoint();

            return true;
        }

        public override bool Stream(OperationContent operation)
        {
            return base.Stream(operation);
        }

        /// <summary>
        /// Declared without override, so it hides base.Result rather than replacing it; the getter
        /// and setter still read and write the base value, so either path sees the same data.
        /// </summary>
        public OperationContent Result
        {
            get
            {
                return base.Result;
            }

            set
            {
                base.Result = value;
            }

        }

        #endregion
    }
}
