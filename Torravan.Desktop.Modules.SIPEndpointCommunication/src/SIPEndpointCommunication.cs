/*
 * Manages the SIP endpoints behind an agent's SIP voice lines. Initialize scans the agent's place
 * for SIP voice lines, resolves each line's SIP server URI, and hands the resulting DN and URI
 * pairs to StartSIPEndpoints. That method builds one SIPEndpoint per line, or one per
 * disaster-recovery pair, and starts it on a background thread through StartEndpoint. Started
 * endpoints live in startedSipEndpoints under "DN@serverURI" keys, and Update, StartSIPEndpoint,
 * StopSIPEndpoint and Dispose change that dictionary while holding syncRoot. Endpoint events
 * become public alerts on the event aggregator, and headset events also send Ready or NotReady
 * requests to the collected lines. Update does nothing until an Initialize has completed.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;

using System.Net;
using System.Net.Sockets;

using System.ServiceModel;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Threading;
using System.IO;

using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.VDI;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Modules.Voice;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;

using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;


namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
	public class SIPEndpointCommunication : ISIPEndpointCommunication
	{
		internal static string PIPE_URI = "net.pipe://localhost/SIPPipe";
		internal static string SIP_ENDPOINT_PSS_NAME = "InteractionWorkspaceSIPEndpoint";
		/// <summary>
		/// Name of the section in the line's server application options that holds the sip-port,
		/// sip-port-tls and sip-address keys read by GetSipServerPort and GetSipServerAddress.
		/// </summary>
		private const string TSERVER_SECTION_NAME = "TServer";
		private const string PORT_OPTION_NAME = "sip-port";
		private const string PORT_OPTION_NAME_TLS = "sip-port-tls";
		/// <summary>
		/// Compared case-insensitively with the configured transport protocol. A match makes
		/// GetSipServerPort read sip-port-tls instead of sip-port.
		/// </summary>
		private const string PORT_OPTION_VALUE_TLS = "TLS";
		private readonly IAgent agent;
		private readonly ILogger log;		
		private readonly IEventAggregator eventAggregator;
		private readonly IEnterpriseServiceProvider enterpriseServiceProvider;
		
	private readonly ITerminalServerHelper terminalServerHelper;
		
		/// <summary>
		/// Set true only at the end of an Initialize that did not throw, and set false again by
		/// Dispose. Update returns at once while it is false.
		/// </summary>
		private bool isInitialized;
			
		//Not a good idea to store a medias.
		private Dictionary<IMediaVoice, Pair> medias;
		/// <summary>
		/// True when the configured HTTP protocol is http or https. It selects the HTTP service
		/// registration, is passed to every SIPEndpoint, and decides which failure, restart and
		/// crash alerts are published.
		/// </summary>
		private bool _isHttpService;
		/// <summary>
		/// Endpoints keyed by "DN@serverURI". A DR pair stores the same SIPEndpoint under both of
		/// its keys, so one instance can appear more than once among the values. GetSipEndpoints
		/// removes such repeats, and GetSIPEndpointKeys finds every key of one instance.
		/// </summary>
		private Dictionary<string, SIPEndpoint> startedSipEndpoints = new Dictionary<string, SIPEndpoint>();
		/// <summary>
		/// Keys of endpoints created while DisposeOnLogOff is set whose StartEndpoint thread has
		/// not finished yet. Update will not dispose an endpoint whose key is listed here.
		/// StartEndpoint removes the key when its attempt ends.
		/// </summary>
		private List<string> sipEndpointsStartInProgress = new List<string>();
		/// <summary>
		/// Options read from the configuration keys prefixed "sipendpoint." with the prefix
		/// stripped, copied for every SIPEndpoint. Each endpoint gets its own copy, so a password
		/// written for one line does not reach the next.
		/// </summary>
		private Dictionary<string, string> options = new Dictionary<string, string>();
		/// <summary>
		/// Directory of the application's log file, passed to each SIPEndpoint. It stays empty when
		/// the log path is unset or when its directory does not exist.
		/// </summary>
		private string logDirectory = "";
		/// <summary>
		/// Guards startedSipEndpoints, sipEndpointsStartInProgress and medias between callers on
		/// other threads and the background StartEndpoint threads.
		/// </summary>
		private readonly object syncRoot = new object();
		/// <summary>
		/// Collects the sipendpoint options and creates the SIPEndpointOptions singleton from the
		/// same configuration. It then finds the log directory and registers either the HTTP or the
		/// named-pipe IXServiceSIPEndpoint implementation in the container. No endpoint is created
		/// here; that waits for Initialize.
		/// </summary>
		public SIPEndpointCommunication(IConfigManager configManager,
			IEventAggregator eventAggregator,
			IAgent agent,
			ILogger log,
			ILoggerManager loggerManager,
		    IEnterpriseServiceProvider enterpriseServiceProvider,
		    ITerminalServerHelper terminalServerHelper
			)
		{
			this.agent = agent;
			this.eventAggregator = eventAggregator;
		    this.enterpriseServiceProvider = enterpriseServiceProvider;
		    this.terminalServerHelper = terminalServerHelper;

			this.log = log.CreateChildLogger("SipEndpointCommunication");
			if (log.IsDebugEnabled)
			{
				this.log.Debug("SipEndpointCommunication()");
			}

			string prefix = "sipendpoint";
			int prefixSize = prefix.Length;

			// Fill options with 'sipendpoint' options 
			if (configManager != null)
			{
				foreach (string key in configManager.AllKeys)
				{
					// The length test needs at least two characters after the prefix:
					// "sipendpoint" is 11 characters long, so a key must be 14 or more long. The
					// Substring skips the prefix plus the separator after it, so
					// "sipendpoint.policy.session.auto_answer" is stored as
					// "policy.session.auto_answer".
					if (key.StartsWith(prefix) && key.Length > (prefixSize + 2))
					{
						string keySE = key.Substring(prefix.Length + 1);
						options.Add(keySE, configManager[key] as string);
					}
				}
				// Create IW Endpoint options singleton
				SIPEndpointOptions.CreateInstance(configManager);
			}

			
			isInitialized = false;

			// Get log directory for IWSipEndpoint
			if (loggerManager.LogFilePath != null)
			{
				// FileInfo only parses the path. Directory.Exists decides whether the endpoints
				// get a log directory or keep the empty string.
				var fileInfo = new FileInfo(loggerManager.LogFilePath);
				if (fileInfo.Directory.Exists)
				{
					logDirectory = fileInfo.Directory.FullName;
				}
			}

			// Check HTTP
			string protocol = SIPEndpointOptions.Default.HttpProtocol;
			// Only the exact lower-case values http and https select the HTTP channel. Any other
			// value, including an empty one or "HTTP", registers the named-pipe implementation.
			if (!string.IsNullOrEmpty(protocol) && (protocol == "http" || protocol == "https"))
			{
				_isHttpService = true;
				ContainerAccessPoint.Container.RegisterType<IXServiceSIPEndpoint, HttpServiceSIPEndpoint>();
			}
			else
			{
				ContainerAccessPoint.Container.RegisterType<IXServiceSIPEndpoint, SIPEndpointSDKApplication.NamedPipeServiceSIPEndpoint>();
			}
			
			//warns answer policy conflict if voice auto-answer is enabled
			if (VoiceOptions.Default.VoiceAutoAnswer)
			{
				// The option is compared with the literal "1". Any other string, such as "true",
				// does not produce the warning.
				string sipEndpointAutoAnswer = SIPEndpointOptions.Default.auto_answer;
				if (sipEndpointAutoAnswer == "1")
				{
					log.Warn("Options 'sipendpoint.policy.session.auto_answer' and 'voice.auto-answer' are both set to true. This might generate error message on incoming calls!!!");
				}
			}
		}

		/// <summary>
		/// Builds and launches an endpoint for each voice-capable entry of medias; all callers hold
		/// syncRoot. Each entry's Pair feeds the urls array from StringKey and the dns array from
		/// StringValue. For a DR-enabled line only the preferred side is processed. It takes its
		/// partner's Pair from the same dictionary so that one endpoint serves both lines, and the
		/// non-preferred partner is skipped when the loop reaches it.
		/// </summary>
		private void StartSIPEndpoints(Dictionary<IMediaVoice, Pair> medias)
		{
			foreach (IMediaVoice mediaVoice in medias.Keys)
			{
				if (mediaVoice.MediaCapacities.Contains("voice"))
				{
					string[] urls = null;
					string[] dns = null;
					if (mediaVoice.disasterRecovery.IsEnabled)
					{
						// if current place is not a DR Primary place, do nothing now to wait for DR Place Activation will take care of this
						if (!mediaVoice.disasterRecovery.IsPreferred)
						{
							continue;
						}

						// Should exited DR pair
						IMediaVoice mediaVoiceDR = mediaVoice.getDRPair();
						// With a partner line, both lines must have entries in medias. If either
						// is missing, the line is logged and skipped, so no endpoint is built from
						// half of a pair.
						if (mediaVoiceDR != null)
						{
							Pair voicePair = medias.TryGetValue(mediaVoice);
							Pair drPair = medias.TryGetValue(mediaVoiceDR);
							if (voicePair != null && drPair != null)
							{
								urls = new string[] { voicePair.StringKey, drPair.StringKey };
								dns = new string[] { voicePair.StringValue, drPair.StringValue };
							}
							else
							{
								log.ErrorFormat("Incomplete data to setup SIP Endpoint in DR mode: URI1={0}; URI2={1}", voicePair != null ? voicePair.StringValue : "<unknown>", drPair != null ? drPair.StringValue : "<unknown>");
								// Skip current media if no DR pair information available
								continue;
							}
						}
						else
						{
							// DR is enabled but the line has no partner, so it gets a single-line
							// endpoint just like the branch below.
							Pair voicePair = medias.TryGetValue(mediaVoice);
							urls = new string[] { voicePair.StringKey };
							dns = new string[] { voicePair.StringValue };
						}
					}
					else
					{
						Pair voicePair = medias.TryGetValue(mediaVoice);
						urls = new string[] { voicePair.StringKey };
						dns = new string[] { voicePair.StringValue };
					}

					if (urls != null && dns != null)
					{
						if (log.IsDebugEnabled)
						{
							log.DebugFormat("SIP Server for {0} SIP DN is {1}.", urls[0], dns[0]);
							if (urls.Length > 1)
							{
								log.DebugFormat("There is a Disaster Recovery Pair ({1}@{0}).", urls[1], dns[1]);
							}
							log.Info("Start an IW Dual SIP Endpoint for this DR-Pair.");
						}

						// Prepare options for IwSipEndpoint
						Dictionary<string, string> endpointOptions = new Dictionary<string, string>(options);
						// Both proxy slots get the DN password, so a DR endpoint can authenticate
						// to either server. The password is then blanked on the media. A later
						// start of the same line therefore finds it empty and falls back to any
						// proxy password that came from the sipendpoint options.
						if (SIPEndpointOptions.Default.AuthenticateWithDNPassword && !string.IsNullOrEmpty(mediaVoice.Password))
						{
							// Set up proxy authentication password 
							endpointOptions["proxies.proxy0.password"] = mediaVoice.Password;
							endpointOptions["proxies.proxy1.password"] = mediaVoice.Password;
							// And clean it from Voice Manager
							mediaVoice.Password = "";
						}

						string endPointkey = string.Format("{0}@{1}", urls[0], dns[0]);
						SIPEndpoint endpoint = new SIPEndpoint(urls, dns, endpointOptions, log, logDirectory, _isHttpService, agent.FormattedAgent.FormattedString, agent.ConfPerson.EmailAddress);

						// The key is marked as starting only when DisposeOnLogOff is set. Update
						// then leaves the endpoint alone until StartEndpoint clears the mark.
						if (SIPEndpointOptions.Default.DisposeOnLogOff
							&& !sipEndpointsStartInProgress.Contains(endPointkey))
						{
							sipEndpointsStartInProgress.Add(endPointkey);
						}

						// The endpoint is stored before its thread starts because StartEndpoint
						// looks it up by key. The indexer replaces any earlier entry under the
						// same key.
						startedSipEndpoints[endPointkey] = endpoint;
						if (urls.Length == 2 && dns.Length == 2)
						{
							// The partner's key points to the same instance. This lets Update,
							// StopSIPEndpoint and FindSIPEndpoint reach a shared DR endpoint from
							// either line.
							startedSipEndpoints[string.Format("{0}@{1}", urls[1], dns[1])] = endpoint;
						}

						// Start SipEndpoint asynchronously
						var endpointThread = new Thread(StartEndpoint);
						endpointThread.IsBackground = true;
						log.Info("Start the thread that is used to start the IW SIP Endpoint.");
						endpointThread.Start(mediaVoice);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds medias from the agent's place and starts the endpoints. A line is added only
		/// when it has voice capacity, is SIP, the UseSIPEndpoint task is on, it has a DN and a
		/// resolvable server URI, and no endpoint exists for it yet. An exception is logged and
		/// leaves isInitialized as it was, so a first Initialize that fails keeps Update idle.
		/// </summary>
		public void Initialize()
		{
			lock (syncRoot)
			try
			{
				// Reset here; StartEndpoint sets it true when an attempt ends, whether or not the
				// start succeeded.
				SipEndpointStartedAtLogon = false;

				// A fresh dictionary on each call. GetMediaLines reads this field for the headset
				// handlers, so it holds only lines added by the latest Initialize, not those
				// started by Update or StartSIPEndpoint, which use local dictionaries.
				medias = new Dictionary<IMediaVoice, Pair>();

				if (log.IsDebugEnabled)
				{
					log.Debug("Initialize()");
				}

				// Case this agent has a place we'll use it to start IwSipEndpoint...
				if (agent != null &&
					agent.Place != null &&
					agent.Place.ListOfMedia != null &&
					agent.Place.ListOfMedia.Count > 0)
				{
					log.DebugFormat("place contains {0} medias:", agent.Place.ListOfMedia.Count);

					foreach (var item in agent.Place.ListOfMedia)
					{
						log.DebugFormat("Media type - {0} name - {1}", item.Type, item.Name);

						var voiceMedia = item as IMediaVoice;
						if (voiceMedia != null)
						{
							if (!voiceMedia.MediaCapacities.Contains("voice"))
							{
								log.DebugFormat("Media {0} does not contain voice capacity, Skipped...", voiceMedia.LogSet);
								continue;
							}

							// The task flag "InteractionWorkspace.SIP.UseSIPEndpoint" must be on
							// for any line to be considered. Without it, no endpoint is started
							// and Update later finds nothing to add.
							if (voiceMedia.IsSIPMedia && CoreOptions.Default.Task["InteractionWorkspace.SIP.UseSIPEndpoint"])
							{
								if (voiceMedia.ConfDN == null || string.IsNullOrEmpty(voiceMedia.ConfDN.Number))
								{
									log.Error("Can't get the SIP DN");
									continue;
								}
								string sipDN = voiceMedia.ConfDN.Number;
								string sipserverURI = GetSIPServerUri(voiceMedia);
								if (log.IsDebugEnabled)
								{
									log.InfoFormat("{0} is a SIP DN. Look for an already started SIP Endpoint for this DN and Sip Server {1}.", sipDN, sipserverURI);
								}
								string key = string.Format("{0}@{1}", sipDN, sipserverURI);
								// Lines whose DN@URI key already has an endpoint are skipped, so
								// calling Initialize again does not start duplicates. An empty URI
								// also skips the line, since GetSIPServerUri has already logged
								// the reason.
								if (startedSipEndpoints.ContainsKey(key))
								{
									if (log.IsDebugEnabled)
									{
										log.InfoFormat("There is already an IW SIP Endpoint for this {0} SIP DN and {1} SIP Server.", sipDN, sipserverURI);
									}
								}
								else if (!string.IsNullOrEmpty(sipserverURI))
								{
									medias.Add(voiceMedia, new Pair(sipDN, sipserverURI));
								}
							}
						}
					}
				}

				StartSIPEndpoints(medias);

				isInitialized = true;
			}
			catch (Exception exception)
			{
				log.Error("Exception in initialize() of SIPEndpointCommunication. Exception is " + exception.ToString());
			}
		}
		/// <summary>
		/// Reconciles the endpoints with the lines now on the place. It first starts endpoints for
		/// new SIP lines. It then disposes and removes every endpoint whose key matches no SIP line
		/// on the place, unless that key is still in sipEndpointsStartInProgress. Exceptions are
		/// logged and end the pass.
		/// </summary>
		public void Update()
		{
			lock (syncRoot)
			try
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("Update()");
				}

				// Case this agent has a place we'll use it to start IwSipEndpoint...
				if (!isInitialized)
				{
					log.Debug("SipEndpointCommunication not initialized. Do nothing while not initialized");
					return;
				}
				// Local dictionary, so the field used by the headset handlers stays as Initialize
				// built it.
				Dictionary<IMediaVoice, Pair> medias = new Dictionary<IMediaVoice, Pair>();
				if (agent != null &&
					agent.Place != null &&
					agent.Place.ListOfMedia != null &&
					agent.Place.ListOfMedia.Count > 0)
				{
					foreach (var item in agent.Place.ListOfMedia)
					{
						var voiceMedia = item as IMediaVoice;
						if (voiceMedia != null)
						{
							if (voiceMedia.IsSIPMedia && CoreOptions.Default.Task["InteractionWorkspace.SIP.UseSIPEndpoint"])
							{
								if (voiceMedia.ConfDN == null || string.IsNullOrEmpty(voiceMedia.ConfDN.Number))
								{
									log.Error("Can't get the SIP DN");
									continue;
								}
								string sipDN = voiceMedia.ConfDN.Number;
								string sipserverURI = GetSIPServerUri(voiceMedia);
								log.InfoFormat("{0} is a SIP DN. Look for an already started SIP Endpoint for this DN and Sip Server {1}.", sipDN, sipserverURI);
								string key = string.Format("{0}@{1}", sipDN, sipserverURI);
								if (startedSipEndpoints.ContainsKey(key))
								{
									log.InfoFormat("There is already an IW SIP Endpoint for this {0} SIP DN.", sipDN);
								}
								else if (!string.IsNullOrEmpty(sipserverURI))
								{
									// Example: with DisposeOnLogOff on, a new line in NotReady is
									// not started, while a line in Ready or any other state is.
									// With the option off, every new line starts.
									if (!SIPEndpointOptions.Default.DisposeOnLogOff
										|| (voiceMedia.MediaState.State != Status.NotReady))
									{
										medias.Add(voiceMedia, new Pair(sipDN, sipserverURI));
									}
								}
							}
						}
					}
					StartSIPEndpoints(medias);

					if (startedSipEndpoints != null && startedSipEndpoints.Count > 0)
					{
						var removeList = new List<string>();
						foreach (string key in startedSipEndpoints.Keys)
						{
							bool found = false;
							foreach (var item in agent.Place.ListOfMedia)
							{
								var voiceMedia = item as IMediaVoice;
								if (voiceMedia != null && voiceMedia.IsSIPMedia)
								{
									// GetSIPEndpointKey resolves the URI again for every line and
									// every stored key, so a line still matches only while its
									// current options and server settings give the same key. Each
									// key of a DR endpoint is checked on its own.
									string test = GetSIPEndpointKey(voiceMedia);
									log.InfoFormat("{0} is still available on the place", test);
									if (test == key)
									{
										found = true;
										break;
									}
								}
							}
							if (!found)
							{
								if (sipEndpointsStartInProgress.Contains(key))
								{
									log.DebugFormat("{0} is in startup phase. Don't remove the SIP endpoint", key);
								}
								else
								{
									log.InfoFormat("{0} no longer logged in. Stop the associated IW SIP Endpoint", key);
									// Collects every alias of the endpoint so a shared DR endpoint
									// leaves the dictionary entirely. Removal is deferred to after
									// the loop because the dictionary is being enumerated. The
									// endpoint is disposed once here, on its first alias.
									if (!removeList.Contains(key))
									{
										startedSipEndpoints[key].Dispose();
									}
									removeList.AddRange(GetSIPEndpointKeys(startedSipEndpoints[key], startedSipEndpoints));
								}
							}
						}
						// Removing after the loop also drops the second key of a shared DR
						// endpoint. A key listed twice is harmless, because Dictionary.Remove just
						// returns false for an absent key.
						foreach (string key in removeList)
						{
							startedSipEndpoints.Remove(key);
						}
					}
				}
			}
			catch (Exception exception)
			{
				log.Error("Exception in initialize() of SIPEndpointCommunication. Exception is " + exception.ToString());
			}
		}

		/// <summary>
		/// True once a StartEndpoint thread has finished its attempt since the last Initialize. It
		/// does not tell whether the start succeeded.
		/// </summary>
		public bool SipEndpointStartedAtLogon { get; private set; }

		/// <summary>
		/// Return SipServerURI (using format UriParser: sip://ip-address:port/) 
		/// </summary>
		/// <param name="mediaVoice">Media Voice instance.</param>
		private string GetSIPServerUri(IMediaVoice mediaVoice)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("GetSIPServerUri");
			}

			string url;

			// Get from option, the IP and port of SIP Server
			// SIPServerIp and SIPServerPort
			string sipRegisterAddress = "";
			string sipRegisterPort = "";
			// The preferred side, or a line without DR, reads the primary register address and
			// port options; the non-preferred DR side reads the DR peer options. Both address and
			// port must be set for the options to be used. Otherwise the port comes from the
			// line's server application and the address from that application or, failing that,
			// from the channel host. The result is empty when no port or host can be found.
			if (!mediaVoice.disasterRecovery.IsEnabled || mediaVoice.disasterRecovery.IsPreferred)
			{
				sipRegisterAddress = SIPEndpointOptions.Default.SipRegisterAddress;
				sipRegisterPort = SIPEndpointOptions.Default.SipRegisterPort;
			}
			else
			{
				sipRegisterAddress = SIPEndpointOptions.Default.SipRegisterAddressDRPeer;
				sipRegisterPort = SIPEndpointOptions.Default.SipRegisterPortDRPeer;
			}

			if (!string.IsNullOrEmpty(sipRegisterAddress) && !string.IsNullOrEmpty(sipRegisterPort))
			{
				url = terminalServerHelper.FormatServerUri(sipRegisterAddress, sipRegisterPort);
				log.Debug("SIP Server URI is (from application option):" + url);
				// Otherwise from Configuration Server
			}
			else
			{
				log.Debug("SIP Server URI is not defined (or wrongly defined) in application option. Look in SIP Server options");
				// From Configuration
				string port = GetSipServerPort(mediaVoice.TServer);
				string address = GetSipServerAddress(mediaVoice.TServer);
				if (string.IsNullOrEmpty(port))
				{
					log.Error("Can't get the SIP port for media " + mediaVoice.ConfDN.Number);
					return "";
				}
				if (log.IsDebugEnabled)
				{
					log.Debug("SIP Server port is " + port);
				}

				if (string.IsNullOrEmpty(address))
				{
					if (mediaVoice.Channel != null && mediaVoice.Channel.Endpoint != null && !string.IsNullOrEmpty(mediaVoice.Channel.Endpoint.Host))
					{
						string host = mediaVoice.Channel.Endpoint.Host;
						try
						{	
							// IPv6 resolution is requested only when IPv6 is enabled and the IP
							// version option equals IpVersion6_4.
							bool isIpV6 = CoreOptions.Default.IsEnabledIPv6 && CoreOptions.Default.IpVersion == CoreOptions.IpVersion6_4;
						    host = terminalServerHelper.HostNameOrAddressToIP(host, isIpV6); 
						}
						catch (Exception exception)
						{
							// A failed resolution is only logged, and the unresolved host name is
							// used in the URI as it is.
							log.ErrorFormat("Exception occurs while trying to resolve IP Address for {0}. Exception is {1}", host, exception.ToString());
						}
						// Caches the channel host as this server's address. Later lines on the
						// same server get it from GetSipServerAddress and skip resolution.
						sipAddresses[mediaVoice.TServer] = host;
						url = terminalServerHelper.FormatServerUri(host, port);
						if (log.IsDebugEnabled)
						{
							log.Debug("SIP Server URI is " + url);
						}
					}
					else
					{
						log.Error("Can't get the SIP server host for media " + mediaVoice.ConfDN.Number);
						return "";
					}
				}
				else
				{
					url = terminalServerHelper.FormatServerUri(address, port);
					if (log.IsDebugEnabled)
					{
						log.Debug("SIP Server URI is " + url);
					}
				}
			}
			return url;
		}
		/// <summary>
		/// Per-server caches filled by GetSipServerAddress, GetSIPServerUri and GetSipServerPort;
		/// nothing here removes entries. A missing option is not cached and is looked up again on
		/// the next call, while a present option is cached even when its value is empty.
		/// </summary>
		private Dictionary<CfgApplication, string> sipAddresses = new Dictionary<CfgApplication, string>();
		private Dictionary<CfgApplication, string> sipPorts = new Dictionary<CfgApplication, string>();
		/// <summary>
		/// Get the SIP port from the connected TServer
		/// </summary>
		private String GetSipServerPort(CfgApplication tserver)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("GetSipPort Tserver:{0}", tserver.Name);
			}

			// Chooses the option that holds the port: sip-port-tls when the transport protocol
			// option is TLS in any letter case, otherwise sip-port. The cache is keyed only by
			// server, so the port first read for a server stays in use even if the transport
			// option later changes.
			string portOption = "";
			if (PORT_OPTION_VALUE_TLS.Equals(SIPEndpointOptions.Default.SipTransportProtocol, StringComparison.InvariantCultureIgnoreCase))
			{
				portOption = PORT_OPTION_NAME_TLS;
			}
			else
			{
				portOption = PORT_OPTION_NAME;
			}
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("GetSipPort using TServer option {0}", portOption);
			}

			if (tserver != null)
			{
				if (sipPorts.ContainsKey(tserver))
				{
					return sipPorts[tserver];
				}
				else
				{
					// A section that is not a KeyValueCollection gives an empty result. A port
					// value that is not a string is cached as null, which callers treat as empty
					// through IsNullOrEmpty.
					KeyValueCollection options = tserver.Options[TSERVER_SECTION_NAME] as KeyValueCollection;
					if (options != null && options.ContainsKey(portOption))
					{
						string port = options[portOption] as String;
						sipPorts.Add(tserver, port);
						return port;
					}
				}
			}
			return "";
		}

		/// <summary>
		/// Reads the sip-address option from the same section as the port, through the sipAddresses
		/// cache. GetSIPServerUri also fills that cache with the resolved channel host when the
		/// option is absent.
		/// </summary>
		private String GetSipServerAddress(CfgApplication tserver)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("GetSipAddress Tserver:{0}", tserver.Name);
			}

			if (tserver != null)
			{
				if (sipAddresses.ContainsKey(tserver))
				{
					return sipAddresses[tserver];
				}
				else
				{
					KeyValueCollection options = tserver.Options[TSERVER_SECTION_NAME] as KeyValueCollection;
					if (options != null && options.ContainsKey("sip-address"))
					{
						string sipAddress = options["sip-address"] as String;
						sipAddresses.Add(tserver, sipAddress);
						return sipAddress;
					}
				}
			}
			return "";
		}
		/// <summary>
		/// Starts an IW SIP Endpoint for a given DN if it doesn't exist already.
		/// </summary>
		/// <param name="mediaVoice">Voice media.</param>
		public bool StartSIPEndpoint(IMediaVoice mediaVoice)
		{
			log.Debug("StartSIPEndpoint");
			// Starts the line and, when it has one, its DR partner, skipping any line without a
			// DN, without a resolvable URI, or with an existing endpoint. Returns true only when
			// at least one line was handed to StartSIPEndpoints. It returns false for a null or
			// non-SIP media, when the task is off, when nothing was new, or after an exception.
			if (mediaVoice != null && mediaVoice.IsSIPMedia && CoreOptions.Default.Task["InteractionWorkspace.SIP.UseSIPEndpoint"]) // Case of SIP DN
			{
				List<IMediaVoice> mediaVoices = new List<IMediaVoice>();
				mediaVoices.Add(mediaVoice);
				IMediaVoice mediaVoiceDR = mediaVoice.getDRPair();
				if (mediaVoiceDR != null)
				{
					mediaVoices.Add(mediaVoiceDR);
				}

				lock (syncRoot)
				try
				{
					Dictionary<IMediaVoice, Pair> medias = new Dictionary<IMediaVoice, Pair>();

					foreach (var item in mediaVoices)
					{
						if (item.ConfDN == null || string.IsNullOrEmpty(item.ConfDN.Number))
						{
							log.Error("Can't get the SIP DN. Do nothing");
							continue;
						}
						string sipDN = item.ConfDN.Number;
						string sipserverURI = GetSIPServerUri(item);
						if (string.IsNullOrEmpty(sipserverURI))
						{
							log.Error("SIPServerURI is null. Do nothing");
							continue;
						}
						log.InfoFormat("{0} is a SIP DN. Look for an already started SIP Endpoint for this DN and Sip Server {1}.", sipDN, sipserverURI);
						string key = string.Format("{0}@{1}", sipDN, sipserverURI);
						if (startedSipEndpoints.ContainsKey(key))
						{
							log.InfoFormat("There is already an IW SIP Endpoint for this {0} SIP DN.", sipDN);
							continue;
						}

						// Reinitializes Channel and Device
						IChannelService channelService = enterpriseServiceProvider.Resolve<IChannelService>("channelService");
						channelService.BindDevice(item.Device, item.Channel);

						medias.Add(item, new Pair(sipDN, sipserverURI));
					}

					if (medias.Count > 0)
					{
						// Both lines of a DR pair are passed together so that StartSIPEndpoints,
						// which handles only the preferred side, finds its partner's entry.
						StartSIPEndpoints(medias);
						return true;
					}
				}
				catch (Exception exception)
				{
					log.Error("Exception in StartSIPEndpoint", exception);
				}
			}
			return false;
		}

		/// <summary>
		/// Stops an IW SIP Endpoint for a given DN eventually.
		/// </summary>
		/// <param name="mediaVoice">Voice media.</param>
		public void StopSIPEndpoint(IMediaVoice mediaVoice)
		{
			log.Debug("StopSIPEndpoint");
			// Disposes the endpoint stored under the line's DN@URI key and removes every key that
			// refers to the same instance, so stopping either line of a DR pair stops the shared
			// endpoint for both. Nothing happens for a null or non-SIP media, when the task is
			// off, when the DN or URI is missing, or when no endpoint exists.
			if (mediaVoice != null && mediaVoice.IsSIPMedia && CoreOptions.Default.Task["InteractionWorkspace.SIP.UseSIPEndpoint"]) // Case of SIP DN
			{
				lock (syncRoot)
				try
				{
					if (mediaVoice.ConfDN == null || string.IsNullOrEmpty(mediaVoice.ConfDN.Number))
					{
						log.Error("Can't get the SIP DN. Do nothing");
						return;
					}
					string sipDN = mediaVoice.ConfDN.Number;
					string sipserverURI = GetSIPServerUri(mediaVoice);
					if (string.IsNullOrEmpty(sipserverURI))
					{
						log.Error("SIPServerURI is null. Do nothing");
						return;
					}
					log.InfoFormat("{0} is a SIP DN. Stop the associated SIP Endpoint if it exists", sipDN);
					string key = string.Format("{0}@{1}", sipDN, sipserverURI);
					if (startedSipEndpoints.ContainsKey(key))
					{
						log.InfoFormat("There is a SIP Endpoint for this {0} SIP DN. Stop it", sipDN);
						// This SIP Endpoint could be shared by 2 Dns (DR pair)
						startedSipEndpoints[key].Dispose();
						// Keys are collected into a separate list first, so the removals below do
						// not change the dictionary while it is being enumerated.
						List<string> endpointKeyList = GetSIPEndpointKeys(startedSipEndpoints[key], startedSipEndpoints);
						foreach (string endpointKey in endpointKeyList)
						{
							startedSipEndpoints.Remove(endpointKey);
						}
					}
				}
				catch (Exception exception)
				{
					log.Error("Exception in StopSIPEndpoint", exception);
				}
			}
		}

		/// <summary>
		/// Start the SipEndpoint application currently stored in startedSipEndpoints dictionary.
		/// </summary>
		/// <param name="mediaVoiceObj">Media voice</param>
		private void StartEndpoint(object mediaVoiceObj)
		{
			// Runs on the thread created by StartSIPEndpoints. It fetches the stored endpoint,
			// subscribes to its events and starts it. On success it polls every 500 ms until the
			// endpoint is active and no longer waiting for a connection, and for the headset if
			// configured. It then waits for the line to leave OutOfService and logs it on, unless
			// the line is a SIP cluster. On failure it publishes an alert and still logs the line
			// on.
			log.Info("StartEndpoint");

			// First, check that voice media has SIPEndpoint instance stored (waiting to be started) in startedSipEndpoints dictionnary.
			var mediaVoice = mediaVoiceObj as IMediaVoice;
			if (mediaVoice != null)
			{
				string key = null;
				try
				{
					SIPEndpoint sipEndpoint;
					// Only the lookup holds the lock; the long waits below run outside it, so
					// other calls are not blocked. A key that is no longer stored makes the
					// dictionary indexer throw, and that exception is only logged.
					lock (syncRoot)
					{
						key = GetSIPEndpointKey(mediaVoice);
						sipEndpoint = startedSipEndpoints[key];
					}

					log.Info("Created SIP Endpoint found. Start it now.");
					// These three handlers are attached before Start, so notifications raised
					// while Start runs can reach them. The other three are attached only after a
					// successful start.
					sipEndpoint.HeadsetWaitingChanged += SipEndpoint_HeadsetWaitingChanged;
					sipEndpoint.SIPEndpointApplicationNotStarted += sipEndpoint_SIPEndpointApplicationNotStarted;
					sipEndpoint.SIPEndpointApplicationRestarted += sipEndpoint_SIPEndpointApplicationRestarted;

					bool startedSuccessfully = sipEndpoint.Start();

					if (startedSuccessfully)
					{
						log.Info("SIP Endpoint started successfully.");
						sipEndpoint.EndpointStatusChanged += SipEndpoint_EndpointStatusChanged;
						sipEndpoint.HeadsetStatusChanged += SipEndpoint_HeadsetStatusChanged;
						sipEndpoint.SIPEndpointApplicationCrashed += SipEndpoint_SIPEndpointApplicationCrashed;

						Thread.Sleep(500);

						// With EnforceConfiguredHeadsetUsage set, the thread blocks for as long as
						// IsWaitingHeadset stays true, with 500 ms pauses before and after.
						if (SIPEndpointOptions.Default.EnforceConfiguredHeadsetUsage)
						{
							Thread.Sleep(500);
							while (sipEndpoint.IsWaitingHeadset)
							{
								Thread.Sleep(500);
							}
							Thread.Sleep(500);
						}
						// i counts the 500 ms polls made while inactive. When it reaches j (4),
						// about two seconds after polling began, the WaitingSIPRegister alert is
						// published once. WaitingSIPRegisterEnded follows only if that first alert
						// was raised.
						int i = 0;
						int j = 4;
						bool isIWIpEndpointActive = sipEndpoint.IsIWSIPEndpointActive;
						bool raised = false;
						// The loop ends only after the endpoint has been seen active and
						// IsWaitingConnectionReady is false. Once activity is seen,
						// isIWIpEndpointActive stays true, so later passes only wait for the
						// connection.
						while (!isIWIpEndpointActive || sipEndpoint.IsWaitingConnectionReady)
						{
							if (sipEndpoint.IsIWSIPEndpointActive)
							{
								// wasActive is false only on the pass where activity is first
								// seen, so the ended alert is published at most once.
								bool wasActive = isIWIpEndpointActive;
								isIWIpEndpointActive = true;
								log.Info("IWSipEndpoint is now active.");
								if (raised && !wasActive)
								{
									// Generate Alert :
									var alertEvent = eventAggregator.GetEvent<AlertEvent>();
									var alertInformation = new AlertInformation(AlertSection.Public)
									{
										Id = "SIPEndpoint.EndpointApplication.WaitingSIPRegisterEnded",
										Target = "Text",
										Parameters = new object[0]
									};
									alertEvent.Publish(alertInformation);
								}
								if (sipEndpoint.IsWaitingConnectionReady)
								{
									Thread.Sleep(500);
								}
							}
							else
							{
								log.Debug("IWSipEndpoint is still inactive\nWaits for 500ms and see if sipEndpoint is active.");
								if (i >= j && !raised)
								{
									// Generate Alert :
									var alertEvent = eventAggregator.GetEvent<AlertEvent>();
									var alertInformation = new AlertInformation(AlertSection.Public)
									{
										Id = "SIPEndpoint.EndpointApplication.WaitingSIPRegister",
										Target = "Text",
										Parameters = new object[0]
									};
									alertEvent.Publish(alertInformation);
									raised = true;
								}
								Thread.Sleep(500);
								i++;
							}
						}

						if (!mediaVoice.IsSIPCluster)
						{
							var j2 = 0;
							// Polls every 500 ms while the line stays OutOfService, logging on
							// every 20th pass (about every 10 seconds) when debug logging is on.
							while (mediaVoice.MediaState.State == Status.OutOfService)
							{
								if (log.IsDebugEnabled && j2 % 20 == 0)
								{
									log.DebugFormat("Waiting for DN {0} to leave out of service status", mediaVoice.Name);
								}
								Thread.Sleep(500);
								j2++;
							}

							log.InfoFormat("Try to Log on the voice media {0}", mediaVoice.LogSet);
							mediaVoice.LogOn();
						}
						else
						{
							log.Info("Case SIP Cluster !");
						}
					}
					else
					{
						// The failure alerts depend on the channel. Over HTTP a certificate
						// failure and a general connection failure are told apart; over the named
						// pipe only a start failure is reported.
						if (_isHttpService)
						{
							if (sipEndpoint.IsInvalidServerCetificate)
							{
								// Generate Alert :
								var alertEvent = eventAggregator.GetEvent<AlertEvent>();
								var alertInformation = new AlertError(AlertSection.Public)
								{
									Id = "SIPEndpoint.Connect.Certificate.Fail",
									Target = "Text",
									Parameters = new object[0]
								};
								alertEvent.Publish(alertInformation);

								log.Error("Workspace cannot connect to SIP Endpoint. SIP Endpoint certificate validation failed");
							}
							else
							{
								// Generate Alert :
								var alertEvent = eventAggregator.GetEvent<AlertEvent>();
								var alertInformation = new AlertError(AlertSection.Public)
								{
									Id = "SIPEndpoint.Connect.Fail",
									Target = "Text",
									Parameters = new object[0]
								};
								alertEvent.Publish(alertInformation);

								log.Error("Workspace cannot connect to SIP Endpoint");
							}
						}
						else
						{
							// Generate Alert :
							var alertEvent = eventAggregator.GetEvent<AlertEvent>();
							var alertInformation = new AlertError(AlertSection.Public)
							{
								Id = "SIPEndpoint.Start.Fail",
								Target = "Text",
								Parameters = new object[0]
							};
							alertEvent.Publish(alertInformation);

							log.Error("SIP Endpoint failed to start.");
						}
						log.Info("Log on the voice media");
						mediaVoice.LogOn();
						log.Info("Voice media logged on");
					}
				}
				catch (Exception exception)
				{
					log.ErrorFormat("Exception occurs in SIPEndpointCommunication::StartEndpoint() method. Exception is {0}", exception.ToString());
				}

				SipEndpointStartedAtLogon = true;

				// The in-progress mark is cleared only here, so until this point Update keeps the
				// endpoint even if its line has gone. key is null when computing it threw, and
				// then nothing is removed.
				lock (syncRoot)
				if (SIPEndpointOptions.Default.DisposeOnLogOff && !string.IsNullOrEmpty(key) && sipEndpointsStartInProgress.Contains(key))
				{
					sipEndpointsStartInProgress.Remove(key);
				}
			}
		}

		/// <summary>
		/// Attached before Start. It always reports a connection failure, whichever channel is in
		/// use.
		/// </summary>
		private void sipEndpoint_SIPEndpointApplicationNotStarted(object sender, EventArgs e)
		{
			// Generate Alert :
			var alertEvent = eventAggregator.GetEvent<AlertEvent>();
			var alertInformation = new AlertError(AlertSection.Public)
			{
				Id = "SIPEndpoint.Connect.Fail",
				Target = "Text",
				Parameters = new object[0]
			};
			alertEvent.Publish(alertInformation);
		}

		/// <summary>
		/// Publishes Reconnected on the HTTP channel and Restarted otherwise, both as information
		/// alerts.
		/// </summary>
		private void sipEndpoint_SIPEndpointApplicationRestarted(object sender, EventArgs e)
		{
			if (_isHttpService)
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertInformation(AlertSection.Public)
				{
					Id = "SIPEndpoint.EndpointApplication.Reconnected",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);
			}
			else
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertInformation(AlertSection.Public)
				{
					Id = "SIPEndpoint.EndpointApplication.Restarted",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);
			}
		}

		/// <summary>
		/// Attached only after a successful start. Publishes Disconnected on the HTTP channel and
		/// Ended otherwise, both as error alerts.
		/// </summary>
		private void SipEndpoint_SIPEndpointApplicationCrashed(object sender, EventArgs e)
		{
			if (_isHttpService)
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertError(AlertSection.Public)
				{
					Id = "SIPEndpoint.EndpointApplication.Disconnected",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);
			}
			else
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertError(AlertSection.Public)
				{
					Id = "SIPEndpoint.EndpointApplication.Ended",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);
			}
		}

		/// <summary>
		/// Attached before Start, so it can fire while StartEndpoint is still in its headset wait.
		/// true publishes an error alert and false an information alert.
		/// </summary>
		private void SipEndpoint_HeadsetWaitingChanged(object sender, Torravan.Desktop.Infrastructure.EventArgs<bool> e)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("SipEndpoint_HeadsetWaitingChanged");
			}

			bool isHeadsetWaiting = e.Value;
			if (isHeadsetWaiting)
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertError(AlertSection.Public)
				{
					Id = "SIPEndpoint.Headset.Waiting",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);
			}
			else
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertInformation(AlertSection.Public)
				{
					Id = "SIPEndpoint.Headset.EndWait",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);
			}
		}

		/// <summary>
		/// On plug-in, when HeadsetRepluggedSetAgentReady is set, it calls Ready on every line
		/// collected by the latest Initialize. On unplug, when HeadsetUnpluggedSetAgentNotReady is
		/// set, it sets those lines NotReady with the configured reason. It runs on whichever
		/// thread the endpoint raises the event, which is why the lines are copied through
		/// GetMediaLines.
		/// </summary>
		private void SipEndpoint_HeadsetStatusChanged(object sender, Torravan.Desktop.Infrastructure.EventArgs<bool> e)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("SipEndpoint_HeadsetStatusChanged");
			}

			bool plugged = e.Value;
			if (plugged)
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertInformation(AlertSection.Public)
				{
					Id = "SIPEndpoint.Headset.Plugged",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);

				if (SIPEndpointOptions.Default.HeadsetRepluggedSetAgentReady)
				{
					// medias is null until Initialize has run, and this check keeps GetMediaLines
					// from being reached in that state.
					if (medias != null)
					{
						foreach (IMediaVoice mediavoice in GetMediaLines())
						{
							mediavoice.Ready();
						}
					}
				}
			}
			else
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertError(AlertSection.Public)
				{
					Id = "SIPEndpoint.Headset.Unplugged",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);

				if (SIPEndpointOptions.Default.HeadsetUnpluggedSetAgentNotReady)
				{
					SetMediaVoiceNotReady(SIPEndpointOptions.Default.HeadsetUnpluggedNotReadyReason);
				}
			}
		}

		private void SipEndpoint_EndpointStatusChanged(object sender, Torravan.Desktop.Infrastructure.EventArgs<bool> e)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("SipEndpoint_EndpointStatusChanged");
			}

			bool active = e.Value;
			if (active)
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertInformation(AlertSection.Public)
				{
					Id = "SIPEndpoint.EndpointStatus.Active",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);
			}
			else
			{
				// Generate Alert :
				var alertEvent = eventAggregator.GetEvent<AlertEvent>();
				var alertInformation = new AlertError(AlertSection.Public)
				{
					Id = "SIPEndpoint.EndpointStatus.Inactive",
					Target = "Text",
					Parameters = new object[0]
				};
				alertEvent.Publish(alertInformation);
			}
		}

		/// <summary>
		/// Example: a reason name matching an action code whose code is "12" sends NotReady("12")
		/// to each collected line. An empty or unmatched reason sends a plain NotReady() with no
		/// code.
		/// </summary>
		private void SetMediaVoiceNotReady(string notReadyReason)
		{
			string reasonCode = GetReasonCode(notReadyReason);

			if (!string.IsNullOrEmpty(reasonCode) && medias != null)
			{
				foreach (IMediaVoice mediavoice in GetMediaLines())
				{
					mediavoice.NotReady(reasonCode);
				}
			}
			else
			{
				foreach (IMediaVoice mediavoice in GetMediaLines())
				{
					mediavoice.NotReady();
				}
			}
		}

		/// <summary>
		/// Single-line form of the method above: a matched reason code goes with the request,
		/// otherwise a plain NotReady is sent.
		/// </summary>
		private void SetMediaVoiceNotReady(IMediaVoice mediaVoice, string notReadyReason)
		{
			string reasonCode = GetReasonCode(notReadyReason);
			if (!string.IsNullOrEmpty(reasonCode))
			{
				mediaVoice.NotReady(reasonCode);
			}
			else
			{
				mediaVoice.NotReady();
			}
		}

		/// <summary>
		/// Looks the reason up by exact, case-sensitive name among the agent's not-ready action
		/// codes and returns that entry's code. The loop does not stop at a match, so when names
		/// repeat the last match wins. Returns empty for an empty reason or when there are no
		/// codes.
		/// </summary>
		private string GetReasonCode(string notReadyReason)
		{
			string notReadyCode = "";
			if (!string.IsNullOrEmpty(notReadyReason))
			{
				if (agent.NotReadyActionCodes != null && agent.NotReadyActionCodes.Count > 0)
				{
					foreach (CfgActionCode actionCode in agent.NotReadyActionCodes)
					{
						if (actionCode.Name == notReadyReason)
						{
							notReadyCode = actionCode.Code;
						}
					}
				}
			}
			return notReadyCode;
		}

		public void Dispose()
		{
			// Cleared first so that a later Update does nothing.
			isInitialized = false;

			if (log.IsDebugEnabled)
			{
				log.Debug("SIPEndpointCommunication Dispose()");
			}

			lock (syncRoot)
			if (startedSipEndpoints != null && startedSipEndpoints.Count > 0)
			{
				// An exception ends the loop and is logged at debug level only; the dictionary is
				// still cleared afterwards.
				try
				{
					foreach (SIPEndpoint sipEndpoint in startedSipEndpoints.Values)
					{
						if (sipEndpoint != null)
						{
							sipEndpoint.Dispose();
						}
					}
				}
				catch (Exception exception)
				{
					log.Debug("An error happens while trying to dispose SipEndpoint. Error is " + exception.Message);
				}
				startedSipEndpoints.Clear();
			}
		}

		#region ISIPEndpointCommunication members

		/// <summary>
		/// Finds the endpoint for the interaction's line by rebuilding its DN@URI key, and passes
		/// the interaction to that endpoint through UpdateInteractionVoice before returning it.
		/// Returns null for a null interaction, for media that is not voice, for a line without a
		/// DN or URI, or when no endpoint is stored under the key.
		/// </summary>
		public SIPEndpoint FindSIPEndpoint(IInteractionVoice interaction)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("FindSIPEndpoint()");
			}

			if (interaction == null || startedSipEndpoints == null)
			{
				return null;
			}

			var media = interaction.Media as IMediaVoice;
			string key = GetSIPEndpointKey(media);
			if (!string.IsNullOrEmpty(key))
			{
				log.DebugFormat("SIP Endpoint Key to be looked for: {0}", key);
				lock (syncRoot)
				if (startedSipEndpoints.ContainsKey(key))
				{
					SIPEndpoint sipEndpointStarted = startedSipEndpoints[key];
					sipEndpointStarted.UpdateInteractionVoice(interaction);
					return sipEndpointStarted;
				}
			}
			return null;
		}

		/// <summary>
		/// Works on a deduplicated list taken under the lock, so a DR endpoint is asked once and
		/// the calls run outside the lock. Returns true at the first endpoint that reports
		/// remaining calls.
		/// </summary>
		public bool RemainingSEPActiveCalls(bool ringing)
		{
			List<ISIPEndpoint> endpoints;
			lock (syncRoot) endpoints = GetSipEndpoints(startedSipEndpoints);
			foreach (SIPEndpoint endpoint in endpoints)
			{
				if (endpoint.HasRemainingSEPActiveCalls(ringing))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same snapshot as RemainingSEPActiveCalls, so each distinct endpoint is cleared
		/// once.
		/// </summary>
		public void ClearRemainingSEPActiveCalls()
		{
			List<ISIPEndpoint> endpoints;
			lock (syncRoot) endpoints = GetSipEndpoints(startedSipEndpoints);
			foreach (SIPEndpoint endpoint in endpoints)
			{
				endpoint.ClearRemainingSEPActiveCalls();
			}
		}

		/// <summary>
		/// Builds the same DN@URI key used when endpoints are stored, resolving the URI again
		/// through GetSIPServerUri. Returns empty when the media is null or either part is missing.
		/// An empty key matches nothing, because every stored key contains "@".
		/// </summary>
		private string GetSIPEndpointKey(IMediaVoice mediaVoice)
		{
			if (mediaVoice != null)
			{
				string sipDn = "";
				if (mediaVoice.ConfDN != null)
				{
					sipDn = mediaVoice.ConfDN.Number;
				}
				string sipserverURI = GetSIPServerUri(mediaVoice);

				if (!string.IsNullOrEmpty(sipDn) && !string.IsNullOrEmpty(sipserverURI))
				{
					return string.Format("{0}@{1}", sipDn, sipserverURI);
				}
			}
			return "";
		}

		/// <summary>
		/// Returns every key whose value is the same instance as endpoint. The interface cast makes
		/// == a reference comparison, so both keys of a shared DR endpoint are found. Callers hold
		/// syncRoot while this enumerates the dictionary.
		/// </summary>
		private List<string> GetSIPEndpointKeys(ISIPEndpoint endpoint, IDictionary<string, SIPEndpoint> sipendpoints)
		{
			List<string> keys = new List<string>();
			foreach (string key in sipendpoints.Keys)
			{
				if ((ISIPEndpoint)(sipendpoints[key]) == endpoint)
				{
					keys.Add(key);
				}
			}
			return keys;
		}


		/// <summary>
		/// The lines Initialize collected, copied under the lock so that the headset handlers loop
		/// over them while Initialize may rebuild them. Throws, as before, when Initialize never ran.
		/// </summary>
		private List<IMediaVoice> GetMediaLines()
		{
			lock (syncRoot)
				return new List<IMediaVoice>(medias.Keys);
		}

		/// <summary>
		/// Returns the stored endpoints in dictionary order with repeats removed, so an endpoint
		/// stored under two keys appears only once.
		/// </summary>
		private static List<ISIPEndpoint> GetSipEndpoints(IDictionary<string, SIPEndpoint> sipendpoints)
		{
			List<ISIPEndpoint> values = new List<ISIPEndpoint>();
			foreach (ISIPEndpoint item in sipendpoints.Values)
			{
				if (!values.Contains(item))
				{
					values.Add(item);
				}
			}
			return values;
		}
		#endregion
	}
}
