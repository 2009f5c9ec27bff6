/*
 * Fetches an agent's current state over HTTP from stat servers in other data centers and parses
 * the JSON reply; it also converts statistic enum values to and from their text forms.
 * GetClusterDNFromAgent first looks in the local status for a DN on the wanted switch and only
 * then calls GetStatusFromRemoteAgent. That method walks the configured data-center locations and
 * builds a request URL for each with StatServerUrl. It issues a GET through getHttpResponse and
 * turns the first successful body into an HttpAgentStatus via JsonToState. The data-contract
 * classes mirror the JSON nesting: reply, value, current state, DNs, actions, call data and
 * user-data pairs. StatServerObjectConversion stands apart from the HTTP path and maps object-type
 * names and statistic categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Core;

using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

using System.Net;

using Torravan.Platform.Reporting.Protocols.StatServer;

using System.Runtime.Serialization.Json;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;

namespace Torravan.Desktop.Modules.Core.SDK.StatServers
{
    /// <summary>
    /// Root of the JSON reply. Its three marked members are required, so a reply missing any of
    /// them makes deserialization throw, which JsonToState turns into null. Location has no
    /// DataMember and is filled in afterwards with the data center that answered.
    /// </summary>
    [DataContract]
    public sealed class HttpAgentStatus
    {
        [DataMember(Name = "static_uri", IsRequired = true)]
        public string Static_uri { get; set; }

        [DataMember(Name = "server_time", IsRequired = true)]
        public string Server_time { get; set; }

        [DataMember(Name = "value", IsRequired = true)]
        public Statistic Value { get; set; }

        /// <summary>
        /// Builds a tab-indented, multi-line dump that descends from value to current state, DNs,
        /// actions, call data and user data. Each absent string prints as the word null, and each
        /// absent object or list is skipped together with everything beneath it.
        /// </summary>
        public string ToString()
        {
            StringBuilder strBuilder = new StringBuilder("HttpAgentStatus: from Location :" + Location +"\n");
            strBuilder.AppendFormat("\tserver_time={0};\n\tstatic_url={1}\n",
                Server_time != null? Server_time : "null",
                Static_uri != null? Static_uri: "null");

            // Nothing beyond the two header lines is written unless both value and its current
            // state are present.
            if (Value!= null && Value.Current_state != null)
            {
                strBuilder.AppendFormat("\tCurrentState.agent_id={0};\n\tCurrentState.Status={1}\n",
                    Value.Current_state.Agent_id != null ? Value.Current_state.Agent_id : "null",
                    Value.Current_state.Status != null ? Value.Current_state.Status : "null");   

                if (Value.Current_state.Dns != null)
                {
                    strBuilder.Append("\tDns:\n"); 
                    // Each DN gets its own block of five fields, followed by its actions one tab
                    // level deeper.
                    foreach(JSON_dn_state dn_state in Value.Current_state.Dns )
                    {
                        strBuilder.AppendFormat("\t\tdn={0};\n\t\trealDn={1};\n\t\tswitchId={2};\n\t\ttype={3};\n\t\tState={4}\n",
                            dn_state.Dn != null ? dn_state.Dn: "null" ,
                            dn_state.Real_dn != null? dn_state.Real_dn:"null",
                            dn_state.Switch_id!= null?dn_state.Switch_id:"null",
                            dn_state.Type!= null?dn_state.Type:"null",
                            dn_state.Status!= null?dn_state.Status:"null");   
                        if (dn_state.Dn_Actions != null)
                        {
                            strBuilder.Append("\t\tDnActions Available:\n");
                            foreach (DnAction action in dn_state.Dn_Actions)
                            {
                                strBuilder.AppendFormat("\t\t\tDnAction name={0};\n\t\t\tStart time={1};\n",
                                    action.Action != null? action.Action:"null",
                                    action.Start != null?action.Start:"null");
                                if(action.Call_data != null)
                                {
                                    strBuilder.AppendFormat("\t\t\tCallData Available:\n\t\t\tconn_id={0};\n\t\t\tdnis={1};\n\t\t\tani={2};\n",
                                        action.Call_data.Conn_id != null?action.Call_data.Conn_id:"null",
                                        action.Call_data.Dnis != null? action.Call_data.Dnis:"null",
                                        action.Call_data.Ani != null ?action.Call_data.Ani:"null");

                                    // User-data pairs print one per line, one level deeper than
                                    // the call fields. For example, key "lang" with value "en"
                                    // gives lang = en;
                                    if (action.Call_data.User_data != null)
                                    {
                                        foreach (UserData userData in action.Call_data.User_data)
                                        {
                                            strBuilder.AppendFormat("\t\t\t\t{0} = {1};\n",
                                                userData.Key != null ? userData.Key:"null",
                                                userData.Value != null? userData.Value:"null");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return strBuilder.ToString();    
        }

        public string Location { get; set; }
    }

    /// <summary>
    /// Wraps the current_state object found inside the reply's value member. The member is
    /// required, so a value without current_state fails to deserialize.
    /// </summary>
    [DataContract]
    public sealed class Statistic
    {
        [DataMember(Name = "current_state", IsRequired = true)]
        public StatisticState Current_state { get; set; }
    }


    /// <summary>
    /// Agent-level state. Besides the agent fields it also declares DN-level members (dn, real_dn,
    /// switch_id, type, start, dn_actions), which are filled when those keys appear directly in
    /// current_state. The lookup code here reads only Agent_id, Status and Dns.
    /// </summary>
    [DataContract]
    public sealed class StatisticState
    {
        [DataMember(Name = "agent_id", IsRequired = false)]
        public string Agent_id { get; set; }

        [DataMember(Name = "place_id", IsRequired = false)]
        public string Place_id { get; set; }

        [DataMember(Name = "status", IsRequired = false)]
        public string Status { get; set; }

        [DataMember(Name = "login_id", IsRequired = false)]
        public string Login_id { get; set; }

        /// <summary>
        /// Each entry is one DN the agent holds. GetClusterDNFromAgent accepts a reply only when
        /// this list has exactly one entry.
        /// </summary>
        [DataMember(Name = "dns", IsRequired = false)]
        public List<JSON_dn_state> Dns { get; set; }

        //<JSON_dn_state Corresponding classes>

        [DataMember(Name = "dn", IsRequired = false)]
        public string Dn { get; set; }

        [DataMember(Name = "real_dn", IsRequired = false)]
        public string Real_dn { get; set; }

        [DataMember(Name = "switch_id", IsRequired = false)]
        public string Switch_id { get; set; }

        [DataMember(Name = "type", IsRequired = false)]
        public string Type { get; set; }

        [DataMember(Name = "start", IsRequired = false)]
        public string Start { get; set; }

        [DataMember(Name = "dn_actions", IsRequired = false)]
        public List<DnAction> Dn_Actions { get; set; }

        //</JSON_dn_state Corresponding classes>
    } //end of StatisticState


    /// <summary>
    /// One DN entry. Switch_id is compared with the requested switch in GetClusterDNFromAgent, and
    /// Dn is the value returned on a match.
    /// </summary>
    [DataContract]
    public sealed class JSON_dn_state
    {
        [DataMember(Name = "dn", IsRequired = false)]
        public string Dn { get; set; }

        [DataMember(Name = "real_dn", IsRequired = false)]
        public string Real_dn { get; set; }

        [DataMember(Name = "switch_id", IsRequired = false)]
        public string Switch_id { get; set; }

        [DataMember(Name = "type", IsRequired = false)]
        public string Type { get; set; }

        [DataMember(Name = "status", IsRequired = false)]
        public string Status { get; set; }

        [DataMember(Name = "start", IsRequired = false)]
        public string Start { get; set; }

        [DataMember(Name = "dn_actions", IsRequired = false)]
        public List<DnAction> Dn_Actions { get; set; }
    } //end of JSON_dn_state

    /// <summary>
    /// Action is required, so a single action entry without it fails deserialization of the whole
    /// reply.
    /// </summary>
    [DataContract]
    public sealed class DnAction
    {
        [DataMember(Name = "action", IsRequired = true)]
        public string Action { get; set; }

        [DataMember(Name = "start", IsRequired = false)]
        public string Start { get; set; }

        [DataMember(Name = "call_data", IsRequired = false)]
        public CallData Call_data { get; set; }
    }

    [DataContract]
    public sealed class CallData
    {
        [DataMember(Name = "conn_id", IsRequired = false)]
        public string Conn_id { get; set; }

        [DataMember(Name = "dnis", IsRequired = false)]
        public string Dnis { get; set; }

        [DataMember(Name = "ani", IsRequired = false)]
        public string Ani { get; set; }

        [DataMember(Name = "user_data", IsRequired = false)]
        public List<UserData> User_data { get; set; }
    }

    /// <summary>
    /// Both key and value are required, so one incomplete pair makes the whole reply deserialize to
    /// null.
    /// </summary>
    [DataContract]
    public sealed class UserData
    {
        [DataMember(Name = "key", IsRequired = true)]
        public string Key { get; set; }

        [DataMember(Name = "value", IsRequired = true)]
        public string Value { get; set; }
    }

    /// <summary>
    /// Holds the HTTP address for a stat-server query. One constructor takes a ready URL. The other
    /// composes a CurrentState query for an Agent object from the agent ID, tenant, subject and the
    /// host:port configured for a data-center location.
    /// </summary>
    sealed class StatServerUrl
    {
        private readonly IStatServerService service;

        private string hostport { get; set; }
        private string category { get; set; }
        private string objectType { get; set; }
        private string objectName { get; set; }
        private string tenant { get; set; }
        private string subject { get; set; }
        private string uri { get; set; }

        public string Uri 
        {
            get { return uri; }
            set { uri = value; }
        }

        public StatServerUrl(IStatServerService service,string Url)
        {
            this.service = service;
            this.uri = Url; 
        }

        public StatServerUrl(IStatServerService service, string agentId, string tenantName, string tenantPassword, 
            Torravan.Platform.Reporting.Protocols.StatServer.StatisticSubject stat_subject, 
            string location)
        {
            this.service = service;
            this.category = "CurrentState";
            this.objectType = "Agent";
            this.objectName = agentId;
            this.tenant = tenantName;
            this.subject = stat_subject.ToString();
            this.hostport = getUriFromLocation(location);
            this.uri = string.Format("http://{0}/selrebex/statserver/statistics?category={1}&object_type={2}&object_name={3}&subject={4}&main_mask=*&tenant_name={5}",
                hostport, category, objectType, objectName, subject, tenant);

        }

        /// <summary>
        /// Reads the option data-center.&lt;location&gt;.http from the interaction-workspace
        /// section of the current stat server application's options; for example, location "west"
        /// reads data-center.west.http. Returns null for an empty location, when there is no
        /// current stat server service or options, or when the section is absent.
        /// </summary>
        private string getUriFromLocation(string location)
        {
            if(string.IsNullOrEmpty(location))
                return null;
            
            KeyValueCollection options = null;
            if (service.GetCurrentStatServerService() != null)
                options = service.GetCurrentStatServerService().StatServerApplication.Options;
            
            string str = null;
            if (options!= null && options.ContainsKey("interaction-workspace") == true)
            {
                str =options .GetAsKeyValueCollection("interaction-workspace").GetAsString(string.Format("data-center.{0}.http", location));
            }
            return str;
        }
    }


    /// <summary>
    /// Extension methods on IStatServerService that find an agent's DN and status in other data
    /// centers. The HTTP exchange and the JSON parsing are private to this class.
    /// </summary>
    public static class RemoteDataCenterStatExtension
    {
        /// <summary>
        /// Returns the DN the agent holds on the given switch. Outside a placeless environment
        /// nothing is looked up and the result is the empty string. In a placeless environment the
        /// local status is tried first and the remote status only if that yields nothing. Null is
        /// returned when the remote reply is absent or lists other than exactly one DN, and the
        /// result stays empty when that one DN is on another switch.
        /// </summary>
        public static string GetClusterDNFromAgent(this IStatServerService service, IAgent agent, string Switch)
        {
            string Dn ="";
             
            //verify if Place less env is used
            IPlace place = agent.Place;
            if (place.IsPlaceForPlaceLessEnvironment)
            {
       
                var stat = service.GetStatusFromAgent(agent.ConfPerson.EmployeeID, agent.Tenant.Name, agent.Tenant.Password);
                // The first local DN whose switch ID equals Switch wins, and later matches are
                // ignored. The comparison is ordinal and case-sensitive.
                if(stat != null && stat.DnCount >0)
                {
                    foreach(DnStatus d in stat.DnStatuses)
                    {
                        if(d.SwitchId == Switch)
                        {
                            Dn = d.DnId;
                            break;
                        }
                    } 
                }
                // An empty string here means no local match, including a matched DN whose ID is
                // empty, and it triggers the remote lookup.
                if(string.IsNullOrEmpty(Dn))
                {
                    HttpAgentStatus httpAgentStat = null;

                    // When the service is started, the caller's own data center is skipped.
                    // Otherwise scanAll is true, so the own location is queried over HTTP as well.
                    if (service.IsStarted)
                    {
                        httpAgentStat = service.GetStatusFromRemoteAgent(agent.ConfPerson.EmployeeID, 
                            agent.Tenant.Name, agent.Tenant.Password,StatisticSubject.AgentStatus);
                    }
                    else
                    {
                        httpAgentStat = service.GetStatusFromRemoteAgent(agent.ConfPerson.EmployeeID, 
                            agent.Tenant.Name, agent.Tenant.Password, StatisticSubject.AgentStatus , true);
                    }

                    // Any missing level, or a DN count other than one (for example zero or two),
                    // ends the lookup with null rather than an empty string.
                    if (httpAgentStat == null
                        || httpAgentStat.Value == null
                        || httpAgentStat.Value.Current_state == null
                        || httpAgentStat.Value.Current_state.Dns == null
                        || httpAgentStat.Value.Current_state.Dns.Count != 1)
                    {
                        return null;
                    }
                    List<JSON_dn_state> dns = httpAgentStat.Value.Current_state.Dns;
                    foreach (JSON_dn_state d in dns)
                    {
                        if (d.Switch_id == Switch)
                        {
                            Dn = d.Dn;
                            break;
                        }
                    }
                }
            }//end of PlaceLess environment used
            return Dn;
        }

        /// <summary>
        /// Same as the overload below with scanAll false, so the current data center is skipped
        /// whenever it is known.
        /// </summary>
        public static HttpAgentStatus GetStatusFromRemoteAgent(this IStatServerService service, 
            string agentId, string Tenant, string Password,
            StatisticSubject subject)
        {
            return GetStatusFromRemoteAgent(service,agentId,Tenant,Password,subject,false);
        }

        /// <summary>
        /// Tries the locations from CoreOptions.Default.SipClusterDataCenterLocations in order and
        /// stops at the first whose GET succeeds. For example, locations {"east","west"} with
        /// current location "east" and scanAll false query only west. A failed request moves on to
        /// the next location, and null is returned if none succeed. A successful response whose
        /// body does not parse ends the scan with null, and later locations are not tried.
        /// </summary>
        public static HttpAgentStatus GetStatusFromRemoteAgent(this IStatServerService service, 
            string agentId, string Tenant, string Password, 
            StatisticSubject subject, bool scanAll)
        {
            RequestResult result = RequestResult.ResultUnknown;
            string Json_message = "";
            string[] DataCenters = CoreOptions.Default.SipClusterDataCenterLocations ;

            foreach (string Location in DataCenters)
            {
                // getting instantiated IStatServerService to get currentLocation
                var _statServerDCExtention = service.GetCurrentStatServerService() 
                    as IStatServerDataCenterExtension;               
                // We don't need to resolve our own information,
                // unless scanAll = true
                if (_statServerDCExtention == null ||
                    !string.Equals(Location, _statServerDCExtention.CurrentLocation) || scanAll)
                {
                    StatServerUrl url = new StatServerUrl(service, agentId, 
                        Tenant, Password, subject, Location);
                    result = getHttpResponse(service,url.Uri, out Json_message);
                    if (result == RequestResult.ResultOK)
                    {
                        HttpAgentStatus stat = JsonToState(service, Json_message);
                        // Location records which data center answered; the JSON does not carry it.
                        if (stat != null)
                            stat.Location = Location;
                        return stat;
                    }
                }
            }//end of foreach
            return null;
        }

        /*
         * Deserializes the Json_message into a HttpAgentStatus object format
         */
        private static HttpAgentStatus JsonToState(this IStatServerService service, string JsonStat)
        {
            HttpAgentStatus stat = null;
            if (string.IsNullOrEmpty(JsonStat))
            {
                return null;
            }
            using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(JsonStat)))
            {
                try
                {
                    DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(HttpAgentStatus));
                    stat = (HttpAgentStatus)deserializer.ReadObject(stream);
                }
                catch
                {
                    return null;    // Ignore deserialize errors                  
                }
            }
            return stat;
        }
