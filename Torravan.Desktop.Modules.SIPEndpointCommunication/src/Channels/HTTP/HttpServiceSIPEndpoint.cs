/*
 * Implements the SIP endpoint service contract over HTTP through an injected REST client. Each
 * member builds an optional JSON body, sends a GET or POST to a fixed path, and reads one named
 * field out of the parsed response. Initialize(IHttpRestClient) must run first, because every
 * request-sending member throws while the client is null. The public ServiceAvailable flag gates
 * the device members: ungated calls such as Ping, DnSIP or the option getters set it to true once
 * their request returns, and gated calls skip the request and return a default until it is true.
 * Dictionaries travel in both directions as a list of objects with Key and Value properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels;
using SIPEndpointSDKApplication;
using Torravan.Platform.Commons.Logging;

using System.Web.Script.Serialization;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
	public class HttpServiceSIPEndpoint : IXServiceSIPEndpoint
	{
		private ILogger _logger;
		/// <summary>
		/// Set only by Initialize(IHttpRestClient). Its Host and Port address every request, and
		/// while it is null every request-sending member throws from the guard helpers.
		/// </summary>
		private IHttpRestClient _httpClient;
		private IUnityContainer _container;

		/// <summary>
		/// One serializer instance builds every request body; responses come back already parsed
		/// into IHttpResponse.Result.
		/// </summary>
		private JavaScriptSerializer _jsonSerializer;

		public HttpServiceSIPEndpoint(IUnityContainer container, ILogger logger) 
		{
			_logger = logger.CreateChildLogger("HttpServiceSIPEndpoint"); 
			if (_logger.IsDebugEnabled) {
				_logger.Debug("HttpServiceSIPEndpoint()");
			}

			_container = container;

			_jsonSerializer = new JavaScriptSerializer();
		}

		/// <summary>
		/// Guard at the start of each non-streaming member. It throws when no client has been
		/// supplied. Otherwise it returns true when check is false, and returns ServiceAvailable
		/// when check is true, so gated members skip their request until some ungated call has
		/// returned.
		/// </summary>
		private bool CheckAvailableService(String service, bool check)
		{
			_logger.DebugFormat("CheckAvailableService() -- service: {0} -- {1}", service, ServiceAvailable);

			if (_httpClient==null) {
				throw new Exception(string.Format("CheckAvailableService() -- Http Service[{0}] -- Http Service Is NULL", service));
			}

			if (!check) return true;

			return ServiceAvailable;
		}

		/// <summary>
		/// Streaming guard: the same null-client throw, but the result is always ServiceAvailable,
		/// so Stream and Result send nothing until an earlier call has set the flag.
		/// </summary>
		private bool CheckAvailableStreamingService(String service)
		{
			_logger.DebugFormat("CheckAvailableStreamingService() -- service: {0}", service);

			if (_httpClient==null) {
				throw new Exception(string.Format("CheckAvailableService() -- Http Service[{0}] -- Http Service Is NULL", service));
			}

			return ServiceAvailable;
		}

		/// <summary>
		/// Sends one request, where method is the HTTP verb, service the path and content the body
		/// text. reqMethod is passed through unchanged, and every caller here gives an empty string
		/// for it.
		/// </summary>
		private IHttpResponse RequestHTTPService(String method, String service, String reqMethod, String content) 
		{
			// A request object is resolved from the container for each call and filled with the
			// client's host and port.
			IHttpRequest httpRequest = _container.Resolve<IHttpRequest>();
			httpRequest.Initialize(_httpClient.Host, _httpClient.Port, method, service, reqMethod, content);

			return _httpClient.Request(httpRequest);
		}

		/// <summary>
		/// Wraps a scalar as a one-field object, so 75 becomes {"value":75}; the volume and
		/// ping-period setters send this body shape.
		/// </summary>
		private String ToJson(Int32 val)
		{
			String json = String.Empty;
			Dictionary<String, Object> content = new Dictionary<String, Object>();
			content.Add("value", val);
			
			json = _jsonSerializer.Serialize(content);
			
			return json;
		}

		/// <summary>
		/// The entries are copied into an ArrayList of KeyValuePair, which the serializer writes as
		/// objects with Key and Value properties: {a:"1"} becomes
		/// {"value":[{"Key":"a","Value":"1"}]}. A null dictionary gives {"value":null}.
		/// </summary>
		private String ToJson(Dictionary<String, String> content)
		{
			String json = String.Empty;
			Dictionary<String, Object> jsonDictionary = new Dictionary<String, Object>();

			ArrayList jsonArrayList = content!=null?
				new ArrayList(content): null;
			jsonDictionary.Add("value", jsonArrayList);

			json = _jsonSerializer.Serialize(jsonDictionary);
			
			return json;
		}

		/// <summary>
		/// Same Key/Value list encoding for object-valued dictionaries; each value is serialized by
		/// the same serializer.
		/// </summary>
		private String ToJson(Dictionary<String, Object> content)
		{
			String json = String.Empty;
			Dictionary<String, Object> jsonDictionary = new Dictionary<String, Object>();

			ArrayList jsonArrayList = content!=null?
				new ArrayList(content): null;
			jsonDictionary.Add("value", jsonArrayList);

			json = _jsonSerializer.Serialize(jsonDictionary);
			
			return json;
		}

		/// <summary>
		/// A null response, a null Result or a missing key gives an empty string, while a present
		/// value that is not a string gives null.
		/// </summary>
		private String ResultToString(IHttpResponse response, String key)
		{
			String result = "";
			if (response!=null &&
				response.Result!=null &&
				response.Result.ContainsKey(key)) {
				result = response.Result[key] as String;
			}
			return result;
		}

		/// <summary>
		/// Returns 0 when the response, its Result or the key is missing.
		/// </summary>
		private Int32 ResultToInt(IHttpResponse response, String key)
		{
			Int32 result = 0;
			if (response!=null &&
				response.Result!=null &&
				response.Result.ContainsKey(key)) {
				// The value is unboxed directly, so it must be a boxed Int32; a null or any other
				// numeric type makes the cast throw.
				result = (Int32)response.Result[key];
			}
			return result;
		}

		/// <summary>
		/// Returns false when the field is absent; a present value must be a boxed Boolean or the
		/// cast throws.
		/// </summary>
		private Boolean ResultToBool(IHttpResponse response, String key)
		{
			Boolean result = false;
			if (response!=null &&
				response.Result!=null &&
				response.Result.ContainsKey(key)) {
				result = (Boolean)response.Result[key];
			}
			return result;
		}

		/// <summary>
		/// Reverses the Key/Value list encoding: [{"Key":"a","Value":1},{"Key":"b","Value":2}]
		/// yields {a:1, b:2}. Returns null when the field is missing or is not an array; array
		/// items that are not objects are skipped.
		/// </summary>
		private Dictionary<String, Object> ResultToDictionaryObject(IHttpResponse response, String key)
		{
			Dictionary<String, Object> result = null;
			if (response!=null &&
					response.Result!=null &&
					response.Result.ContainsKey(key)) {
				ArrayList jsonArrayList = response.Result[key] as ArrayList;
				if (jsonArrayList!=null) {
					result = new Dictionary<String, Object>();
					for (int i=0;i<jsonArrayList.Count;i++) {
						Object part = jsonArrayList[i];
						Dictionary<String, Object> jsonDictionaryPair = part as Dictionary<String, Object>;
						if (jsonDictionaryPair!=null) {
							// An item without a Key or Value property throws KeyNotFoundException.
							// A repeated key makes Add throw, and so does a Key that is not a
							// string, because it turns into null.
							String jsonDictionaryKey = jsonDictionaryPair["Key"] as String;
							Object jsonDictionaryValue = jsonDictionaryPair["Value"];
							result.Add(jsonDictionaryKey, jsonDictionaryValue);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same decoding as ResultToDictionaryObject, but each Value is cast to Boolean, so a
		/// non-Boolean value throws.
		/// </summary>
		private Dictionary<String, Boolean> ResultToDictionaryBool(IHttpResponse response, String key)
		{
			Dictionary<String, Boolean> result = null;
			if (response!=null &&
					response.Result!=null &&
					response.Result.ContainsKey(key)) {
				ArrayList jsonArrayList = response.Result[key] as ArrayList;
				if (jsonArrayList!=null) {
					result = new Dictionary<String, Boolean>();
					for (int i=0;i<jsonArrayList.Count;i++) {
						Object part = jsonArrayList[i];
						Dictionary<String, Object> jsonDictionaryPair = part as Dictionary<String, Object>;
						if (jsonDictionaryPair!=null) {
							String jsonDictionaryKey = jsonDictionaryPair["Key"] as String;
							Boolean jsonDictionaryValue =  (Boolean)jsonDictionaryPair["Value"];
							result.Add(jsonDictionaryKey, jsonDictionaryValue);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same decoding with String values; the cast accepts null but throws for a value of any
		/// other type.
		/// </summary>
		private Dictionary<String, String> ResultToDictionaryString(IHttpResponse response, String key)
		{
			Dictionary<String, String> result = null;
			if (response!=null &&
					response.Result!=null &&
					response.Result.ContainsKey(key)) {
				ArrayList jsonArrayList = response.Result[key] as ArrayList;
				if (jsonArrayList!=null) {
					result = new Dictionary<String, String>();
					for (int i=0;i<jsonArrayList.Count;i++) {
						Object part = jsonArrayList[i];
						Dictionary<String, Object> jsonDictionaryPair = part as Dictionary<String, Object>;
						if (jsonDictionaryPair!=null) {
							String jsonDictionaryKey = jsonDictionaryPair["Key"] as String;
							String jsonDictionaryValue =  (String)jsonDictionaryPair["Value"];
							result.Add(jsonDictionaryKey, jsonDictionaryValue);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Expects an object with Operation, Id, Parameter, Parameters and FileContent keys; a
		/// missing key throws from the indexer. Returns null when the field is absent or is not an
		/// object.
		/// </summary>
		private OperationContent ResultToOperationContent(IHttpResponse response, String key)
		{
			OperationContent result = null;
			if (response!=null &&
				response.Result!=null &&
				response.Result.ContainsKey(key)) {
				Dictionary<String, Object> oc = response.Result[key] as Dictionary<String, Object>;
				if (oc!=null) {
					result = new OperationContent();
					result.Operation = oc["Operation"] as String;

					result.Id = oc["Id"] as String;
					result.Parameter = oc["Parameter"] as String;
						
					// Parameters arrives in the Key/Value list form that OperationContent4Json
					// produces and is turned back into a dictionary; when it is not an array,
					// Parameters is not assigned here.
					ArrayList jsonArrayList = oc["Parameters"] as ArrayList;
					if (jsonArrayList!=null) {
						Dictionary<String, Object> jsonDictionary = new Dictionary<String, Object>();
						try {
							for (int i=0;i<jsonArrayList.Count;i++) {
								Object part = jsonArrayList[i];
								Dictionary<String, Object> jsonDictionaryPair = part as Dictionary<String, Object>;
								if (jsonDictionaryPair!=null) {
									String jsonDictionaryKey = jsonDictionaryPair["Key"] as String;
									Object jsonDictionaryValue = jsonDictionaryPair["Value"];
									jsonDictionary.Add(jsonDictionaryKey, jsonDictionaryValue);
								}
							}
							result.Parameters = jsonDictionary;
						} catch (Exception) {
						}
					}
						
					Object fileContent = oc["FileContent"];
				}
			}
			return result;
		}

		#region IXServiceSIPEndpoint Members

		public void Initialize(IServiceSIPEndpoint service)
		{
			if (_logger.IsDebugEnabled) {
				_logger.Debug("Initialize(IServiceSIPEndpoint service)");
			}
		}

		/// <summary>
		/// Must run before any request-sending member. Calling it again replaces the client used by
		/// later requests.
		/// </summary>
		public void Initialize(IHttpRestClient client)
		{
			if (_logger.IsDebugEnabled) {
				_logger.Debug("Initialize(IHttpRestClient client)");
            }
            _httpClient = client;
		}

		public SIPEndpointSDKApplication.IServiceSIPEndpointStreaming NamedPipeStreamer
		{
            set {}
		}

		#endregion

		#region IServiceSIPEndpoint Members

		/// <summary>
		/// Starts false. Ungated members set it after their request returns, and the guards read
		/// it; because the setter is public, outside code can also set or clear it.
		/// </summary>
		public Boolean ServiceAvailable { get; set; }

		/// <summary>
		/// Ungated probe: it runs even while ServiceAvailable is false. If the request returns
		/// without throwing, it sets the flag, so the gated members start sending requests.
		/// </summary>
		public Dictionary<String, Boolean> Ping()
		{
			CheckAvailableService("Ping()", false);

			IHttpResponse response = RequestHTTPService("GET", "/Ping", "", "");
			Dictionary<String, Boolean> result = ResultToDictionaryBool(response, "PingResult");

			// Not reached if the request throws, so a failed probe leaves the flag as it was.
			ServiceAvailable = true;

			return result;
		}

		/// <summary>
		/// Both arrays go in one body: uris {"u1"} and dns {"100","101"} give
		/// {"addresses":["u1"],"users":["100","101"]}. A null array makes the ArrayList constructor
		/// throw before any request is sent.
		/// </summary>
		public void Start(String[] sipServerUri, String[] sipDN)
		{
			if (!CheckAvailableService("Start()", true)) return; 

			ArrayList sipServerUriList = new ArrayList(sipServerUri);
			ArrayList sipDNList = new ArrayList(sipDN);

			Dictionary<String, Object> content = new Dictionary<String, Object>();
			content.Add("addresses", sipServerUriList);
			content.Add("users", sipDNList);

			String json = _jsonSerializer.Serialize(content);
			IHttpResponse response = RequestHTTPService("POST", "/RegisterDn", "", json);

			Boolean result = ResultToBool(response, "RegisterDnResult");
		}

		public void Stop()
		{
			if (!CheckAvailableService("Stop()", true)) return; 

			IHttpResponse response = RequestHTTPService("POST", "/UnregisterDn", "", "");
			Boolean result = ResultToBool(response, "UnregisterDnResult");
		}

		/// <summary>
		/// Gated like the device members: while ServiceAvailable is false, no Dispose request is
		/// sent.
		/// </summary>
		public void Dispose()
		{
			if (!CheckAvailableService("Dispose()", true)) return; 

			RequestHTTPService("POST", "/Dispose", "", "");
		}

		public bool MuteMicrophone()
		{
			if (!CheckAvailableService("MuteMicrophone()", true)) return false; 
			
			IHttpResponse response = RequestHTTPService("POST", "/MuteMicrophone", "", "");
			Boolean result = ResultToBool(response, "MuteMicrophoneResult");

			return result;
		}

		public bool UnmuteMicrophone()
		{
			if (!CheckAvailableService("UnmuteMicrophone()", true)) return false; 
			
			IHttpResponse response = RequestHTTPService("POST", "/UnmuteMicrophone", "", "");
			Boolean result = ResultToBool(response, "UnmuteMicrophoneResult");

			return result;
		}

		public bool MuteSpeaker()
		{
			if (!CheckAvailableService("MuteSpeaker()", true)) return false; 
			
			IHttpResponse response = RequestHTTPService("POST", "/MuteSpeaker", "", "");
			Boolean result = ResultToBool(response, "MuteSpeakerResult");
			
			return result;
		}

		public bool UnmuteSpeaker()
		{
			if (!CheckAvailableService("UnmuteSpeaker()", true)) return false; 

			IHttpResponse response = RequestHTTPService("POST", "/UnmuteSpeaker", "", "");
			Boolean result = ResultToBool(response, "UnmuteSpeakerResult");

			return result;
		}

		/// <summary>
		/// Pattern shared by the ungated getters below: check only for a client, GET the value,
		/// then set ServiceAvailable, so reading any of them can open the gate for the gated
		/// members.
		/// </summary>
		public string DnSIP
		{
			get 
			{
				CheckAvailableService("DnSIP get", false); 

				IHttpResponse response = RequestHTTPService("GET", "/GetDnSIP", "", "");
				String result = ResultToString(response, "get_DnSIPResult");

				ServiceAvailable = true;

				return result;  
			}
		}

		public string ServerSIP
		{
			get 
			{
				CheckAvailableService("ServerSIP get", false); 

				IHttpResponse response = RequestHTTPService("GET", "/GetServerSIP", "", "");
				String result = ResultToString(response, "get_ServerSIPResult");

				ServiceAvailable = true;

				return result; 
			}
		}

		public Dictionary<string, string> Options
		{
			get 
			{ 
				CheckAvailableService("Options get", false);

				IHttpResponse response = RequestHTTPService("GET", "/GetOptions", "", "");
				Dictionary<String, String> result = ResultToDictionaryString(response, "get_OptionsResult");

				ServiceAvailable = true;

				return result;
			}
			// Setters send the value in the body that ToJson builds, ignore the response, and mark
			// the service available once the request returns.
			set 
			{
				CheckAvailableService("Options set", false);

				String json = ToJson(value);
				RequestHTTPService("POST", "/SetOptions", "", json);

				ServiceAvailable = true;
			}
		}

		public int PingPeriod
		{
			get 
			{
				CheckAvailableService("PingPeriod get", false);

				IHttpResponse response = RequestHTTPService("GET", "/GetPingPeriod", "", "");
				Int32 result = ResultToInt(response, "get_PingPeriodResult");

				ServiceAvailable = true;

				return result; 
			}
			set 
			{
				CheckAvailableService("PingPeriod set", false);

				String json = ToJson(value);
				RequestHTTPService("POST", "/SetPingPeriod", "", json);

				ServiceAvailable = true;
			}
		}

		public string VersionNumber
		{
			get 
			{ 
				CheckAvailableService("VersionNumber get", false);

				IHttpResponse response = RequestHTTPService("GET", "/GetVersionNumber", "", "");
				String result = ResultToString(response, "get_VersionNumberResult");

				ServiceAvailable = true;

				return result;
			}
		}

		public Dictionary<string, object> SIPEndpointParameters
		{
			get 
			{
				CheckAvailableService("SIPEndpointParameters get", false);

				IHttpResponse response = RequestHTTPService("GET", "/GetSIPEndpointParameters", "", "");
				Dictionary<String, Object> result = ResultToDictionaryObject(response, "get_SIPEndpointParametersResult");

				ServiceAvailable = true;

				return result; 
			}
			set 
			{
				CheckAvailableService("SIPEndpointParameters set", false);

				String json = ToJson(value);
				RequestHTTPService("POST", "/SetSIPEndpointParameters", "", json);

				ServiceAvailable = true;
			}
		}

		/// <summary>
		/// Gated getters return false, 0 or an empty string without a request until
		/// ServiceAvailable is true, and they never change the flag themselves.
		/// </summary>
		public bool IsHeadsetAvailable
		{
			get 
			{
				if (!CheckAvailableService("IsHeadsetAvailable get", true)) return false;

				IHttpResponse response = RequestHTTPService("GET", "/GetIsHeadsetAvailable", "", "");
				Boolean result = ResultToBool(response, "get_IsHeadsetAvailableResult");

				return result; 
			}
		}

		public bool IsMicrophoneMuted
		{
			get 
			{ 
				if (!CheckAvailableService("IsMicrophoneMuted get", true)) return false;

				IHttpResponse response = RequestHTTPService("GET", "/GetIsMicrophoneMuted", "", "");
				Boolean result = ResultToBool(response, "get_IsMicrophoneMutedResult");

				return result; 
			}
		}

		public Int32 SpeakerVolume
		{
			get 
			{ 
				if (!CheckAvailableService("SpeakerVolume get", true)) return 0;

				IHttpResponse response = RequestHTTPService("GET", "/GetSpeakerVolume", "", "");
				Int32 result = ResultToInt(response, "get_SpeakerVolumeResult");

				return result; 
			}
			set 
			{
				if (!CheckAvailableService("SpeakerVolume set", true)) return;

				// The body is {"value":n}, so 50 becomes {"value":50}; the value is sent as given,
				// with no range check here.
				String json = ToJson(value);
				RequestHTTPService("POST", "/SetSpeakerVolume", "", json);
			}
		}

		public Int32 MicrophoneVolume
		{
			get 
			{ 
				if (!CheckAvailableService("MicrophoneVolume get", true)) return 0;

				IHttpResponse response = RequestHTTPService("GET", "/GetMicrophoneVolume", "", "");
				Int32 result = ResultToInt(response, "get_MicrophoneVolumeResult");

				return result; 
			}
			set 
			{
				if (!CheckAvailableService("MicrophoneVolume set", true)) return;

				String json = ToJson(value);
				RequestHTTPService("POST", "/SetMicrophoneVolume", "", json);
			}
		}

		public bool IsSpeakerMuted
		{
			get 
			{ 
				if (!CheckAvailableService("IsSpeakerMuted get", true)) return false;

				IHttpResponse response = RequestHTTPService("GET", "/GetIsSpeakerMuted", "", "");
				Boolean result = ResultToBool(response, "get_IsSpeakerMutedResult");

				return result; 
			}
		}

		/// <summary>
		/// Ungated here, so reading the active-call count also sets ServiceAvailable.
		/// </summary>
		public Int32 NbActiveCalls
		{
			get 
			{ 
				CheckAvailableService("NbActiveCalls get", false);

				IHttpResponse response = RequestHTTPService("GET", "/GetNbActiveCalls", "", "");
				Int32 result = ResultToInt(response, "get_NbActiveCallsResult");

				ServiceAvailable = true;

				return result; 
			}
		}

		public bool IsEndpointActive
		{
			get 
			{ 
				CheckAvailableService("IsEndpointActive get", false);

				IHttpResponse response = RequestHTTPService("GET", "/GetIsEndpointActive", "", "");
				Boolean result = ResultToBool(response, "get_IsEndpointActiveResult");

				ServiceAvailable = true;

				return result; 
			}
		}

		public string SpeakerName
		{
			get 
			{ 
				if (!CheckAvailableService("SpeakerName get", true)) return String.Empty;

				IHttpResponse response = RequestHTTPService("GET", "/GetSpeakerName", "", "");
				String result = ResultToString(response, "get_SpeakerNameResult");

				return result; 
			}
		}

		public string MicrophoneName
		{
			get 
			{ 
				if (!CheckAvailableService("MicrophoneName get", true)) return String.Empty;

				IHttpResponse response = RequestHTTPService("GET", "/GetMicrophoneName", "", "");
				String result = ResultToString(response, "get_MicrophoneNameResult");

				return result; 
			}
		}

		#endregion

		#region IServiceSIPEndpointStreaming Members

		/// <summary>
		/// Posts the operation under an "operation" field, converted by OperationContent4Json so
		/// its Parameters keep the Key/Value list shape. ServiceAvailable must already be true, and
		/// the flag is set again after the request.
		/// </summary>
		public Boolean Stream(OperationContent operation)
		{
			if (!CheckAvailableStreamingService("Stream(OperationContent operation)")) return false;

			Dictionary<String, Object> content = new Dictionary<String, Object>();
			OperationContent4Json oc = new OperationContent4Json(operation);
			content.Add("operation", oc);

			String json = _jsonSerializer.Serialize(content);
			IHttpResponse response = RequestHTTPService("POST", "/Stream", "", json);
			Boolean result = ResultToBool(response, "StreamResult");

			ServiceAvailable = true;

			return result;
		}

		/// <summary>
		/// Rebuilt from the get_ResultResult object. Gated on ServiceAvailable, and it leaves the
		/// flag unchanged.
		/// </summary>
		public OperationContent Result
		{
			get 
			{ 
				if (!CheckAvailableStreamingService("Result get")) return null;

				IHttpResponse response = RequestHTTPService("GET", "/GetResult", "", "");
				OperationContent result = ResultToOperationContent(response, "get_ResultResult");

				return result; 
			}
			set 
			{
				if (!CheckAvailableStreamingService("Result set")) return;

				Dictionary<String, Object> content = new Dictionary<String, Object>();
				OperationContent4Json oc = new OperationContent4Json(value);
				// Here the converted operation goes under "value", not under "operation" as in
				// Stream.
				content.Add("value", oc);

				String json = _jsonSerializer.Serialize(content);
				RequestHTTPService("POST", "/SetResult", "", json);
			}
		}

		#endregion
	}
}
