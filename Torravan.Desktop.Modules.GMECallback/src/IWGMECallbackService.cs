/*
 * Connects the agent desktop to callback traffic in three ways. StartCallback registers
 * EventHandlerTServerReceived on the voice channel's raw subscriber. Matching T-Server UserEvents
 * then either open a preview toaster (invitations) or attach disposition data to the voice
 * interaction whose callback session id was recorded when that interaction was created. The
 * interaction manager's created and closed events keep that session-id map up to date, and the
 * created event also sets each new interaction's reschedule and new-callback flags from its type
 * and task options. ScheduleGMSCallback validates a parameter dictionary, builds a JSON body by
 * hand, POSTs it to the GMS callback service and reports the outcome through AlertEvent toasts or
 * warnings.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Windows;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Toaster;

using Torravan.Desktop.Modules.GMECallback.Model.CallbackType;
using Torravan.Desktop.Modules.GMECallback.Model.Interactions;
using Torravan.Desktop.Modules.GMECallback.Windows;

using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.GMECallback
{
	/// <summary>
	/// Service handling callback invitations, dispositions and callback scheduling
	/// </summary>
	public class IWGMECallbackService : IIWGMECallbackService
	{
		#region Private Vars

        /// <summary>
        /// EventHandlerTServerReceived examines only T-Server messages whose Id equals this value;
        /// every other message is logged and ignored.
        /// </summary>
        private const int eventUserEventId = 96;
        /// <summary>
        /// Used for both the invitation and the disposition timeout when the UserEvent extensions
        /// carry no timeout key; it is passed on as is to the toaster or to the disposition
        /// UserData.
        /// </summary>
        private const int defaultTimeout = 30;
		/// <summary>
		/// A UserEvent is processed only when its 'source' extension equals this value.
		/// </summary>
		private const string source = "ORS";
		/// <summary>
		/// Extension keys read from the UserEvent: 'source' and 'event' are required for
		/// processing, while 'session' is optional and becomes the callback session id, which stays
		/// null when the key is absent.
		/// </summary>
		private const string eventExtensionSourceKey = "source";
		private const string eventExtensionEventKey = "event";
		private const string eventExtensionSessionKey = "session";
		/// <summary>
		/// UserData keys: display-data and response-options must both be present for the event to
		/// be processed, while config is fetched without being checked first.
		/// </summary>
		private const string eventUserDisplayDataKey = "display-data";
		private const string eventUserResponseOptionsKey = "response-options";
		private const string eventUserConfigKey = "config";
		/// <summary>
		/// Values of the 'event' extension that select the toaster path or the disposition path;
		/// any other value is logged and ignored.
		/// </summary>
		private const string eventCallbackInvitationEventName = "CallbackInvitationEvent";
		private const string eventCallbackDispositionEventName = "CallbackDispositionEvent";
		/// <summary>
		/// Optional extension keys whose text is read with Int16.Parse, so the value must be a
		/// whole number in the Int16 range.
		/// </summary>
		private const string eventExtensionInvitationTimeoutKey = "invitation-timeout";
		private const string eventExtensionDispositionTimeoutKey = "disposition-timeout";

		// For ScheduleGMSCallback
    	private string customerNumberKey = "_customer_number";
		/// <summary>
		/// JSON property names written into the GMS request body: the customer number and desired
		/// time are always sent, the others only when a non-empty value is found.
		/// </summary>
		private string desiredTimeKey = "_desired_time";
    	private string instructionsIWCallbackKey = "IW_GMECallbackInstructions";
    	/// <summary>
    	/// These two names serve both as lookup keys in the caller's parameters and as JSON
    	/// property names, so each value keeps the same name from input to request.
    	/// </summary>
    	private string contactIdIWKey = "ContactId";
    	private string parentIdIWKey = "IW_ParentInteractionsUCS";

        /// <summary>
        /// Used only to resolve IInteractionGMECallbackPreview when an invitation toaster is shown.
        /// </summary>
        private readonly IUnityContainer container;
		private readonly ILogger log;

        #endregion

		#region Constructor/Destructor

		/// <summary>
		/// Subscribes to the interaction created and closed events at once, so interaction flags
		/// are set from construction onward, independently of StartCallback; the T-Server handler
		/// is attached only later, by StartCallback.
		/// </summary>
		public IWGMECallbackService(IUnityContainer container, ILogger logger,  IAgent  agent, 
			IViewManager viewManager, IInteractionManager interactionManager, IEventAggregator eventAggregator)
		{
			log = logger.CreateChildLogger("IWGMECallbackService");
			log.Debug("IWGMECallbackService()");

			this.container = container;
       		this.agent = agent;
       		this.viewManager = viewManager;
			this.interactionManager = interactionManager;
			this.eventAggregator = eventAggregator;

			interactionManager.InteractionCreated += interactionManager_InteractionCreated;
			interactionManager.InteractionClosed += interactionManager_InteractionClosed;
			
			// The field declaration leaves the map null, so it is created here before any created
			// event can write into it.
			if(InteractionsForGMECallbackSession == null)
			{
				InteractionsForGMECallbackSession = new Dictionary<string, IInteraction>();
			}
		}

		#endregion

		#region Interface Implementation

        // interaction manager to keep track ob all interactions
        readonly IInteractionManager interactionManager;

        // eventAggregator to publish alert events
        readonly IEventAggregator eventAggregator;

		// to manage access to containing informtions about interactions with callback information
		private Dictionary<string, IInteraction> InteractionsForGMECallbackSession = null;
        

        private readonly IAgent agent;
        private readonly IViewManager viewManager;

        /// <summary>
        /// Records whether EventHandlerTServerReceived is currently registered; StartCallback and
        /// StopCallback check it, so the handler is not registered twice and is not unregistered
        /// without a prior registration.
        /// </summary>
        private bool startedAtLogon = false;
        public bool StartedAtLogon
        {
            get{ return startedAtLogon; }
            private set { startedAtLogon = value; }
        }

		/// <summary>
		/// Initializes the service
		/// </summary>
		public void Initialize()
		{
			log.Debug("[.GMECallback.] Initialize");
			
			try 
			{
                // Resets the registration flag without touching the raw subscriber; only
                // StopCallback unregisters the handler.
                StartedAtLogon = false;

				if(InteractionsForGMECallbackSession == null)
				{
					InteractionsForGMECallbackSession = new Dictionary<string, IInteraction>();
				}
			} 
			catch (Exception e) 
			{
				log.Error("Exception while initializing service.", e);
			}
		}

		/// <summary>
		/// Release service
		/// </summary>
		public void Release()
		{
			log.Debug("[.GMECallback.] Release");

			// Detaches the handlers attached in the constructor, then drops the session map; a
			// disposition event that arrives afterwards finds a null map and is only logged.
			interactionManager.InteractionCreated -= interactionManager_InteractionCreated;
			interactionManager.InteractionClosed -= interactionManager_InteractionClosed;

			if(InteractionsForGMECallbackSession!=null)
			{
				InteractionsForGMECallbackSession.Clear();
				InteractionsForGMECallbackSession = null;
			}
		}


        /// <summary>
        /// Registers the T-Server handler at most once. The call is skipped when the handler is
        /// already registered or when the voice media, its channel or its raw subscriber is
        /// missing. The result is true on every path, so StartedAtLogon, not the return value,
        /// tells whether registration happened.
        /// </summary>
        public bool StartCallback(IMediaVoice mediaVoice)
        {
			log.Debug("[.GMECallback.] StartCallback... Setting up connection to T-Server");

        	if (! StartedAtLogon && mediaVoice != null && mediaVoice.Channel != null && 
						mediaVoice.Channel.RawSubscriber != null)
			{
				log.Debug("[.GMECallback.] StartCallback...  mediaVoice is not null ");
				mediaVoice.Channel.RawSubscriber.Register(new Action<IMessage>(EventHandlerTServerReceived));
				StartedAtLogon = true;
			}
			else
			{
				log.Error("T-Server connection cannot be set up: no Media Voice DN has been set");
			}
			
        	return true;
        }

		/// <summary>
		/// Mirror of StartCallback: unregisters only when the handler is registered and the same
		/// chain of voice objects is present, then clears StartedAtLogon; it also returns true on
		/// every path.
		/// </summary>
		public bool StopCallback(IMediaVoice mediaVoice)
		{
			log.Debug("[.GMECallback.] StopCallback... Remove connection to T-Server");

			if (StartedAtLogon && mediaVoice != null && mediaVoice.Channel != null && 
						mediaVoice.Channel.RawSubscriber != null)
			{
				log.Debug("[.GMECallback.] StopCallback... mediaVoice is not null ");
				// A new delegate is built for the same method on the same instance; .NET delegate
				// equality compares target and method, so it compares equal to the delegate passed
				// to Register.
				mediaVoice.Channel.RawSubscriber.Unregister(new Action<IMessage>(EventHandlerTServerReceived));
				StartedAtLogon = false;
			}
			else
			{
				log.Error("T-Server connection cannot be removed: no Media Voice DN has been set");
			}

            // The interaction events stay subscribed, so a later log-on tracks callbacks again.

        	return true;
        }

        #region internal methods

        /// <summary>
        /// Format and send information event to display in toast of the calllback toaster
        /// </summary>
		/// <remarks>
		/// If desiredTime is empty, an immediate callback has been added;
		/// otherwise the callback has been added for the date and hour of desiredTime.
		/// </remarks>
        private void SendInformationEventToDisplayInToast(string phoneNumber, string desiredTime ){

            if( desiredTime == "" ){
                //Immediate Callback added successfully
                var evt = eventAggregator.GetEvent<AlertEvent>();
                // Success toasts go to AlertSection.Public, while failures from
                // SendScheduleFailedAlertEvent go to the section supplied by the caller.
                var info = new AlertInformation(AlertSection.Public) { Id = "GMECallback.ToastInformation.ImmediateCallbackAddedSuccessfully",
                    Target = "Text", Parameters = new object[]
                    { phoneNumber }};
                evt.Publish(info); 
            }else{
                //Callback added successfully
                DateTime dtDesiredTime = DateTime.Parse( desiredTime, CultureInfo.InvariantCulture ) ;
                // The time is parsed with invariant rules and then shown as two parameters, short
                // date and short time, in the agent's current culture, so the toast follows local
                // formatting while the incoming string stays culture-neutral.
                DateTimeFormatInfo dtFormat = CultureInfo.CurrentCulture.DateTimeFormat;

                var evt = eventAggregator.GetEvent<AlertEvent>();
                var info = new AlertInformation(AlertSection.Public) { Id = "GMECallback.ToastInformation.CallbackAddedSuccessfully",
                    Target = "Text", Parameters = new object[] { phoneNumber, 
					dtDesiredTime.ToString( dtFormat.ShortDatePattern ),
					dtDesiredTime.ToString( dtFormat.ShortTimePattern )
                 } };
                evt.Publish(info);
            } 
        }

        /// <summary>
        /// Publishes an AlertWarning to the given section; a non-empty errorMsgDicoId replaces the
        /// generic dictionary id, and errorDetail is the only parameter. Example: validation
        /// failures pass a translated message and an empty id, which gives id
        /// GMECallback.RescheduleControl.Error with that message; the exception path passes an
        /// empty detail and the ErrorRestException id.
        /// </summary>
        private void SendScheduleFailedAlertEvent( string alertSection, string errorDetail, string errorMsgDicoId ){
            string detailToDisplay = "GMECallback.RescheduleControl.Error";

            if( ! string.IsNullOrEmpty( errorMsgDicoId ) ){
                detailToDisplay = errorMsgDicoId;
            }
            //send event so that all subscriber (using this alertSection and AlertEvent ) can catch it to DISPLAY IT !
            log.Debug("[.GMECallback.Reschedule.] SendAlertEvent... send event to display ERROR message in alertSection : "  + alertSection );
            var evt = eventAggregator.GetEvent<AlertEvent>();
            var info = new AlertWarning(alertSection) { Id = detailToDisplay,
                Target = "Text", Parameters = new object[] { errorDetail }};
            evt.Publish(info);
        }


        /// <summary>
        /// Call GMS to schedule new callback with desired parameters.
        /// </summary>
        public bool ScheduleGMSCallback( Dictionary<string, object> parameters, string alertSection ){

            // Checks run in a fixed order, and the first failure publishes one warning to
            // alertSection and returns false: service name, desired time present, phone number
            // present, phone number valid, then the GMS URL option. Only a GMS reply that contains
            // _id returns true and shows the success toast.
            log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback..." );

            if( parameters == null ){
                log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... NO parameters to schedule callback !!");
                return false;
            }

            string notificationMessage = "";

            // Dictionary for the agent's current language, used to translate each validation
            // message with an English fallback text.
            LanguageDictionary dict =  LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            // The service type supplies the service name used in the URL and the
            // BusinessContextData appended to the body later; if it is missing or of another type,
            // serviceName stays empty and the request stops.
            IGMECallbackType GMECallbackTypeData = parameters.TryGetValue( "CallbackServiceType" ) as IGMECallbackType;

            string serviceName = "";
            if( GMECallbackTypeData != null ){
                serviceName = GMECallbackTypeData.ServiceName;
            }
            if( string.IsNullOrEmpty( serviceName)){
				log.Error("ScheduleGMSCallback... serviceName is null or empty... no request possible... RETURN !!");
                notificationMessage = dict.Translate("GMECallback.RescheduleControl.ErrorNoCallbackServiceName", "Text", "No Callback Service Name", typeof(string)) as string ; 
                SendScheduleFailedAlertEvent(alertSection, notificationMessage,"");
                return false;
            }
            log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... serviceName  = " + serviceName );
           
			string desiredTime = parameters.TryGetValue( "DesiredTime" ) as string;

            // A time slot is required even for an immediate callback; only the past-time check
            // below can turn it into an empty value.
            if( string.IsNullOrEmpty( desiredTime ) ){
                notificationMessage = dict.Translate("GMECallback.RescheduleControl.ErrorSelectATimeSlot", "Text", "Select a Time Slot", typeof(string)) as string ; 
                SendScheduleFailedAlertEvent(alertSection, notificationMessage,"");
                return false;
            }
            
            // If desiredTime has already passed then convert it to an empty Desired time to indicate immediate callback
            DateTime desiredTimeDateTime = DateTime.Parse(desiredTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            // The parse above sits outside the try block below, so DesiredTime must be text that
            // DateTime.Parse accepts under invariant culture.
            DateTime nowDateTime = DateTime.UtcNow;
            // Both sides are UTC: AdjustToUniversal converts a string that carries an offset, and
            // it is compared with UtcNow. Example: a desired time one minute ago compares <= 0, so
            // the body gets _desired_time "" and the toast shows the immediate-callback message.
            if( DateTime.Compare( desiredTimeDateTime, nowDateTime ) <= 0 ){
                log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... desired time ("+ desiredTime + ") is in the past (now: " + nowDateTime + "), so use empty desired time to ask for an immediate callback");
                desiredTime = "";
            }

            string phoneNumberToCallback = parameters.TryGetValue( "PhoneNumber" ) as string; 
            log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... GetPhoneNumberToCallback() returns " + phoneNumberToCallback );
            if( string.IsNullOrEmpty( phoneNumberToCallback ) ){
                notificationMessage = dict.Translate("GMECallback.RescheduleControl.ErrorEnterPhoneNumber", "Text", "Enter Phone Number", typeof(string)) as string ; 
                SendScheduleFailedAlertEvent(alertSection, notificationMessage,"");
                return false;
            }
            
            // GMECallbackHelper decides validity; presence is checked first so that an empty
            // number gets its own message.
            if( ! GMECallbackHelper.IsStringValidPhoneNumber( phoneNumberToCallback ) ){
                notificationMessage = dict.Translate("GMECallback.RescheduleControl.WarningNotValidPhoneNumber", "Text", "Enter a valid Phone Number", typeof(string)) as string ; 
                SendScheduleFailedAlertEvent(alertSection, notificationMessage,"");
                return false;
            }

            // The JSON body is built by string concatenation, and every key and string value goes
            // through toJsonStringLiteral so that quotes and backslashes are escaped. Example:
            // phone 12345 with desired time "" starts the body as
            // {"_customer_number":"12345","_desired_time":"".
            string parametersToCallGMSService = "{" + toJsonStringLiteral(customerNumberKey) + ":" + toJsonStringLiteral(phoneNumberToCallback) + ","
                + toJsonStringLiteral(desiredTimeKey) + ":" + toJsonStringLiteral(desiredTime);

			// instruction
			string instructions = parameters.TryGetValue( "Instructions" ) as string;
            if (!string.IsNullOrEmpty(instructions)) 
            {
                // Instructions go through parseObjectValueToJsonString without numeric parsing, so
                // text such as 42 stays a quoted string.
                parametersToCallGMSService += "," + toJsonStringLiteral(instructionsIWCallbackKey) + ":" + parseObjectValueToJsonString(instructions, false);
            }
			
            // Business data passed to the callback interaction's UserData
            string contactId = parameters.TryGetValue( contactIdIWKey ) as string;
            if (!string.IsNullOrEmpty(contactId))
            {
                parametersToCallGMSService += "," + toJsonStringLiteral(contactIdIWKey) + ":" + toJsonStringLiteral(contactId);
            }

            string parentId = parameters.TryGetValue( parentIdIWKey ) as string;
            if (!string.IsNullOrEmpty(parentId))
            {
                parametersToCallGMSService += "," + toJsonStringLiteral(parentIdIWKey) + ":" + toJsonStringLiteral(parentId);
            }


            // Attached data of the originating interaction is copied into the body, filtered by
            // the key condition below.
            Torravan.Platform.Commons.Collections.KeyValueCollection interactionAttachedData = parameters.TryGetValue( "InteractionAttachedData" )
				as Torravan.Platform.Commons.Collections.KeyValueCollection;

            if (interactionAttachedData!=null) 
            {
                log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... InteractionAttachedData found in parameters... ");
                foreach (string key in interactionAttachedData.Keys)
                {
                    // Not include keys starting with "_" or "GMS_" or "ORSI" or "IW_GMECallbackInstructions" or already contained in parameters
                    if (!string.IsNullOrEmpty(key) && ! key.StartsWith("_") && ! key.StartsWith("GMS_") && !key.StartsWith("ORSI") && key != instructionsIWCallbackKey && ! parameters.ContainsKey(key) )
                    {
                        // Attached values are never converted to numbers: a string is quoted, an
                        // int stays bare, and any other object is written as its quoted ToString
                        // text. Example: key Segment with value Gold adds ,"Segment":"Gold"; a key
                        // such as GMS_x is skipped, and so is ContactId whenever the caller's
                        // parameters contain that key.
                        string keyValue = parseObjectValueToJsonString(interactionAttachedData[key],false);
                        log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... InteractionAttachedData key: " + key + ", value: " + keyValue );
                        parametersToCallGMSService += "," + toJsonStringLiteral(key) + ":" + keyValue;
                    }else{
                        log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... InteractionAttachedData key: " + key + " >> DO NOT ADD this key !!");
                    }
                }
            }

            // Business context values from the callback type are appended last, with numeric
            // parsing on and without the key filter used for attached data. Example: the value
            // "2.50" is written as 2.5, and "abc" as "abc".
            if( GMECallbackTypeData != null && GMECallbackTypeData.BusinessContextData != null && GMECallbackTypeData.BusinessContextData.Count>0   ){
                foreach (string key in GMECallbackTypeData.BusinessContextData.Keys)
                {
                    string keyValue = parseObjectValueToJsonString(GMECallbackTypeData.BusinessContextData[key],true);
                    log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... Keys from Callback Type key: " + key + ", value: " + keyValue );
                    parametersToCallGMSService += "," + toJsonStringLiteral(key) + ":" + keyValue;
                }
            }

            // Closes the object opened in the first fragment; each later fragment starts with a
            // comma, so the braces and separators line up however many optional entries were
            // added.
            parametersToCallGMSService += "}";
            
            try{
                // The URL option is read only after the body is built, so a missing option is
                // reported only once all input checks have passed.
                string gmsUrl = GMECallbackOptions.Default.GMECallbackGMSUrl; 
    			if( string.IsNullOrEmpty( gmsUrl ) ){
                    notificationMessage = dict.Translate("GMECallback.RescheduleControl.ErrorNoGMECallbackGMSUrl", "Text",  "Option 'gmecallback.gms-url' is missing or empty",typeof(string)) as string ; 
                    SendScheduleFailedAlertEvent(alertSection, notificationMessage,"");
                    return false;		
    			}
    			
                // A trailing slash is added if needed before the fixed service path, so a base of
                // X and a base of X/ both give X/selrebex/1/service/callback/ followed by
                // serviceName.
                if (!gmsUrl.EndsWith("/"))
                {
                    gmsUrl += "/";
                }
                gmsUrl = gmsUrl + "selrebex/1/service/callback/" + serviceName;

                // ContentLength must be the UTF-8 byte count, not the string length, because
                // non-ASCII characters take more than one byte.
                Byte[] parametersToCallGMSServiceBytes = Encoding.UTF8.GetBytes(parametersToCallGMSService);
        		
    			// Create web request
    			HttpWebRequest requestToGMS = (HttpWebRequest)WebRequest.Create(gmsUrl);
                requestToGMS.Method = "POST";
                requestToGMS.ContentType = "application/json";
                requestToGMS.ContentLength = parametersToCallGMSServiceBytes.Length;
                
                // The body is written and the stream disposed before GetResponse, which sends the
                // request and blocks the calling thread until GMS answers.
                using (var stream = requestToGMS.GetRequestStream()) {
                    stream.Write(parametersToCallGMSServiceBytes, 0, parametersToCallGMSServiceBytes.Length);
                }

            	log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... request Uri: " + requestToGMS.RequestUri); 
                log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... request parameters: " + parametersToCallGMSService); 

                // Perform the request and wait for the response
    			WebResponse response = requestToGMS.GetResponse();
    			// Read the response
    			Stream responseStream = response.GetResponseStream();
    			// An HTTP error status makes GetResponse throw a WebException, which lands in the
    			// catch below; only a successful status reaches this read.
    			StreamReader responseStreamReader = new StreamReader(responseStream);
    			string gmsResponse = responseStreamReader.ReadToEnd();
    			responseStreamReader.Close();

            	log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... Response from GMS: " + gmsResponse); 

                // Success needs a non-empty JSON object with an _id key; an empty body or an
                // object without _id falls through to return false.
                if (!string.IsNullOrEmpty(gmsResponse))
                {
                    Dictionary<string, Object> jsonCallbackData = new JavaScriptSerializer().Deserialize<Dictionary<string, Object>>(gmsResponse);
                    if( jsonCallbackData!=null && jsonCallbackData.ContainsKey("_id") ){ 
						log.Debug("[.GMECallback.Reschedule.] ScheduleGMSCallback... Response from GMS contains a Callback ID... so request is SUCCESSFULL !!");
                        SendInformationEventToDisplayInToast(phoneNumberToCallback,desiredTime);
                        return true;
                    }
                }
            }catch (Exception e1) {
            	// Any exception inside the try, including network failures, JSON parse errors and
            	// a malformed URL, produces a warning with the ErrorRestException dictionary id
            	// and an empty detail.
            	log.Error("[.GMECallback.Reschedule.] ScheduleGMSCallback... Exception occurred while contacting GMS: " + e1);
                SendScheduleFailedAlertEvent(alertSection, "","GMECallback.RescheduleControl.ErrorRestException");
			}
        	return false;
        }

        
        /// <summary>
        /// An empty string becomes "" in JSON, and other strings become quoted literals. With
        /// tryToParseIntoNumericValue, text that parses as a double is written unquoted. An int
        /// value is written without quotes, e.g. the int 5 becomes 5; any other non-string value
        /// is written as its quoted ToString text.
        /// </summary>
        protected string parseObjectValueToJsonString(Object value, bool tryToParseIntoNumericValue) {
            if (value is string)
            {
                if (string.IsNullOrEmpty((string)value))
                {
                    return "\"\"";
                }
                else
                {
                    // NumberStyles.Float accepts a sign, a decimal point and an exponent but no
                    // thousands separators, so 1e3 becomes 1000 while 1,000 stays quoted.
                    if (tryToParseIntoNumericValue)
                    {
                        try
                        {
                            // Parsing uses the invariant culture; a failed parse is swallowed and
                            // the value falls back to a quoted string.
                            double d = double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture);
                            return d.ToString(CultureInfo.InvariantCulture);
                        }
                        catch { }

                    }
                    return toJsonStringLiteral((string) value);
                }
            }
            else
            {
                return (value is int) ? ((int)value).ToString(CultureInfo.InvariantCulture) : toJsonStringLiteral(value.ToString());
            }
        }

        /// <summary>
        /// JavaScriptSerializer.Serialize turns a string into a double-quoted, escaped JSON
        /// literal; null is mapped to an empty string first, so the result is a quoted literal in
        /// every case.
        /// </summary>
        private static string toJsonStringLiteral(string value)
        {
            return new JavaScriptSerializer().Serialize(value ?? "");
        }

		#region TServerEventHandler

		/// <summary>
		/// Event handler for capturing events from TServer
		/// </summary>
        /// <param name="userEvent">UserEvent received from TServer</param>
        private void EventHandlerTServerReceived(IMessage userEvent)
        {
			// Runs on whatever thread the raw subscriber calls it from, and all UI work is pushed
			// through Application.Current.Dispatcher.Invoke. Filtering is nested: id match, then
			// the required extensions and UserData keys, then source ORS; finally the event name
			// chooses the invitation or the disposition path.
			if(userEvent!=null)
			{
				if(userEvent.Id.Equals(eventUserEventId))
				{
					// The cast yields null for a message with this id that is not an
					// EventUserEvent, and the next condition rejects it.
					Torravan.Platform.Voice.Protocols.TServer.Events.EventUserEvent userEventData = userEvent as Torravan.Platform.Voice.Protocols.TServer.Events.EventUserEvent;

					//This is to retrieve all the extensions AttachedData
					if(userEventData!=null && userEventData.Extensions!=null && userEventData.Extensions.ContainsKey(eventExtensionSourceKey)
						 && userEventData.Extensions.ContainsKey(eventExtensionEventKey) && userEventData.UserData!=null 
							 && userEventData.UserData.ContainsKey(eventUserDisplayDataKey) 
							 && userEventData.UserData.ContainsKey(eventUserResponseOptionsKey))
					{
						if (userEventData.Extensions[eventExtensionSourceKey].Equals(source))
						{
							log.Debug(string.Format("[.GMECallback.] EventHandlerTServerReceived... Processing event [{0}] with contents: {1}", userEvent.Name, userEvent.ToString()));
							string sessionId = null;
							// The session id may stay null; the toaster still opens with it, but
							// the disposition path then finds no matching interaction and only
							// logs.
							if(userEventData.Extensions != null && userEventData.Extensions.ContainsKey(eventExtensionSessionKey))
							{
								sessionId = userEventData.Extensions[eventExtensionSessionKey] as string;
							}
							
							// These three sub-collections serve the disposition path; the
							// invitation path passes the whole UserData to the preview interaction
							// instead.
							KeyValueCollection displayData = userEventData.UserData.GetAsKeyValueCollection(eventUserDisplayDataKey);
							KeyValueCollection responseOptions = userEventData.UserData.GetAsKeyValueCollection(eventUserResponseOptionsKey);
							KeyValueCollection config = userEventData.UserData.GetAsKeyValueCollection(eventUserConfigKey);

							if (userEventData.Extensions[eventExtensionEventKey].Equals(eventCallbackInvitationEventName))
							{
								int invitationTimeout;
								if(!userEventData.Extensions.ContainsKey(eventExtensionInvitationTimeoutKey))
								{
									invitationTimeout = defaultTimeout;
								}
								else
								{
									// Example: an extension value of 45 gives a timeout of 45;
									// without the key the timeout is defaultTimeout, 30.
									invitationTimeout = Int16.Parse(userEventData.Extensions.GetAsString(eventExtensionInvitationTimeoutKey));
								}

	                        	// Dispatcher.Invoke waits until the UI thread has run the
	                        	// delegate, so this handler returns only after the toaster has
	                        	// been asked to show.
	                        	Application.Current.Dispatcher.Invoke(delegate
								{
					    			log.Debug("[.GMECallback.] EventHandlerTServerReceived... Event corresponding to an invitation... open a Toaster...");
									ShowGMECallbackPreviewToaster(sessionId, userEventData.UserData, invitationTimeout);
								});
							}
							else if(userEventData.Extensions[eventExtensionEventKey].Equals(eventCallbackDispositionEventName))
							{
				    			log.Debug("[.GMECallback.] EventHandlerTServerReceived... Event corresponding to disposition... nothing done!");
								int dispositionTimeout;
								if(!userEventData.Extensions.ContainsKey(eventExtensionDispositionTimeoutKey))
								{
									dispositionTimeout = defaultTimeout;
								}
								else
								{
									dispositionTimeout = Int16.Parse(userEventData.Extensions.GetAsString(eventExtensionDispositionTimeoutKey));
								}

	                        	// Same synchronous marshalling as the invitation path;
	                        	// AddGMECallbackDispositionArea dispatches again, and on the UI
	                        	// thread that second call runs inline.
	                        	Application.Current.Dispatcher.Invoke(delegate
								{
					    			log.Debug("[.GMECallback.Dispo.Callresult.] EventHandlerTServerReceived... Event corresponding to a disposition... display corresponding Disposition area in Interaction Case...");
									AddGMECallbackDispositionArea(sessionId, displayData, responseOptions, config, dispositionTimeout);
								});
							}
							else
							{
								log.Debug(string.Format("[.GMECallback.] EventHandlerTServerReceived... Ignoring event, not yet implemented [{0}]", userEvent.Name));

							}
						}
						else
						{
							log.Debug(string.Format("[.GMECallback.] EventHandlerTServerReceived... Ignoring event from wrong source [{0}]", userEvent.Name));
						}
					}
					else
					{
						log.Debug("[.GMECallback.] EventHandlerTServerReceived... Ignoring non-relevant UserEvent (doesn't have the necessary AttributeExtensions / AttributeUserData)");
					}
				}
				else
				{
					log.Debug(string.Format("[.GMECallback.] EventHandlerTServerReceived... Ignoring event [{0}]", userEvent.Name));
				}
			}
        }
        #endregion

		#region Interaction management events

        void interactionManager_InteractionCreated(object sender, EventArgs<IInteraction> e)
        {
			// Sorts each new interaction into one of three groups and sets its callback flags:
			// voice calls that carry callback information, IM or chat consultations, and
			// everything else.
			IInteraction interaction = e.Value;
			
			if(interaction != null)
			{
				if (interaction.Type == "InteractionVoice" && GMECallbackHelper.HasInteractionGMECallbackInformation(interaction))
				{
					
					string sessionId = GMECallbackHelper.GetGMECallbackSessionId(interaction);

					log.Debug("[.GMECallback.] interactionManager_InteractionCreated... GMESessionId for created interaction : " + sessionId);
					// When the helper returns no session id, none of the three flags is assigned
					// for this interaction.
					if(sessionId!=null)
					{
						interaction.GMECallbackSessionId = sessionId;
						// Rescheduling needs a non-consultation interaction and the
						// canRescheduleCurrentCallback task; rescheduling to a new number also
						// requires the reschedule right. Example: a consultation gets false for
						// both, whatever the tasks say.
						interaction.IsItPossibleToReschedule =
							!interaction.IsMarkedConsultation && GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canRescheduleCurrentCallback"];
						interaction.IsItPossibleToRescheduleOnNewNumber = 
							interaction.IsItPossibleToReschedule && GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canRescheduleOnNewNumber"];
						// An interaction that is itself a callback never offers submitting a new
						// callback.
						interaction.IsItPossibleToSubmitNewCallback = false;

						if(InteractionsForGMECallbackSession == null)
						{
							InteractionsForGMECallbackSession = new Dictionary<string, IInteraction>();
						}
						// The map is keyed by session id so that a later disposition event
						// carrying that id can find the interaction; a second interaction with the
						// same id replaces the first.
						InteractionsForGMECallbackSession[sessionId] = interaction;
						log.Debug("[.GMECallback.] interactionManager_InteractionCreated... callbackSessionId != null... IsItPossibleToReschedule: " 
							+ interaction.IsItPossibleToReschedule + ", Type: " + interaction.Type + ", IsCallFromGMECallback: " + interaction.IsCallFromGMECallback());
					}
				}
				else if(interaction.Type == "InteractionIM" || interaction.Type == "InteractionChatConsult")
				{
					interaction.IsItPossibleToReschedule = false;
					interaction.IsItPossibleToRescheduleOnNewNumber = false;
					interaction.IsItPossibleToSubmitNewCallback = false;
					log.Debug("[.GMECallback.] interactionManager_InteractionCreated... Type: " + interaction.Type 
								+ " >> IM or ChatConsult IsItPossibleToReschedule & IsItPossibleToSubmitNewCallback = false!");
				}
                else{
                    // Internal voice calls, where IdType.Internal is present and true, get no
                    // new-callback option; any other interaction in this branch, including voice
                    // calls without callback data and non-voice types, gets it when it is not a
                    // consultation and canSubmitNewCallback is granted.
                    bool isInternalVoiceCall = interaction.Type == "InteractionVoice" && interaction.EntrepriseInteractionCurrent != null
                        && interaction.EntrepriseInteractionCurrent.IdType.Internal.HasValue
                        && interaction.EntrepriseInteractionCurrent.IdType.Internal.Value;

                    if( isInternalVoiceCall ){
                        interaction.IsItPossibleToSubmitNewCallback = false;
                        log.Debug("[.GMECallback.] interactionManager_InteractionCreated... InteractionVoice && EntrepriseInteractionCurrent.IdType.Internal.HasValue and value = "
                                    + interaction.EntrepriseInteractionCurrent.IdType.Internal.Value + " >> interaction.IsItPossibleToSubmitNewCallback = false");
                    }else{
                        interaction.IsItPossibleToSubmitNewCallback = 
                            !interaction.IsMarkedConsultation && GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canSubmitNewCallback"];


                        log.Debug("[.GMECallback.] interactionManager_InteractionCreated... interaction.IsMarkedConsultation: " + interaction.IsMarkedConsultation
        							+ ", Type: " + interaction.Type + " >> interaction.IsItPossibleToReschedule = " + interaction.IsItPossibleToReschedule
        							+ ", interaction.IsItPossibleToSubmitNewCallback = " + interaction.IsItPossibleToSubmitNewCallback );
                    }
                }

                log.Debug("[.GMECallback.] interactionManager_InteractionCreated... interaction.Type: " + interaction.Type  
							+ ", IsItPossibleToReschedule = " + interaction.IsItPossibleToReschedule + ", IsItPossibleToSubmitNewCallback init to : " 
							+ interaction.IsItPossibleToSubmitNewCallback );
			}
        }

        void interactionManager_InteractionClosed(object sender, EventArgs<IInteraction> e)
        {
			IInteraction interaction = e.Value;
			
			// Only voice interactions are ever put in the map, so other types are skipped; the
			// session id is read again through GMECallbackHelper rather than from
			// GMECallbackSessionId.
			if(interaction != null && interaction.Type == "InteractionVoice")
			{
				string sessionId = GMECallbackHelper.GetGMECallbackSessionId(interaction);
				if(!string.IsNullOrEmpty(sessionId) && InteractionsForGMECallbackSession!=null && InteractionsForGMECallbackSession.ContainsKey(sessionId))
				{
					log.Debug("[.GMECallback.] interactionManager_InteractionClosed... GMESessionId for removed interaction : " + sessionId 
								+ " >> remove sessionId/interaction from InteractionsForGMECallbackSession Array");
					InteractionsForGMECallbackSession.Remove(sessionId);
				}
				else
				{
					if(string.IsNullOrEmpty(sessionId))
					{
						log.Debug("[.GMECallback.] interactionManager_InteractionClosed... no GMESessionId found in interaction data");
					}
					else
					{
						log.Debug("[.GMECallback.] interactionManager_InteractionClosed... GMESessionId for removed interaction : " + sessionId 
									+ " not found in InteractionsForGMECallbackSession Array");
					}
				}
			}
        }

		#endregion

		/// <summary>
		/// Shows the GMECallback Preview Toaster
		/// </summary>
		private void ShowGMECallbackPreviewToaster(string sessionId, KeyValueCollection eventUserData, int invitationTimeout)
		{
			
			// Builds the preview on the UI thread: a preview interaction resolved from the
			// container gets the session id and timeout before Initialize reads the UserData, and
			// is then wrapped in a ToasterWindow shell keyed by the session id.
			log.Debug("[.GMECallback.] ShowGMECallbackPreviewToaster...");

			if (Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(
					() =>
					{
						log.Debug("[.GMECallback.] ShowGMECallbackPreviewToaster... Resolve<IInteractionGMECallbackPreview>...");

						// 1 - We define our GMECallback data... that is an Interaction created when receiving UserEvent
						IInteractionGMECallbackPreview eProposedInteraction1 = container.Resolve<IInteractionGMECallbackPreview>();
						eProposedInteraction1.GMECallbackSessionId = sessionId;
						eProposedInteraction1.InvitationTimeout = invitationTimeout;
						eProposedInteraction1.Initialize(eventUserData);
					
						
						log.Debug("[.GMECallback.] ShowGMECallbackPreviewToaster... fill in parameters to open toaster...");

						// Dictionary to insert all the parameters
						Dictionary<string, object> parameters = new Dictionary<string, object>();

						// our GMECallback data toi be inserted in the parameters 
						parameters.Add("Interaction", eProposedInteraction1);

						// ask the viewManager to build the view from the parameters
                        IToasterWindow toaster = viewManager.InstantiateShell("RootToasterRegion", "ToasterWindow", sessionId, eProposedInteraction1).View as IToasterWindow;

						// The content view receives the preview interaction through the parameters
						// dictionary under the key Interaction, while the shell received it
						// directly.
						viewManager.InstantiateDynamicViewInRegion(toaster, "ToasterContentRegion", 
								"ToasterGMECallbackPreviewContentView", sessionId, parameters);

						// show the toaster
						Window window = toaster as Window;
                        // ShowActivated makes the toaster take focus when it appears; Show returns
                        // at once without waiting for the window to close.
                        window.ShowActivated = true;
                        window.Show();
					});
            }
		}



		/// <summary>
		/// Shows the GMECallback Disposition area
		/// </summary>
		private void AddGMECallbackDispositionArea(string sessionId, KeyValueCollection displayData, KeyValueCollection responseOptions, 
						KeyValueCollection config, int dispositionTimeout)
		{
		    // Attaches the disposition payload to the voice interaction registered for sessionId.
		    // Only logging happens when sessionId is null, when the map is null or has no entry
		    // for it, or when the interaction has no UserData.
		    log.Debug("[.GMECallback.Dispo.Callresult.] AddGMECallbackDispositionArea...");

			if (Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(
					() =>
					{

						if(sessionId!=null && InteractionsForGMECallbackSession!=null && InteractionsForGMECallbackSession.ContainsKey(sessionId))
						{
							IInteraction gmeInteraction = InteractionsForGMECallbackSession[sessionId];
							if(gmeInteraction.UserData != null)
							{
								log.Debug("[.GMECallback.Dispo.Callresult.] AddGMECallbackDispositionArea... GMESessionId for disposition event : " 
											+ sessionId + " found in InteractionsForGMECallbackSession Array... Add corresponding info to Interaction.UserData");
								if(displayData != null)
								{
									gmeInteraction.UserData["IW_GMECallbackDispositionDisplayData"] = displayData;
								}
								if(responseOptions != null)
								{
									gmeInteraction.UserData["IW_GMECallbackDispositionResponseOptions"] = responseOptions;
								}
								if(config != null)
								{
									gmeInteraction.UserData["IW_GMECallbackDispositionConfig"] = config;
								}
								// A timeout of zero or less is not stored; the default of 30 or
								// any positive parsed value is written.
								if(dispositionTimeout > 0)
								{
									gmeInteraction.UserData["IW_GMECallbackDispositionTimeout"] = dispositionTimeout;
								}
								log.Debug("[.GMECallback.Dispo.Callresult.] AddGMECallbackDispositionArea... set GMECallbackDispositionAvailable = true for corresponding interaction! ");
								// The flag is set after the UserData entries are written, so the
								// data is already present when the flag becomes true.
								gmeInteraction.GMECallbackDispositionAvailable = true;
							}
							else
							{
								log.Debug("[.GMECallback.Dispo.Callresult.] AddGMECallbackDispositionArea... GMESessionId for disposition event : " 
											+ sessionId + " found in InteractionsForGMECallbackSession Array... do not Add corresponding info to Interaction.UserData (userData is null)");
							}
						}
						else
						{
							if(InteractionsForGMECallbackSession == null)
							{
								log.Debug("[.GMECallback.Dispo.Callresult.] AddGMECallbackDispositionArea... GMESessionId for disposition event : " 
											+ sessionId + " NOT found in InteractionsForGMECallbackSession Array that is null!!");
							}
							else
							{
								log.Debug("[.GMECallback.Dispo.Callresult.] AddGMECallbackDispositionArea... GMESessionId for disposition event : " 
											+ sessionId + " NOT found in InteractionsForGMECallbackSession Array !!");
							}
						}
					});
            }
		}

        #endregion

		#endregion
	}
}