#region HTTCLIENT
        /// <summary>
        /// Raw message excahnge between HTTP Agent and the host application 
        /// </summary>
        /// <param name="requestUrl">Agent URI on another StatServer's location</param>
        /// <param name="Json_message">Hosts answer</param>
        /// <returns>At this point it returns an URI answering status:
        /// 0: if OK; 1: if undefined; 2: if Error</returns>
        private static RequestResult getHttpResponse(IStatServerService service, string requestUrl, out string Json_message) 
        {
            Json_message = string.Empty;
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            StreamReader streamReader = null;
            RequestResult result = RequestResult.ResultUnknown;

            try
            {   
                request = (HttpWebRequest)WebRequest.Create(requestUrl);
                request.Method = "GET";
                // The User-Agent header carries the executing assembly's four-part version after
                // the fixed prefix.
                request.UserAgent = "Interaction Workspace v " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

                response = (HttpWebResponse)request.GetResponse();
                streamReader = new StreamReader(response.GetResponseStream());
                // Trim strips surrounding whitespace, so a body of only blanks counts as empty in
                // JsonToState.
                Json_message = streamReader.ReadToEnd().Trim();

                // Returning from the try still runs the finally block, so the response is closed
                // on success too.
                return RequestResult.ResultOK;
            }
            catch (Exception ex)
            {
                WebException we = ex as WebException;
                if(we != null)
                {
                    string str = string.Format("Request Failed:{0}\nException status:\"{1}\"\n", we.Message, we.Status.ToString());
                    switch(we.Status)
                    {

                        case WebExceptionStatus.ConnectFailure:
                            result = RequestResult.ResultServerIsNotAvailable;
                            break;
                        case WebExceptionStatus.ConnectionClosed:
                            result = RequestResult.ResultServerIsNotAvailable; 
                            break;
                        case WebExceptionStatus.NameResolutionFailure:
                            result = RequestResult.ResultServerNotFound; 
                            break;
                        case WebExceptionStatus.Pending:
                            result = RequestResult.ResultServerIsNotAvailable; 
                            break;
                        case WebExceptionStatus.ProxyNameResolutionFailure:
                            result = RequestResult.ResultServerNotFound; 
                            break;
                        // Any HTTP error status, not only 404, maps to ResultNotFound when a
                        // response object is present. Without one, the result stays unknown and
                        // becomes ResultError below.
                        case WebExceptionStatus.ProtocolError:
                            if (we.Response != null)
                            {
                                streamReader = new StreamReader(we.Response.GetResponseStream());
                                string x = streamReader.ReadToEnd().Trim();
                                result = RequestResult.ResultNotFound; // URL not found
                            }
                            break;
                        case WebExceptionStatus.UnknownError:
                        case WebExceptionStatus.MessageLengthLimitExceeded:                        
                        case WebExceptionStatus.CacheEntryNotFound:
                        case WebExceptionStatus.RequestProhibitedByCachePolicy:
                        case WebExceptionStatus.RequestProhibitedByProxy:
                            break;
                        default:
                            break;
                    }
                    // Any status not mapped above, such as Timeout or the listed cache and proxy
                    // cases, ends as ResultError.
                    if (result == RequestResult.ResultUnknown)
                        result = RequestResult.ResultError;
                }
            }
            finally
            {
                if (request != null)
                {
                    request = null;
                }
                if (response != null)
                {
                    // Closing the response releases its connection. This runs on success and
                    // failure alike, before the result is handed back.
                    response.Close();
                    response = null;
                }
            }
            return result;
        }
#endregion

        /// <summary>
        /// Callers here test only for ResultOK. ResultUnknown is the starting value: it is replaced
        /// by ResultError for any WebException that matches no case, and it is returned as is for
        /// other exceptions.
        /// </summary>
        private enum RequestResult
        {
            ResultOK = 0,
            ResultUnknown = 1,
            ResultError = 2,
            ResultNotFound = 3,
            ResultServerIsNotAvailable = 4,
            ResultServerNotFound = 5,
        }
    }

    /// <summary>
    /// Maps between object-type names and StatisticObjectType, and picks a value format for a
    /// statistic category. Once case is normalized, the two type conversions are inverses of each
    /// other for all 17 supported types.
    /// </summary>
    public static class StatServerObjectConversion
    {
        public static StatisticObjectType GetAssociatedStatObjectType(string str)
        {
            // Trims and upper-cases with the invariant culture, so " regDN " and "REGDN" both give
            // RegularDN. A null argument throws NullReferenceException from Trim.
            string lower_objType = str.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture);
            switch (lower_objType)
            {
                case "AGENT":
                    return StatisticObjectType.Agent;
                case "PLACE":
                    return StatisticObjectType.AgentPlace;
                case "CALLINGLIST":
                    return StatisticObjectType.CallingList;
                case "CAMPAIGN":
                    return StatisticObjectType.Campaign;
                case "CAMPAIGNCALLINGLIST":
                    return StatisticObjectType.CampaignCallingList;
                case "CAMPAIGNGROUP":
                    return StatisticObjectType.CampaignGroup;
                case "GROUPAGENTS":
                    return StatisticObjectType.GroupAgents;
                case "GROUPPLACES":
                    return StatisticObjectType.GroupPlaces;
                case "GROUPQUEUES":
                    return StatisticObjectType.GroupQueues;
                case "QUEUE":
                    return StatisticObjectType.Queue;
                case "REGDN":
                    return StatisticObjectType.RegularDN;
                case "ROUTEPOINT":
                    return StatisticObjectType.RoutePoint;
                case "ROUTINGSTRATEGY":
                    return StatisticObjectType.RoutingStrategy;
                case "STAGINGAREA":
                    return StatisticObjectType.StagingArea;
                case "SWITCH":
                    return StatisticObjectType.Switch;
                case "TENANT":
                    return StatisticObjectType.Tenant;
                case "WORKBIN":
                    return StatisticObjectType.Workbin;

                default:
                    // The message carries the original text, untrimmed and in its original case.
                    throw new System.Exception("Not supported statistic type:" + str);
            }
        }

        /// <summary>
        /// Returns the mixed-case name; for example, AgentPlace gives "Place" and RegularDN gives
        /// "RegDN". Any other enum value gives null.
        /// </summary>
        public static string GetStringForStatObjectType(StatisticObjectType objectType)
        {
            switch (objectType)
            {
                case StatisticObjectType.Agent:
                    return "Agent";
                case StatisticObjectType.AgentPlace:
                    return "Place";
                case StatisticObjectType.CallingList:
                    return "CallingList";
                case StatisticObjectType.Campaign:
                    return "Campaign";
                case StatisticObjectType.CampaignCallingList:
                    return "CampaignCallingList";
                case StatisticObjectType.CampaignGroup:
                    return "CampaignGroup";
                case StatisticObjectType.GroupAgents:
                    return "GroupAgents";
                case StatisticObjectType.GroupPlaces:
                    return "GroupPlaces";
                case StatisticObjectType.GroupQueues:
                    return "GroupQueues";
                case StatisticObjectType.Queue:
                    return "Queue";
                case StatisticObjectType.RegularDN:
                    return "RegDN";
                case StatisticObjectType.RoutePoint:
                    return "RoutePoint";
                case StatisticObjectType.RoutingStrategy:
                    return "RoutingStrategy";
                case StatisticObjectType.StagingArea:
                    return "StagingArea";
                case StatisticObjectType.Switch:
                    return "Switch";
                case StatisticObjectType.Tenant:
                    return "Tenant";
                case StatisticObjectType.Workbin:
                    return "Workbin";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Sorts categories into percentage, number, duration or status. For example, AverageTime
        /// gives Duration and LoadBalance gives Percentage, while a null category and any unlisted
        /// category fall back to Number.
        /// </summary>
        public static StatisticValueFormat GetStatValueFormat(StatisticCategory? category)
        {
            // The default is used only after HasValue has been checked, so a null category never
            // reaches the switch.
            StatisticCategory categoryValue = category.GetValueOrDefault();
            if (category.HasValue)
            {
                switch (categoryValue)
                {
                    case StatisticCategory.ServiceFactor1:
                    case StatisticCategory.TotalNumberInTimeRangePercentage:
                    case StatisticCategory.RelativeNumberPercentage:
                    case StatisticCategory.RelativeTimePercentage:
                    case StatisticCategory.CurrentNumberInTimeRangePercentage:
                    case StatisticCategory.TotalNumberErrorsPercentage:
                    case StatisticCategory.CurrentRelativeNumberPercentage:
                    case StatisticCategory.LoadBalance:
                        return StatisticValueFormat.Percentage;
                    case StatisticCategory.TotalNumber:
                    case StatisticCategory.TotalNumberInTimeRange:
                    case StatisticCategory.CurrentNumber:
                    case StatisticCategory.TotalAdjustedNumber:
                    case StatisticCategory.CurrentNumberInTimeRange:
                    case StatisticCategory.RelativeNumber:
                    case StatisticCategory.Formula:
                    case StatisticCategory.JavaCategory:
                    case StatisticCategory.CurrentMaxNumber:
                    case StatisticCategory.CurrentMinNumber:
                    case StatisticCategory.CurrentNumberInStatus:
                    case StatisticCategory.AverageNumber:
                    case StatisticCategory.MaxNumber:
                        return StatisticValueFormat.Number;
                    case StatisticCategory.TotalTime:
                    case StatisticCategory.AverageTime:
                    case StatisticCategory.MaxTime:
                    case StatisticCategory.MinTime:
                    case StatisticCategory.CurrentTime:
                    case StatisticCategory.CurrentMaxCallWaitingTime:
                    case StatisticCategory.TotalAdjustedTime:
                    case StatisticCategory.EstimTimeToComplete:
                    case StatisticCategory.CurrentContinuousTime:
                    case StatisticCategory.TotalTimeInTimeRange:
                    case StatisticCategory.AverageAdjustedTime:
                    case StatisticCategory.CurrentMaxTime:
                    case StatisticCategory.CurrentMinTime:
                    case StatisticCategory.CurrentAverageTime:
                    case StatisticCategory.CurrentTimeInStatus:
                    case StatisticCategory.CurrentTotalTime:
                        return StatisticValueFormat.Duration;
                    case StatisticCategory.CurrentState:
                    case StatisticCategory.CurrentStateReasons:
                    case StatisticCategory.CurrentTargetState:
                        return StatisticValueFormat.Status;
                }
            }
            return StatisticValueFormat.Number;
        }
    }
}
